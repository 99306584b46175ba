namespace Star
{
	/// <summary>
	/// プレイヤーのデータ.
	/// </summary>
	public class UserData
	{
		public long ID { get; set; }
		public string Name { get; set; }
		public string MyCode { get; set; }
		public string Comment { get; set; }
		public int Lv { get; set; }
		public long Exp { get; set; }
		public long Gold { get; set; }
		public long UnlimitedGem { get; set; }
		public long LimitedGem { get; set; }
		public int Stamina { get; set; }
		public int StaminaMax { get; set; }
	}

	/// <summary>
	/// サーバーから受け取ったプレイヤーのデータを持つ.
	/// </summary>
	public class UserDataManager
	{
		public UserData UserData { get; private set; }

		public UserDataManager()
		{
			UserData = new UserData();
		}
	}
}
