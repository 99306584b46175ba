/*
 * Gives a MonoBehaviour type one scene-wide instance. Inst finds it lazily, and in Awake any other
 * copy destroys its GameObject and itself, while the kept one may be marked to survive scene
 * loads. OnDestroy clears the cached instance only if it is this object.
 */
using UnityEngine;

namespace Star {
	public class SingletonMonoBehaviour<T> : MonoBehaviour where T: MonoBehaviour {
	    [SerializeField]
	    private bool m_IsDontDestroyOnLoad = true;
		private static T instance;
		public static T Inst {
			get {
				if (SingletonMonoBehaviour<T>.instance == null) {
					SingletonMonoBehaviour<T>.instance = (T)FindObjectOfType (typeof(T));
				}
				return SingletonMonoBehaviour<T>.instance;
			}
		}

		protected virtual void Awake() {
			CheckInstance ();
		}
		protected bool CheckInstance() {
			if (this == Inst) {
                if (m_IsDontDestroyOnLoad)
				    DontDestroyOnLoad(this.gameObject);
				return true;
			}
			Destroy (this.gameObject);
			Destroy (this);
			return false;
		}
		protected virtual void OnDestroy() {
			if (SingletonMonoBehaviour<T>.instance == this) {
				SingletonMonoBehaviour<T>.instance = null;
			}
		}
	}
}
