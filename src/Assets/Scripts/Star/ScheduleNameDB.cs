/*
 * A serialized ScriptableObject table of schedule tags. Each row holds a tag ID, a drop
 * calculation kind, a drop chance in percent, and per-kind lottery rates and drop table numbers.
 */
using System;
using UnityEngine;

namespace Star
{
	//---------------------------------------------------
	// 行動予定(スケジュール)タグのデータベース
	//---------------------------------------------------
	[Serializable]
	public struct ScheduleNameDB_Param
	{
		public int		m_ID;				//!< 行動予定タグ
		public int		m_Flags;			//!< ドロップ計算種別 eXlsDropCalcType
		public int		m_DropMakeWakeUp;	//!< ドロップ発生率(%)
		public int[]	m_DropWakeUp;		//!< 品種ごとの抽選率(%)
		public int[]	m_DropResultNo;		//!< 品種ごとのドロップテーブル番号
	}

	public class ScheduleNameDB : ScriptableObject
	{
		public ScheduleNameDB_Param[] m_Params;
	}
}
