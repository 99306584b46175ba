/*
 * Holds an empty enum of room character action modes.
 */
namespace Star
{
	// ルームキャラの行動モード.
	public class RoomCharaActMode
	{
		public enum eMode
		{
		}
	}
}
