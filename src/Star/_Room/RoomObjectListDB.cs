/*
 * Room object master data. A row is found either by category plus in-category ID, or by its server
 * access ID. The category enum starts with Desk at 0, matching the int stored in m_Category.
 */
using System;
using UnityEngine;

namespace Star
{
	// 部屋オブジェクトのカテゴリ (リストのタブは 0 が全て、以下この順).
	public enum eRoomObjectCategory
	{
		Desk,
		Chair,
		Storage,
		Bedding,
		Appliances,
		Goods,
		Hobby,
		WallDecoration,
		Carpet,
		Screen,
		Floor,
		Wall,
		Background,
	}

	[Serializable]
	public struct RoomObjectListDB_Param
	{
		public int m_ID;			// カテゴリ内のID.
		public int m_DBAccessID;	// サーバーとやり取りするID (roomObjectId).
		public int m_Category;		// eRoomObjectCategory
		public string m_Name;
		public int m_BuyAmount;		// ショップの値段 (0 は売っていない).
		public int m_SellAmount;	// 売却の値段.
		public int m_IsSale;		// セール中.
		public int m_IsPickup;		// ピックアップ.
	}

	public class RoomObjectListDB : ScriptableObject
	{
		public RoomObjectListDB_Param[] m_Params;
	}
}
