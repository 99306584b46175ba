/*
 * Serializable row holding an array of asset bundle paths to download.
 */
using System;

//---------------------------------------------------
// AssetBundleDownloadListDataBase
//---------------------------------------------------
namespace Star
{
	[Serializable]
	public struct AssetBundleDownloadListDB_Param
	{
		public string[] m_Paths;
	};
}
