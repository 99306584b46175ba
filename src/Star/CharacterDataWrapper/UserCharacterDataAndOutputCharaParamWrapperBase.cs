/*
 * Wraps a UserCharacterData but takes level, current experience and next-level experience from a
 * separately supplied OutputCharaParam. This lets a computed parameter set be shown alongside the
 * character's other data. The param must be non-null whenever those getters run.
 */
namespace Star
{
	/// <summary>
	/// 指定されたUserCharacterDataの装備を強制装備など、数値を行いたい場合に使われる、
	/// ラッパー系列。
	/// 主にレベル上限突破時に利用する。
	/// </summary>
	public class UserCharacterDataAndOutputCharaParamWrapperBase : UserCharacterDataWrapperBase
	{
		protected EditUtility.OutputCharaParam m_Param;

		public UserCharacterDataAndOutputCharaParamWrapperBase
		(
			eCharacterDataType characterDataType,
			UserCharacterData in_data,
			EditUtility.OutputCharaParam param
		)
		: base
		(
			characterDataType,
			in_data
		)
		{
			m_Param = param;
		}

		public override int GetLv()
		{
			return m_Param.Lv;
		}

		public override long GetNowExp()
		{
			return m_Param.NowExp;
		}

		public override long GetNowMaxExp()
		{
			return m_Param.NextMaxExp;
		}

		public override EditUtility.OutputCharaParam GetCharaParamLvOnly()
		{
			return m_Param;
		}
	}
}
