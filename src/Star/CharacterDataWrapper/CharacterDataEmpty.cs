/*
 * Marks a slot as empty by passing eCharacterDataType.Empty to its base.
 */
namespace Star
{
	/// <summary>
	/// 空のキャラクターデータを表すラッパー.
	/// </summary>
	public class CharacterDataEmpty : CharacterDataWrapperNoExist
	{
		public CharacterDataEmpty()
		: base
		(
			eCharacterDataType.Empty
		)
		{
			;
		}
	}
}
