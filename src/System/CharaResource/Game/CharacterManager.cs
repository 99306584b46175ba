/*
 * Keeps the list of live CharacterHandler objects. InstantiateCharacter builds a new GameObject
 * with a handler, sets it up with the next unique ID and adds it to the list. The destroy methods
 * run the handler's own Destroy, destroy its GameObject and drop it from the list. IDs come from a
 * counter that counts up from 0, and FindChara uses them to look a handler up.
 */
using System.Collections.Generic;

using UnityEngine;


namespace Star
{
	public sealed class CharacterManager
	{
		//---------------------------------------------
		// ◇変数.
		//---------------------------------------------

		//キャラリスト.
		private List<CharacterHandler>	m_CharaList;

		//キャラ操作用のID生成用.
		private uint m_UniqueIDGenerator;

		//---------------------------------------------
		// ◆初期化・更新.
		//---------------------------------------------

		//初期化.
		public CharacterManager()
		{
			m_CharaList = new List<CharacterHandler>();
		}

		//更新.
		public void Update()
		{

		}

		//使用できる印.
		public bool IsAvailable()
		{
			if(m_CharaList == null)
			{
				return false;
			}

			return true;
		}

		//---------------------------------------------
		// ◆制御.
		//---------------------------------------------

		//キャラの数を得る.
		public int GetCharaNum()
		{
			return m_CharaList.Count;
		}
		
		//インデックス指定でキャラのハンドラを得る.
		public CharacterHandler GetCharaAt(int index)
		{
			// An index outside 0 to Count-1 gives null instead of an exception.
			if(index >= m_CharaList.Count || index < 0)
			{
				return null;
			}

			return m_CharaList[index];
		}

		public CharacterHandler FindChara( uint uniqueID )
		{
			for( int i = 0 ; i < m_CharaList.Count ; i++ )
			{
				// A linear search that returns the first handler whose ID matches, or null when
				// none does.
				if( m_CharaList[i].UniqueID == uniqueID )
				{
					return m_CharaList[i];
				}
			}

			return null;
		}

		//キャラリストを得る.
		public List<CharacterHandler> GetCharas()
		{
			// Returns the list itself, so changes to it change the manager's own list.
			return m_CharaList;
		}

		//インデックスによるキャラの破棄.
		public void DestroyCharaAt(int index)
		{
			if(index >= 0 && index < m_CharaList.Count)
			{
				if(m_CharaList[index] != null)
				{
					m_CharaList[index].Destroy();

					if(m_CharaList[index].gameObject != null)
					{
						GameObject.Destroy(m_CharaList[index].gameObject);
					}
				}

				// The entry is removed even when it was null, so null slots do not stay in the
				// list.
				m_CharaList.RemoveAt(index);
			}
		}

		//ハンドラ指定のキャラを破棄.
		public void DestroyChara(CharacterHandler charaHndl)
		{
			if(charaHndl == null)
			{
				return;
			}

			charaHndl.Destroy();
			GameObject.Destroy(charaHndl.gameObject);

			m_CharaList.Remove(charaHndl);
		}
		//全てのキャラを破棄.
		public void DestroyCharaAll()
		{
			// Always removes index 0; each removal shifts the rest down, so the loop ends when the
			// list is empty.
			while(m_CharaList.Count > 0)
			{
				DestroyCharaAt(0);
			}
		}

		//---------------------------------------------
		// ◆生成.
		//---------------------------------------------

		//UnityEngine.Objectを利用せずにUnityEngine.MonoBehaviourの生成.
		private CharacterHandler _InstantiateCharacter(string name, Transform parent)
		{
			GameObject gameObj = new GameObject();

			if(gameObj == null)
			{
				return null;
			}

			CharacterHandler charaHndl = gameObj.AddComponent<CharacterHandler>();
			if(charaHndl == null)
			{
				return null;
			}

			if(string.IsNullOrEmpty(name) == true)
			{
				// A null or empty name falls back to CHARACTER.
				gameObj.name = "CHARACTER";
			}
			else
			{
				gameObj.name = name;
			}
			// With worldPositionStays set to false, the local transform is kept under the new
			// parent; a null parent leaves the object at the scene root.
			charaHndl.CacheTransform.SetParent(parent, false);

			return charaHndl;
		}

		//キャラ生成.
		public CharacterHandler InstantiateCharacter
		(
			CharacterParam srcCharaParam,
			NamedParam srcNamedParam, WeaponParam srcWeaponParam,
			eCharaResourceType resourceType, int resourceID, CharacterDefine.eMode mode, bool isUserControl, CharacterDefine.eFriendType friendType,
			string name = "", Transform parent = null)
		{
			//制御用ハンドラの生成.
			CharacterHandler charaHndl = _InstantiateCharacter(name, parent);

			if(charaHndl != null)
			{
				//セットアップ.
				charaHndl.SetupInInstantiate(srcCharaParam, srcNamedParam, srcWeaponParam, resourceType, resourceID, GetNewUniqueID(), mode, isUserControl, friendType);

				//リストに入れる.
				m_CharaList.Add(charaHndl);
			}

			return charaHndl;
		}
		

		//固有IDの生成.
		private uint GetNewUniqueID()
		{
			// Post-increment: the first character gets 0, the next 1, and so on; a uint wraps back
			// to 0 after its maximum.
			return m_UniqueIDGenerator++;
		}
	}
}
