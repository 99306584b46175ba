/*
 * Keeps the edit result in a field typed as ResultType so subclasses can read result-specific
 * members. The same object also goes to the base wrapper along with the data type.
 */
namespace Star
{
	/// <summary>
	/// 編集で内部利用するデータと対になるラッパ、CharacterEditResultSceneに対応する。
	/// 基礎となるクラス.
	/// </summary>
	public class CharacterEditResultSceneBeforeAfterPairPartCharacterDataWrapper< ResultType > : CharacterEditResultSceneCharacterParamWrapper where ResultType : EditMain.EditAdditiveSceneResultData
	{
		protected ResultType m_Result;

		public CharacterEditResultSceneBeforeAfterPairPartCharacterDataWrapper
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
			m_Result = result;
		}
		
	}
	
}
