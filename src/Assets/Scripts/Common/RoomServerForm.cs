/*
 * Declares plain data holders for room and town information sent to and from the server. Each form
 * has an eDataType enum, payload classes, and a DataChunk that pairs a structure version and type
 * number with raw bytes. WWWComUtil decodes TownServerForm chunks and compares m_DataType with the
 * enum's int values to choose between Build and DebugPlay handling.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Star
{
	//==============================================================
	// 家具データに関わる定義
	//==============================================================
	public class RoomServerForm
	{
		//----------------------------------------------------
		// <T>データ種別</T>
		//----------------------------------------------------
		public enum eDataType
		{
			/// <summary>
			/// Values are implicit, so RoomList is 0 and RoomData is 1; reordering them changes
			/// what a stored type number means.
			/// </summary>
			RoomList,			// 部屋リスト
			RoomData,			// 部屋データ
		}

		//----------------------------------------------------
		// <T>Room配置データ</T>
		//----------------------------------------------------
		public class RoomData
		{
			public long m_BG; 							// 壁紙 -1:通常 配置数=0番目
			public long m_Wall;							// 壁紙 -1:通常 配置数=1番目
			public long m_Floor;						// 床 -1:通常 配置数=2番目
			public int  m_RoomID;						// Room ID(1から)
			/// <summary>
			/// Placements use UserRoomData.PlacementData, the same type SetRoomPlacementKey builds
			/// from server arrange data.
			/// </summary>
			public System.Collections.Generic.List<UserRoomData.PlacementData> m_Table;		// 配置テーブル
		}

		//----------------------------------------------------
		// <T>DB修正世代リスト</T>
		//----------------------------------------------------
		public class RoomList
		{
			public long m_ActiveRoomID;					// 現在設定しているRoom ID
			/// <summary>
			/// Holds one generation number per entry.
			/// </summary>
			public long[] m_List;						// 修正世代番号リスト
		}
		
		//----------------------------------------------------
		// <T>データ転送チャンク</T>
		// 　サーバーに転送用する家具関連情報を発送するときに使用します
		//----------------------------------------------------
		public class DataChunk
		{
			public int m_Ver;								// データ化するときに用いた構造体バージョン
			/// <summary>
			/// Holds an eDataType value cast to int.
			/// </summary>
			public int m_DataType;							// データ種別
			public byte[] m_Data;							// データ
		}
	}
    
	//==============================================================
	// 家具データに関わる定義
	//==============================================================
	public class TownServerForm
	{
		//----------------------------------------------------
		// <T>データ種別</T>
		//----------------------------------------------------
		public enum eDataType
		{
			/// <summary>
			/// Implicit values are Build = 0, DebugPlay = 1 and Dummy = 2; SetTownBuildListKey
			/// matches chunks against these numbers and ignores Dummy.
			/// </summary>
			Build,			// 建築情報
			DebugPlay,		// 当たり判定ありプレイ
			Dummy			// ダミー
		}

		//----------------------------------------------------
		// <T>建築テーブル</T>
		// サーバーに送られる配置情報です。
		//----------------------------------------------------
		public class Build
		{
			/// <summary>
			/// Each entry supplies the manage ID, build point, object ID, open flag, build ms and
			/// action time that SetTownBuildListKey passes on.
			/// </summary>
			public System.Collections.Generic.List<UserTownData.BuildObjectUp> m_Table;		// 配置テーブル
		}

		//----------------------------------------------------
		// <T>Debug情報の保存</T>
		// 機能 - 当たり判定の有無を記録する
		//----------------------------------------------------
		public class DebugPlay
		{
			/// <summary>
			/// SetTownBuildListKey copies m_Level into the town data only when this is true.
			/// </summary>
			public bool m_DebugPlay;			// 当たり判定あり
			public int m_Level;					// レベル
			public long m_PlayTimes;			// プレイ実行回数
		}
		//----------------------------------------------------
		// <T>データ転送チャンク</T>
		// 　サーバーに転送用する家具関連情報を発送するときに使用します
		//----------------------------------------------------
		public class DataChunk
		{
			public int m_Ver;								// データ化するときに用いた構造体バージョン
			/// <summary>
			/// The decoded value picks the decoder: Build chunks go to BuildTownBuildList and
			/// DebugPlay chunks go to BuildTownDebugCode.
			/// </summary>
			public int m_DataType;							// データ種別
			public byte[] m_Data;							// データ
		}
	}
}
