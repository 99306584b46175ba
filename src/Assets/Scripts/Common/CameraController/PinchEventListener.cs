/*
 * Tracks a two-finger pinch from the first two touches: the first nonzero spacing becomes the
 * baseline, each later spacing is divided by it, and OnPinch fires on every update and again on
 * release.
 */
using System;
using UnityEngine;

namespace Star
{
	/// <summary>
	/// 2本指のピンチを検出して OnPinch で知らせる.
	/// </summary>
	public class PinchEventListener : MonoBehaviour
	{
		public event Action<PinchEventListener> OnPinch;

		public bool IsPinching { get; private set; }

		// ピンチ開始時の指の間隔に対する、今の間隔の比.
		public float PinchRatio { get; private set; } = 1.0f;

		private float m_StartDistance;

		private void Update()
		{
			InputTouch touch = InputTouch.Inst;
			if (touch.GetAvailableTouchCnt() >= 2)
			{
				Pinch(touch.GetInfo(0).m_CurrentPos, touch.GetInfo(1).m_CurrentPos);
			}
			else if (IsPinching)
			{
				Release();
			}
		}

		/// <summary>
		/// 2本の指がこの位置にある.
		/// </summary>
		public void Pinch(Vector2 pos0, Vector2 pos1)
		{
			float distance = (pos0 - pos1).magnitude;
			if (!IsPinching)
			{
				// A zero baseline would make the ratio a division by zero, so the pinch waits
				// until the fingers are apart.
				if (distance <= 0.0f)
				{
					return;
				}
				IsPinching = true;
				m_StartDistance = distance;
			}
			// Baseline 100, now 150: ratio 1.5.
			PinchRatio = distance / m_StartDistance;
			OnPinch?.Invoke(this);
		}

		/// <summary>
		/// 指が離れた.
		/// </summary>
		public void Release()
		{
			IsPinching = false;
			PinchRatio = 1.0f;
			OnPinch?.Invoke(this);
		}
	}
}
