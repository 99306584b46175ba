using UnityEngine;

namespace Star.UI
{
	/// <summary>
	/// プレハブを自分の下に1つ複製して持つ.
	/// </summary>
	public class PrefabCloner : MonoBehaviour
	{
		[SerializeField]
		private GameObject m_Prefab = null;

		private GameObject m_Inst;

		/// <summary>
		/// Clones the prefab under this transform on first use, and again after the clone has been
		/// destroyed, then returns the clone's component T.
		/// </summary>
		public T GetInst<T>()
		{
			if (m_Inst == null)
			{
				m_Inst = Instantiate(m_Prefab, transform, false);
			}
			return m_Inst.GetComponent<T>();
		}
	}
}
