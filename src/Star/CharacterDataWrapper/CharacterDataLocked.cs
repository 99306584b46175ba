/*
 * Marks a slot as locked by passing eCharacterDataType.Lock to its base wrapper.
 */
namespace Star
{
	/// <summary>
	/// ロックされたキャラクターデータを表すラッパー.
	/// </summary>
	public class CharacterDataLocked : CharacterDataWrapperNoExist
	{
		public CharacterDataLocked()
		: base
		(
			eCharacterDataType.Lock
		)
		{
			;
		}
	}
}
