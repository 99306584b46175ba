/*
 * Reports post-evolution character ID, max level and limit break from the held evolution
 * simulation parameter. When that parameter is null, each getter falls back to the base wrapper's
 * value.
 */
namespace Star
{	
	/// <summary>
	/// 進化後のパラメータ用、対になっている進化前のパラメータを持つ。
	/// </summary>
	public class AfterEvolutionParamWrapper : HaveBeforeAfterCharaParamCharacterEditSceneCharacterParamWrapper< EditUtility.SimulateEvolutionParam >
	{
		public AfterEvolutionParamWrapper
		(
			EditUtility.SimulateEvolutionParam simulateParam
		)
		: base
		(
			eCharacterDataType.AfterEvolutionParam,
			simulateParam
		)
		{
			;
		}
		
		public override int GetCharaId()
		{
			if( m_Param == null )
			{
				return base.GetCharaId();
			}
			
			return m_Param.afterCharaId;
		}
	
		
		public override int GetMaxLv()
		{
			if( m_Param == null )
			{
				return base.GetMaxLv();
			}
			
			return m_Param.afterMaxLv;
		}
		
		public override int GetLimitBreak()
		{
			if( m_Param == null )
			{
				return base.GetLimitBreak();
			}
			
			return m_Param.afterLimitBreak;
		}
	};
	
}
	// Star
