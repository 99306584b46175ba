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
		public string m_ResoucePath;				//!< リソースキー/パス
		public string m_ActionKey;					//!< アクションキー
		public bool m_IsPack;						//!< パックかどうか
		
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public AnimSettings( string actionKey, string resoucePath )
		{
			m_ActionKey = actionKey;
			m_ResoucePath = resoucePath;
			if(!m_ResoucePath.Contains(".muast")){
				m_ResoucePath += ".muast";
			}
			m_ObjectNameWithoutExt = Path.GetFileNameWithoutExtension(m_ResoucePath);
			m_IsPack = false;
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public AnimSettings( string actionKey, string resoucePath, string objectNameWithoutExt )
		{
			m_ActionKey = actionKey;
			m_ResoucePath = resoucePath;
			if(!m_ResoucePath.Contains(".muast")){
				m_ResoucePath += ".muast";
			}
			m_ObjectNameWithoutExt = objectNameWithoutExt;
			m_IsPack = true;
		}
	}
}
