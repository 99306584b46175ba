/*
 * Carries one row's object, cost and flags, and turns the row's button presses into events
 * carrying the object's category and ID. The null-conditional call skips an event with no handler,
 * so a button does nothing until a listener subscribes.
 */
using System;

namespace Star.UI.Room
{
	/// <summary>
	/// 部屋オブジェクトのリストの1行のデータ. 行のボタンでイベントを起こす.
	/// </summary>
	public class RoomObjectItemData : ScrollItemData
	{
		public enum eMode
		{
			Have,
			Shop,
		}

		public eMode m_Mode;
		public eRoomObjectCategory m_ObjCategory;
		public int m_ObjID;
		public int m_Cost;
		public bool m_IsSale;
		public bool m_IsPickup;

		public event Action<eRoomObjectCategory, int> OnPlacement;
		public event Action<eRoomObjectCategory, int> OnSell;
		public event Action<eRoomObjectCategory, int> OnBuy;

		public void Placement()
		{
			OnPlacement?.Invoke(m_ObjCategory, m_ObjID);
		}

		public void Sell()
		{
			OnSell?.Invoke(m_ObjCategory, m_ObjID);
		}

		public void Buy()
		{
			OnBuy?.Invoke(m_ObjCategory, m_ObjID);
		}
	}
}
