/*
 * Holds the names used to look up an animation resource: an action key, a resource path that is
 * made to contain ".muast", and an object name.
 */
using UnityEngine;
using System.IO;
using System;

namespace Star
{
	/// <summary>
	/// アニメ参照用タイプ.
	/// </summary>
	public struct AnimSettings
	{
		public string m_ObjectNameWithoutExt;		//!< オブジェクト名
		public string m_ResourcePath;				//!< リソースキー/パス
		public string m_ActionKey;					//!< アクションキー
		public bool m_IsPack;						//!< パックかどうか
		
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public AnimSettings( string actionKey, string resourcePath )
		{
			m_ActionKey = actionKey;
			m_ResourcePath = resourcePath;
			// Contains, not EndsWith: a path that already holds ".muast" anywhere is left as is.
			if(!m_ResourcePath.Contains(".muast")){
				m_ResourcePath += ".muast";
			}
			// The object name comes from the adjusted path, e.g. "a/b" becomes "a/b.muast" and
			// gives "b".
			m_ObjectNameWithoutExt = Path.GetFileNameWithoutExtension(m_ResourcePath);
			m_IsPack = false;
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public AnimSettings( string actionKey, string resourcePath, string objectNameWithoutExt )
		{
			m_ActionKey = actionKey;
			m_ResourcePath = resourcePath;
			if(!m_ResourcePath.Contains(".muast")){
				m_ResourcePath += ".muast";
			}
			// Here the object name is given directly, and the value is marked as a pack.
			m_ObjectNameWithoutExt = objectNameWithoutExt;
			m_IsPack = true;
		}
	}
}
