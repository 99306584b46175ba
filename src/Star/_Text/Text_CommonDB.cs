/*
 * Common text IDs. General texts start at 1. Room category names start at 40000 and follow
 * eRoomObjectCategory order, so a category's text ID is 40000 plus its enum value. For example,
 * Carpet, which is 8, gives 40008.
 */
using UnityEngine;

namespace Star
{
	public enum eText_CommonDB
	{
		PartyEditNotHaveClassWeaponTitle = 1,
		PartyEditNotHaveClassWeaponMessage,
		PartyEditCheckResetWindowTitle,
		PartyEditCheckResetWindowMessage,
		SupportEditFriendSupportMessage,
		SupportEditMessage,
		ProfileProfileCharacterVoiceTextHead,
		CommonAll,
		RoomStore,
		RoomShop,

		// 部屋オブジェクトのカテゴリ名 (eRoomObjectCategory の順).
		RoomObjCategoryDesk = 40000,
		RoomObjCategoryChair,
		RoomObjCategoryStorage,
		RoomObjCategoryBedding,
		RoomObjCategoryAppliances,
		RoomObjCategoryGoods,
		RoomObjCategoryHobby,
		RoomObjCategoryWallDecoration,
		RoomObjCategoryCarpet,
		RoomObjCategoryScreen,
		RoomObjCategoryFloor,
		RoomObjCategoryWall,
		RoomObjCategoryBackground,
	}

	public class Text_CommonDB : ScriptableObject
	{
		public Text_CommonDB_Param[] m_Params;
	}
}
