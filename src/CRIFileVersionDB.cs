/*
 * Version table for CRI sound files, stored as a ScriptableObject. Each row has a base name, a
 * version, a first-download flag and extensions. The extension methods turn a row into full file
 * names and search the rows for the fixed ACF file.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Star
{
	[Serializable]
	public struct CRIFileVersionDB_Param
	{
		public string m_FileName;	// 拡張子無し
		public uint m_Version;
		public int m_FirstDL;		// 1: 初回DL
		public string[] m_Exts;		// acb, awb, acf
	}

	// CRIファイルのバージョンDB.
	public class CRIFileVersionDB : ScriptableObject
	{
		public CRIFileVersionDB_Param[] m_Params;
	}

	public static class CRIFileVersionDB_Ext
	{
		private const string ACF = "Star.acf";

		// 行のファイル名(拡張子付き)リスト.
		public static List<string> GetPaths(this CRIFileVersionDB db, int index, out string name, out uint ver)
		{
			name = db.m_Params[index].m_FileName;
			ver = db.m_Params[index].m_Version;
			var paths = new List<string>();
			// Each extension gives one path. For example, name "bgm" with Exts ["acb", "awb"]
			// gives ["bgm.acb", "bgm.awb"]; an empty Exts array gives an empty list.
			foreach (string ext in db.m_Params[index].m_Exts) paths.Add(name + "." + ext);
			return paths;
		}

		// ACFファイル名、無ければnull.
		public static string GetAcf(this CRIFileVersionDB db, out string name, out uint ver)
		{
			for (int i = 0; i < db.m_Params.Length; i++) {
				// Rows are scanned in order and the first row whose paths contain "Star.acf" wins.
				// Its name and version are left in the out parameters, because GetPaths sets them
				// for that row.
				if (db.GetPaths(i, out name, out ver).Contains(ACF)) return ACF;
			}
			// No row matched, or there are no rows, so the out values are reset to null and 0.
			name = null;
			ver = 0;
			return null;
		}
	}
}
