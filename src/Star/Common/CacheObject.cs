/*
 * Keeps a fixed pool of inactive instances of one prefab and hands them out for reuse. Initialize
 * must run before GetNextObjectInCache, because it fills the array that the lookup scans. Destroy
 * empties the pool and sets the size to zero, so Initialize is needed again afterwards. The two
 * events let callers hook each instance's creation and the case where every slot is still active.
 */
using UnityEngine;

namespace Star {
	//ゲームオブジェクトをキャッシュして利用する場合に使用
    [System.Serializable]
    public class CacheObjectData {
		[SerializeField]
		private GameObject m_Prefab = null;
		public GameObject Prefab{ get { return m_Prefab; } }

		[SerializeField]
		private int m_CacheSize = 1;
		public int CacheSize { get { return m_CacheSize; } }

		//実際にキャッシュ利用するオブジェクト列
		private GameObject[] m_Objects = null;
		public GameObject[] CacheObjects { get { return m_Objects; } }

		//現在索引位置
		private int m_CacheIndex = 0;

		//注意：　オブジェクトが占有中の場合の通知を行います。
		//オブジェクト占有中に外部からActive状態するPrefabの場合は注意が必要
		public event System.Action<GameObject> OnFindActiveObject;

		//シーン移動時など、PrefabがInstantiate処理された場合に呼ばれる関数を登録
		public event System.Action<GameObject> OnInstantiateObject;
	

		//強制Destroyした後に関係したイベントを再度設定するには、Initialize呼び出しが必要
		//通常はシーンの初期化などに、初期化実行
		public void Initialize ( GameObject prefab, int cacheSize, Transform parent ) {
			m_Prefab = prefab;
			m_CacheSize = cacheSize;
			Initialize( parent );
		}
	
		//指定したサイズのゲームオブジェクトをリストしてく
		public void Initialize ( Transform parent ) {
			m_Objects = new GameObject[ m_CacheSize ];
			for( int i = 0; i < m_CacheSize; i++ ) {
				m_Objects[ i ] = UnityEngine.Object.Instantiate( m_Prefab, parent, false );	//生成はされているが、sleep状態に使用準備
				m_Objects[ i ].SetActive( false );
				// Appends the slot index to the clone's name, so clones are told apart as
				// Name(Clone)0, Name(Clone)1 and so on.
				m_Objects[ i ].name = m_Objects[ i ].name + i;
				if( OnInstantiateObject != null ) {
					OnInstantiateObject( m_Objects[ i ] );
				}
			}
		}

		//シーン遷移時、UIジェネレーター開放時、などの
		//キャッシュの管理をRefCountで等で管理できない場合は、強制Destroyを呼び出す
		//キャッシュ状態をリセットし、自身のPrefabも強制Destroy
		public void Destroy() {
			if( m_Objects != null ) {
				for( int i = 0; i < m_Objects.Length; i++ ) {
					GameObject.Destroy (m_Objects [i]);
					m_Objects[ i ] = null;
				}
				m_Objects = null;
			}
			m_Prefab = null;
			m_CacheSize = 0;
			m_CacheIndex = 0;
		}

		//先頭取得は考慮していないため、取得されている場合は末尾のみが取得可能
		public GameObject GetNextObjectInCache() {
			GameObject selectObject = null;
			// The scan always starts at slot 0 and returns the first inactive object. If every
			// slot is active, the last slot is returned and OnFindActiveObject is raised for it.
			for( int loop = 0; loop < m_CacheSize; loop++ ) {
				selectObject = m_Objects[ loop ];
				if( selectObject != null && !selectObject.activeSelf ) {
					break;
				}
				m_CacheIndex = ( m_CacheIndex + 1 ) % m_CacheSize;
			}
			if( selectObject != null && selectObject.activeSelf && OnFindActiveObject != null ) {
				OnFindActiveObject( selectObject );
			}
			// With a cache size of zero this modulo throws DivideByZeroException, so the pool must
			// have a positive size.
			m_CacheIndex = ( m_CacheIndex + 1 ) % m_CacheSize;
			return selectObject;
		}
    }
}
