/*
 * Plain data holders for login bonus results, filled by LoginManager from the login bonus
 * response. Present types are cast directly from the server's integer codes.
 */
namespace GameDefine
{
	// プレゼントの種類(サーバーの値).
	public enum ePresentType
	{
		Item = 0,
		Gold = 1,
		Gem = 2,
		Chara = 3,
		Weapon = 4,
	}
}

namespace Star
{
	/// <summary>
	/// ログインボーナス(通常またはイベント)1つ. m_DayIndex は今日受け取った日.
	/// </summary>
	public class LoginBonus
	{
		public class Day
		{
			public int m_IconID;
		}

		public int m_ID;
		public int m_DayIndex;
		public Day[] m_Days;
	}

	/// <summary>
	/// 累計ログインボーナス. 累計ログイン日数と、その日のプレゼント.
	/// </summary>
	public class LoginBonusTotal
	{
		public class Present
		{
			public GameDefine.ePresentType m_PresentType;
			public int m_PresentID;
			public int m_Amount;
		}

		/// <summary>
		/// The cumulative login day count, copied from the response's loginDays.
		/// </summary>
		public int m_Day;
		public Present[] m_Presents;
	}
}
