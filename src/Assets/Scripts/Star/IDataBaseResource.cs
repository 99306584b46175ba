/*
 * Base for loading one database asset from Resources. LoadResInManager picks the asset type from
 * the derived class's ScriptableObject field. It hands the loaded object to SetUpResource and
 * marks the resource active. Release only clears the flag.
 */
using System;
using System.Reflection;
using UnityEngine;

namespace Star
{
	//============================================================
	// <T>URESデータベースの読み込み元</T>
	// 読み込んだアセットは派生側の SetUpResource に渡します
	//============================================================
	public abstract class IDataBaseResource
	{
		public bool m_Active;		// 読み込み済み

		public abstract void SetUpResource(UnityEngine.Object pdataobj);

		//----------------------------------------------------
		// <T>Resources/FPATH を読み込みます</T>
		// アセットの型は派生側のDBフィールドの型 (Unityではアセットが持つスクリプト参照)
		// FEXT - 拡張子 (Resources.Load には付けない)
		//----------------------------------------------------
		public void LoadResInManager(string fpath, string fext)
		{
			// Reflection finds the first public field whose type derives from ScriptableObject. If
			// there is none, the load falls back to plain UnityEngine.Object.
			FieldInfo pfield = Array.Find(GetType().GetFields(), (FieldInfo f) => typeof(ScriptableObject).IsAssignableFrom(f.FieldType));
			UnityEngine.Object pobj = Resources.Load(fpath, (pfield != null) ? pfield.FieldType : typeof(UnityEngine.Object));
			// If Resources.Load finds nothing, SetUpResource is not called and m_Active keeps its
			// previous value.
			if(pobj != null){
				SetUpResource(pobj);
				m_Active = true;
			}
		}

		public void Release()
		{
			m_Active = false;
		}
	}
}
