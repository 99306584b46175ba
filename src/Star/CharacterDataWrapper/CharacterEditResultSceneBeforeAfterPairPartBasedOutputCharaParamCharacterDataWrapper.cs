/*
 * Gives edit-result wrappers level and experience values taken from an OutputCharaParam built from
 * the result. Subclasses supply only the conversion. The first call to any level getter runs it
 * once and caches the outcome. The conversion is deferred rather than run in the constructor, so
 * it only happens after the subclass constructor has completed.
 */
namespace Star
{
	/// <summary>
	/// CharacterEditResultSceneBeforeAfterPairPartCharacterDataWrapperをOutputCharaParamに対応させた、
	/// 基礎となるクラス.
	/// </summary>
	public abstract class CharacterEditResultSceneBeforeAfterPairPartBasedOutputCharaParamCharacterDataWrapper< ResultType > : CharacterEditResultSceneBeforeAfterPairPartCharacterDataWrapper< ResultType > where ResultType : EditMain.EditAdditiveSceneResultData
	{
		/// <summary>
		/// Set once the conversion has run. It is never reset, so later changes to m_Result are not
		/// reflected.
		/// </summary>
		private bool m_isCalculated;
		private EditUtility.OutputCharaParam m_CharaParam;
		
		public CharacterEditResultSceneBeforeAfterPairPartBasedOutputCharaParamCharacterDataWrapper
		(
			eCharacterDataType characterDataType,
			ResultType result
		)
		: base
		(
			characterDataType,
			result
		)
		{
			m_isCalculated = false;
		}
		
		/// <summary>
		/// Called at most once per instance, through Calculate.
		/// </summary>
		protected abstract EditUtility.OutputCharaParam ConvertResultDataToCharaParam( ResultType result );
		
		public override int GetLv()
		{
			return GetCharaParamLvOnly().Lv;
		}

		public override long GetNowExp()
		{
			return GetCharaParamLvOnly().NowExp;
		}

		public override long GetNowMaxExp()
		{
			return GetCharaParamLvOnly().NextMaxExp;
		}
		
		/// <summary>
		/// Lv, NowExp and NextMaxExp all come from this one cached value, so the three always agree
		/// with each other.
		/// </summary>
		public override EditUtility.OutputCharaParam GetCharaParamLvOnly()
		{
			if( !m_isCalculated )
			{
				Calculate();
			}
			
			return m_CharaParam;
		}
		
		/// <summary>
		/// The guard repeats the caller's check, so direct calls from subclasses also convert only
		/// once. Whatever the conversion returns is cached, null included.
		/// </summary>
		protected void Calculate()
		{
			if( !m_isCalculated )
			{
				m_CharaParam = ConvertResultDataToCharaParam( m_Result );
				m_isCalculated = true;
			}
		}
		
	}
	
}
