/*
 * Tracks the field party's management ID and the characters placed in rooms, built from server
 * PlayerFieldPartyMember records. Characters are added one per call, removed for one room or all
 * rooms, and looked up by character management ID.
 */
using System.Collections.Generic;

namespace Star
{
	//============================================================
	// <T>フィールド (タウン・ルーム) に出ているキャラ</T>
	//============================================================
	public partial class UserFieldCharaData
	{
		//----------------------------------------------------
		// <T>部屋に入っているキャラ 1人</T>
		//----------------------------------------------------
		public partial class RoomInCharaData
		{
			/// <summary>
			/// Both values are copied from the server member at construction and cannot change
			/// afterwards.
			/// </summary>
			public long ManageID { get; private set; }		// キャラの管理ID
			public int RoomID { get; private set; }

			public RoomInCharaData(WWWTypes.PlayerFieldPartyMember pmember)
			{
				ManageID = pmember.managedCharacterId;
				RoomID = pmember.roomId;
			}
		}

		public long ManageID { get; private set; }			// フィールドパーティの管理ID
		private List<RoomInCharaData> m_RoomInCharas = new List<RoomInCharaData>();

		// 部屋のキャラを外す (FROOMID -1:全部屋)
		public void ClearAll(int froomid)
		{
			// A negative froomid matches every character; for example, froomid 2 removes only
			// those with RoomID 2.
			m_RoomInCharas.RemoveAll((RoomInCharaData c) => froomid < 0 || c.RoomID == froomid);
		}

		public void UpManageID(long fmngid)
		{
			ManageID = fmngid;
		}

		public bool IsEntryFldChara(long fmngid)
		{
			return m_RoomInCharas.Exists((RoomInCharaData c) => c.ManageID == fmngid);
		}

		public void AddRoomInChara(WWWTypes.PlayerFieldPartyMember pmember)
		{
			// There is no duplicate check, so adding the same member twice gives two entries, and
			// ClearAll removes both.
			m_RoomInCharas.Add(new RoomInCharaData(pmember));
		}
	}
}
