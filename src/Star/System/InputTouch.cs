/*
 * Reads touch input through one shared instance and caches up to five touches per frame. The first
 * query in a frame refreshes the cache from Unity's Input, and later queries in the same frame
 * reuse it. Each slot keeps where its touch started, its movement since the start, and its
 * movement since the previous refresh.
 */
using UnityEngine;

namespace Star
{
	/// <summary>
	/// タッチ入力の判定.
	/// </summary>
	public class InputTouch
	{
		public static InputTouch Inst { get; } = new InputTouch();

		private const int TOUCH_MAX = 5;

		/// <summary>
		/// 1本の指の状態. 差分は xy が向き、z が距離(ピクセル).
		/// </summary>
		public struct TOUCH_INFO
		{
			public bool m_bAvailable;
			public TouchPhase m_TouchPhase;
			public Vector2 m_StartPos;
			public Vector2 m_CurrentPos;
			public Vector3 m_DiffFromStart;
			public Vector3 m_DiffFromPrev;
		}

		private TOUCH_INFO[] m_Infos = new TOUCH_INFO[TOUCH_MAX];
		private int m_UpdatedFrame = -1;

		/// <summary>
		/// このフレームで1本指のタッチが始まったか. 始まった位置を返す.
		/// </summary>
		public bool DetectTriggerOfSingleTouch(out Vector2 pos)
		{
			pos = Vector2.zero;
			// This reads Input directly rather than the cache. It returns false when two fingers
			// are down or when the single finger was already held before this frame.
			if (Input.touchCount != 1 || Input.GetTouch(0).phase != TouchPhase.Began)
			{
				return false;
			}
			pos = Input.GetTouch(0).position;
			return true;
		}

		public int GetAvailableTouchCnt()
		{
			UpdateInfos();
			int cnt = 0;
			for (int i = 0; i < TOUCH_MAX; i++)
			{
				if (m_Infos[i].m_bAvailable)
				{
					cnt++;
				}
			}
			return cnt;
		}

		public TOUCH_INFO GetInfo(int index)
		{
			UpdateInfos();
			// index must be between 0 and 4. A slot that is not available still returns its last
			// stored values.
			return m_Infos[index];
		}

		// フレームの最初の呼び出しで、Input から指の状態を更新する.
		private void UpdateInfos()
		{
			if (m_UpdatedFrame == Time.frameCount)
			{
				return;
			}
			m_UpdatedFrame = Time.frameCount;
			for (int i = 0; i < TOUCH_MAX; i++)
			{
				// Slots are matched by position in Input's touch list, and any touch beyond the
				// fifth is ignored.
				if (i >= Input.touchCount)
				{
					m_Infos[i].m_bAvailable = false;
					continue;
				}
				Touch touch = Input.GetTouch(i);
				Vector2 prev = m_Infos[i].m_CurrentPos;
				// A new touch, or a slot that was empty at the previous refresh, resets its start
				// point, so its first movement is zero.
				if (touch.phase == TouchPhase.Began || !m_Infos[i].m_bAvailable)
				{
					m_Infos[i].m_StartPos = touch.position;
					prev = touch.position;
				}
				m_Infos[i].m_bAvailable = true;
				m_Infos[i].m_TouchPhase = touch.phase;
				m_Infos[i].m_CurrentPos = touch.position;
				m_Infos[i].m_DiffFromStart = Diff(m_Infos[i].m_StartPos, touch.position);
				m_Infos[i].m_DiffFromPrev = Diff(prev, touch.position);
			}
		}

		private static Vector3 Diff(Vector2 from, Vector2 to)
		{
			Vector2 d = to - from;
			float len = d.magnitude;
			// Example: from (0,0) to (3,4) gives (0.6, 0.8, 5). When there is no movement the
			// result is all zeros, which avoids dividing by zero.
			return (len > 0.0f) ? new Vector3(d.x / len, d.y / len, len) : Vector3.zero;
		}
	}
}
