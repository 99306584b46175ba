/*
 * Builds the shop's item list from the room object master data and hands rows out through a
 * category filter. Open marks the list unavailable. UpdateOpen refills it, clears the filter and
 * then sets IsAvailable. DoFilter and ClearFilter replace the filtered list that
 * GetFilteredItemNum and GetFilteredItem read.
 */
using System.Collections.Generic;

namespace Star.UI.Room
{
	/// <summary>
	/// 部屋オブジェクトのショップリスト. 値段のあるマスターデータの行.
	/// </summary>
	public class RoomObjShopList
	{
		public class RoomShopObjData
		{
			public eRoomObjectCategory category;
			public int id;
			public int cost;
			public bool sale;
			public bool isPickup;
		}

		private List<RoomShopObjData> m_List = new List<RoomShopObjData>();
		private List<RoomShopObjData> m_FilteredList = new List<RoomShopObjData>();

		public bool IsAvailable { get; private set; }

		public void Open()
		{
			IsAvailable = false;
		}

		public void UpdateOpen()
		{
			m_List.Clear();
			foreach (RoomObjectListDB_Param param in GameSystem.Inst.DbMng.RoomObjectListDB.m_Params)
			{
				// A buy amount of 0 or less keeps the row out of the shop.
				if (param.m_BuyAmount > 0)
				{
					m_List.Add(new RoomShopObjData { category = (eRoomObjectCategory)param.m_Category, id = param.m_ID, cost = param.m_BuyAmount, sale = param.m_IsSale != 0, isPickup = param.m_IsPickup != 0 });
				}
			}
			ClearFilter();
			IsAvailable = true;
		}

		public void DoFilter(eRoomObjectCategory category)
		{
			// A category with no rows gives an empty list, so GetFilteredItemNum then returns 0.
			m_FilteredList = m_List.FindAll((RoomShopObjData obj) => obj.category == category);
		}

		public void ClearFilter()
		{
			m_FilteredList = new List<RoomShopObjData>(m_List);
		}

		public int GetFilteredItemNum()
		{
			return m_FilteredList.Count;
		}

		public RoomShopObjData GetFilteredItem(int idx)
		{
			return m_FilteredList[idx];
		}
	}
}
