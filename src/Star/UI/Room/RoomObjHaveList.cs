/*
 * Lists the room objects the player still has unplaced (RemainNum above zero) and keeps a filtered
 * view of them. Open marks the list unavailable. UpdateOpen rebuilds it from user data, resets the
 * filter and marks it available. Readers use the filtered view through GetFilteredItemNum and
 * GetFilteredItem.
 */
using System.Collections.Generic;

namespace Star.UI.Room
{
	/// <summary>
	/// 部屋オブジェクトの所持リスト. しまってある(部屋に置いていない)ものがある家具.
	/// </summary>
	public class RoomObjHaveList
	{
		public class RoomObj
		{
			public eRoomObjectCategory category;
			public int id;
		}

		private List<RoomObj> m_List = new List<RoomObj>();
		private List<RoomObj> m_FilteredList = new List<RoomObj>();

		public bool IsAvailable { get; private set; }

		public void Open()
		{
			IsAvailable = false;
		}

		public void UpdateOpen()
		{
			m_List.Clear();
			foreach (UserRoomObjectData data in GameSystem.Inst.UserDataMng.UserRoomObjDatas)
			{
				if (data.RemainNum > 0)
				{
					m_List.Add(new RoomObj { category = data.ObjCategory, id = data.ResourceID });
				}
			}
			ClearFilter();
			IsAvailable = true;
		}

		public void DoFilter(eRoomObjectCategory category)
		{
			// Each filter starts from the full list, so filters do not stack.
			m_FilteredList = m_List.FindAll((RoomObj obj) => obj.category == category);
		}

		public void ClearFilter()
		{
			// A copy of the full list, used when no filter is applied.
			m_FilteredList = new List<RoomObj>(m_List);
		}

		public int GetFilteredItemNum()
		{
			return m_FilteredList.Count;
		}

		public RoomObj GetFilteredItem(int idx)
		{
			return m_FilteredList[idx];
		}
	}
}
