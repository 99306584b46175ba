/*
 * Friendship level and experience for one named type, looked up through
 * UserDataManager.GetUserNamedData.
 */
namespace Star
{
	/// <summary>
	/// キャラクターの名前(同じキャラの別カード共通)ごとの友情度.
	/// </summary>
	public class UserNamedData
	{
		public eCharaNamedType NamedType { get; set; }
		public int FriendShip { get; set; }
		public long FriendShipExp { get; set; }
	}
}
