/*
 * Pools effect objects by effect ID. PlayUnManaged takes a cached handler with a matching ID if
 * one exists, otherwise it creates a GameObject named after the ID; it then parents and places the
 * handler. DestroyToCache puts a handler back under the manager, deactivates it and returns it to
 * the pool. EffectHandler caches its Transform. Once given a delay of zero or more, it deactivates
 * its object when that delay runs out.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Star
{
	/// <summary>
	/// エフェクト. 描画は無く、再生中のエフェクトは名前つきのオブジェクト. 破棄したものは次の再生に使いまわす.
	/// </summary>
	public class EffectManager : SingletonMonoBehaviour<EffectManager>
	{
		private List<EffectHandler> m_Cache = new List<EffectHandler>();

		// 管理外(呼んだ側が DestroyToCache する)の再生.
		public EffectHandler PlayUnManaged(string effectID, Vector3 pos, Quaternion rot, Transform parent, bool isLocalPosition, WrapMode wrapMode, int sortingOrder, float speed, bool isAutoDestroy)
		{
			// Find takes the first cached handler with this ID and removes it from the pool before
			// reuse.
			EffectHandler hndl = m_Cache.Find((EffectHandler h) => h.EffectID == effectID);
			if (hndl != null)
			{
				m_Cache.Remove(hndl);
				hndl.gameObject.SetActive(true);
			}
			else
			{
				hndl = new GameObject(effectID).AddComponent<EffectHandler>();
				hndl.EffectID = effectID;
			}
			// SetParent keeps local values and the position is set afterwards, so pos alone
			// decides placement. Rotation is always set in world space.
			hndl.CacheTransform.SetParent(parent, false);
			if (isLocalPosition)
			{
				hndl.CacheTransform.localPosition = pos;
			}
			else
			{
				hndl.CacheTransform.position = pos;
			}
			hndl.CacheTransform.rotation = rot;
			return hndl;
		}

		public void DestroyToCache(EffectHandler hndl)
		{
			if (hndl == null)
			{
				return;
			}
			hndl.CacheTransform.SetParent(transform, false);
			hndl.gameObject.SetActive(false);
			hndl.DisableOtherThanParticles(-1f);	// 消えきる前に戻されたものは次の再生で消えないように.
			m_Cache.Add(hndl);
		}
	}

	public class EffectHandler : MonoBehaviour
	{
		private Transform m_Transform;
		/// <summary>
		/// -1 means no countdown; Update counts down only while the value is zero or above.
		/// </summary>
		private float m_DisableSec = -1f;

		public string EffectID { get; set; }
		public Transform CacheTransform { get { return m_Transform ?? (m_Transform = transform); } }

		// パーティクル以外を消し、パーティクルは sec で消えきる.
		public void DisableOtherThanParticles(float sec)
		{
			m_DisableSec = sec;
		}

		void Update()
		{
			// Example: with 0.5 s set, the object deactivates on the first frame where the summed
			// deltaTime passes 0.5. The value then stays negative, so this fires once.
			if (m_DisableSec >= 0f && (m_DisableSec -= Time.deltaTime) < 0f)
			{
				gameObject.SetActive(false);
			}
		}
	}
}
