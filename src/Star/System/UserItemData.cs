/*
 * Holds the owned count of one item. UserDataManager.GetItemNum treats an item with no entry as 0.
 */
namespace Star
{
	/// <summary>
	/// プレイヤーが持つアイテムの数.
	/// </summary>
	public class UserItemData
	{
		public int ItemID { get; set; }
		public int ItemNum { get; set; }
	}
}
