/*
 * Represents the character after a limit break. Max level, unique skill max level and class skill
 * levels are taken from the after-values of the limit break result.
 */
namespace Star
{
	/// <summary>
	/// アフター部、つまり、変化したあとのキャラクターを表す Wrapper.
	/// </summary>
	public class LimitBreakResultBeforeAfterPairAfterPartCharacterWrapper : LimitBreakResultBeforeAfterPairPartCharacterWrapper
	{
		public LimitBreakResultBeforeAfterPairAfterPartCharacterWrapper
		(
			EditMain.LimitBreakResultData result
		)
		: base
		(
			eCharacterDataType.AfterLimitBreakParam,
			result
		)
		{
			;
		}
		
		/// <summary>
		/// With a null result this falls back to the base value.
		/// </summary>
		public override int GetMaxLv()
		{
			if( m_Result == null )
			{
				return base.GetMaxLv();
			}
			
			return m_Result.m_AfterMaxLv;
		}
		
		/// <summary>
		/// Both branches return the base value, so the limit break comes from the wrapped character
		/// data.
		/// </summary>
		public override int GetLimitBreak()
		{
			if( m_Result == null )
			{
				return base.GetLimitBreak();
			}
			
			return base.GetLimitBreak();
		}
		
		/// <summary>
		/// Unlike the getters above, this and GetClassSkillLevels have no null check, so they need
		/// a non-null result.
		/// </summary>
		public override int GetUniqueSkillMaxLv()
		{
			return m_Result.m_AfterMaxUniqueSkillLv;
		}
		
		public override int[] GetClassSkillLevels()
		{
			return m_Result.m_AfterMaxClassSkillLv;
		}
		
	}
	
}
