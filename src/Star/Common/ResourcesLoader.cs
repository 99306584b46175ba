/*
 * Loads assets from Resources asynchronously, sharing one reference-counted handler per path. A
 * request waits in the reserve table, moves to the loading table when a parallel slot is free, and
 * lands in the loaded table once its asset arrives. Update must be called repeatedly to drive
 * these moves and to drop loaded entries whose count has reached zero. UnloadAllResources blocks
 * new requests and clears everything once nothing is reserved or loading.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Star {
	public class ResourcesLoader {
		private Dictionary<string, ResourceObjectHandler> m_StrUpdateLoadedResources;
		private Dictionary<string, ResourceObjectHandler> m_StrUpdateLoadingResources;
		private Dictionary<string, ResourceObjectHandler> m_StrUpdateReserveResources;
		private bool m_StrUnloadAllFlg = false;

		private List<string> m_StrUpdateRemoveKeys;

		/// <summary>
		/// Parallel limit. With 2 and three paths reserved, two start in one Update. The third
		/// starts on the first Update after one of them has left the loading table, because the
		/// limit is checked before finished loads are removed.
		/// </summary>
		private int m_StrSimultaneouslyNum = 1;	//ロード中に最大何個ロードを進行させるか
		
		public ResourcesLoader(int simultaneouslyNum) {
			m_StrSimultaneouslyNum = simultaneouslyNum;
			m_StrUpdateLoadedResources = new Dictionary<string, ResourceObjectHandler>();
			m_StrUpdateLoadingResources = new Dictionary<string, ResourceObjectHandler>();
			m_StrUpdateReserveResources = new Dictionary<string, ResourceObjectHandler>();
			
			m_StrUpdateRemoveKeys = new List<string>();
		}
		
		public void Update() {
			if (m_StrUpdateReserveResources.Count > 0) {
				// Keys are gathered and removed after each loop, because changing a Dictionary
				// while enumerating it throws.
				m_StrUpdateRemoveKeys.Clear();
				foreach (var key in m_StrUpdateReserveResources.Keys) {
					if (m_StrUpdateLoadingResources.Count >= m_StrSimultaneouslyNum) {
						break;	//定義したロードの並列数を確認し、そ実行アセットを登録。
					}
					ResourceObjectHandler resObj = m_StrUpdateReserveResources[key];
					switch( resObj.LoadType ) {
					case ResourceObjectHandler.eLoadType.Sprite:
						resObj.Request = Resources.LoadAsync<UnityEngine.Sprite>(resObj.Path);
						break;
					case ResourceObjectHandler.eLoadType.ScriptableObject:
						resObj.Request = Resources.LoadAsync<UnityEngine.ScriptableObject>(resObj.Path);
						break;
					default:
						resObj.Request = Resources.LoadAsync<GameObject>(resObj.Path);
						break;
					}
					m_StrUpdateLoadingResources.Add(resObj.Path, resObj);
					
					//除外キーは削除する
					m_StrUpdateRemoveKeys.Add( key );
				}
				for( int i = 0; i < m_StrUpdateRemoveKeys.Count; i++ ) {
					m_StrUpdateReserveResources.Remove(m_StrUpdateRemoveKeys[i]);
				}
			}
			
			if (m_StrUpdateLoadingResources.Count > 0) {
				m_StrUpdateRemoveKeys.Clear();
				foreach (var key in m_StrUpdateLoadingResources.Keys) {
					ResourceObjectHandler resObj = m_StrUpdateLoadingResources[key];
					if (resObj.Request.isDone) {
						// A finished request with a null asset is dropped from loading without
						// reaching the loaded table, so its handler never gets an object.
						if( resObj.ApplyObj() ) {
							m_StrUpdateLoadedResources.Add(resObj.Path, resObj);
						}
						
						//除外キーは削除する
						m_StrUpdateRemoveKeys.Add( key );
					}
				}
				for( int i = 0; i < m_StrUpdateRemoveKeys.Count; i++ ) {
					m_StrUpdateLoadingResources.Remove(m_StrUpdateRemoveKeys[i]);
				}
			}
			
			if (m_StrUpdateLoadedResources.Count > 0) {
				m_StrUpdateRemoveKeys.Clear();
				foreach (var key in m_StrUpdateLoadedResources.Keys) {
					ResourceObjectHandler resObj = m_StrUpdateLoadedResources[key];
					// Only loaded entries are released on a zero count. Reserved or loading
					// entries stay until their load completes.
					if (resObj.RefCount <= 0) {
						resObj.DestroyObj();
						//除外キーは削除する
						m_StrUpdateRemoveKeys.Add( key );
					}
				}
				for( int i = 0; i < m_StrUpdateRemoveKeys.Count; i++ ) {
					m_StrUpdateLoadedResources.Remove(m_StrUpdateRemoveKeys[i]);
				}
			}
			
			//allUnload要求確認
			if (m_StrUnloadAllFlg && m_StrUpdateReserveResources.Count <= 0 && m_StrUpdateLoadingResources.Count <= 0) {
				foreach (var key in m_StrUpdateLoadedResources.Keys) {
					m_StrUpdateLoadedResources[key].DestroyObj();
				}
				m_StrUpdateLoadedResources.Clear();
				m_StrUpdateLoadingResources.Clear();
				m_StrUpdateReserveResources.Clear();
				m_StrUnloadAllFlg = false;
			}
		}
		
		public bool IsLoadingResources() {
			return m_StrUpdateLoadingResources.Count > 0 || m_StrUpdateReserveResources.Count > 0;
		}
		
		public bool IsLoadedResources() {
			return m_StrUpdateLoadedResources.Count > 0;
		}
		
		/// <summary>
		/// An existing handler at any stage is returned with its count raised, and it keeps its
		/// first load type. A new handler starts at count 1. Returns null while an unload-all is
		/// pending.
		/// </summary>
		public ResourceObjectHandler LoadAsyncFromResources(string path, ResourceObjectHandler.eLoadType loadType = ResourceObjectHandler.eLoadType.GameObject) {
			if (m_StrUnloadAllFlg) {
				return null;
			}
			
			ResourceObjectHandler resObj = null;
			if (m_StrUpdateLoadedResources.TryGetValue(path, out resObj)) {
				resObj.AddRef();
				return resObj;
			}
			if (m_StrUpdateLoadingResources.TryGetValue(path, out resObj)) {
				resObj.AddRef();
				return resObj;
			}
			if (m_StrUpdateReserveResources.TryGetValue(path, out resObj)) {
				resObj.AddRef();
				return resObj;
			}
			resObj = new ResourceObjectHandler (null, path, loadType );
			m_StrUpdateReserveResources.Add(path, resObj);
			return resObj;
		}
		
		public void UnloadFromResources(ResourceObjectHandler unloadHndl) {
			if (unloadHndl == null) {
				return;
			}
			
			ResourceObjectHandler resObj = null;
			if (!m_StrUpdateLoadedResources.TryGetValue(unloadHndl.Path, out resObj)
			    && !m_StrUpdateLoadingResources.TryGetValue(unloadHndl.Path, out resObj)
			    && !m_StrUpdateReserveResources.TryGetValue(unloadHndl.Path, out resObj)) {
				return;
			}
			
			// The count drops only when the stored handler is this same instance, so a stale
			// handle for a path that was loaded again has no effect.
			if (resObj == unloadHndl) {
				resObj.RemoveRef();
			}
		}
		
		//非推奨 参照カウントはハンドルのみ
		public void UnloadFromResources(string path) {
			ResourceObjectHandler resObj = null;
			if (!m_StrUpdateLoadedResources.TryGetValue(path, out resObj)
			    && !m_StrUpdateLoadingResources.TryGetValue(path, out resObj)
			    && !m_StrUpdateReserveResources.TryGetValue(path, out resObj)) {
				return;
			}
			resObj.RemoveRef();
		}
		
		public void UnloadAllResources() {
			if (m_StrUnloadAllFlg) {
				return;
			}
			m_StrUnloadAllFlg = true;
		}
		
		public bool IsCompleteUnloadAllResources() {
			return !m_StrUnloadAllFlg;
		}
	}

	/// <summary>
	/// Holds one path's load request, the resulting asset and the reference count that
	/// ResourcesLoader uses to decide when to release it.
	/// </summary>
	public class ResourceObjectHandler {
		//基本はLoadTypeなしのGameObjectが前提。
		//SpriteAtlasだけは、Showの時にSpriteだけロードする運用上、必要になる
		//ScriptableObjectだけは運用上、必要になる
		public enum eLoadType {
			GameObject = 0,
			Sprite,
			ScriptableObject
		}

		public eLoadType LoadType { get; private set; }
		public UnityEngine.Object Obj { get; set; }
		public UnityEngine.ResourceRequest Request { get; set; }
		public string Path { get; private set; }
		public int RefCount { get; private set; }

		public ResourceObjectHandler(ResourceRequest request, string path, eLoadType loadType ) {
			Request = request;
			Path = path;
			LoadType = loadType;
			RefCount = 1;
		}

		public int AddRef() {
			return ++RefCount;
		}

		public int RemoveRef() {
			return --RefCount;
		}

		/// <summary>
		/// True only after ApplyObj has stored the asset and cleared the request.
		/// </summary>
		public bool IsDone()
		{
			if (Request == null && Obj != null) {
				return true;
			}
			return false;
		}

		/// <summary>
		/// Returns false while the request is unfinished or if it finished with no asset. On
		/// success the request is cleared, so later calls return false.
		/// </summary>
		public bool ApplyObj()
		{
			if (Request != null && Request.isDone) {
				if( Request.asset == null ) {
					return false;
				} else {
					Obj = Request.asset;
					Request = null;
					return true;
				}
			}
			return false;
		}
		
		/// <summary>
		/// Only drops the references held by this handler.
		/// </summary>
		public void DestroyObj()
		{
			Obj = null;
			Request = null;
		}
	}
}
