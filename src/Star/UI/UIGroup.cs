/*
 * Runs a small state machine for a part of a screen that opens and closes with animations. Open
 * activates the object and plays every AnimUIPlayer in. Update moves In to Idle once no player is
 * still in IN, and moves Out to Hide once none is in OUT, then deactivates the object.
 * PrepareStart marks a wait before Open, and callers see it through IsPlayingInOut.
 */
using UnityEngine;

namespace Star.UI
{
	/// <summary>
	/// 画面の中の開閉する部分. 開くと AnimUIPlayer をインし、閉じるとアウトして、終われば非表示.
	/// </summary>
	public class UIGroup : MonoBehaviour
	{
		private enum eState
		{
			Hide,
			Prepare,	// 開く前の準備 (データ待ち).
			In,
			Idle,
			Out,
		}

		[SerializeField]
		private AnimUIPlayer[] m_AnimUIPlayerArray = null;
		[SerializeField]
		protected CustomWindow m_CustomWindow = null;

		protected bool m_IsEnableInput = true;
		private eState m_State = eState.Hide;

		/// <summary>
		/// Prepare counts as playing, so anything waiting for the group to settle also waits while
		/// its data loads.
		/// </summary>
		public bool IsPlayingInOut { get { return m_State == eState.Prepare || m_State == eState.In || m_State == eState.Out; } }
		public bool IsDonePlayOut { get { return m_State == eState.Hide; } }

		public bool IsIdle()
		{
			return m_State == eState.Idle;
		}

		protected virtual void Awake()
		{
			gameObject.SetActive(false);
		}

		// 開く準備を始める. 準備ができたら Open.
		protected void PrepareStart()
		{
			m_State = eState.Prepare;
		}

		public virtual void Open()
		{
			gameObject.SetActive(true);
			for (int i = 0; i < m_AnimUIPlayerArray.Length; i++)
			{
				m_AnimUIPlayerArray[i].PlayIn();
			}
			m_State = eState.In;
		}

		public virtual void Close()
		{
			for (int i = 0; i < m_AnimUIPlayerArray.Length; i++)
			{
				m_AnimUIPlayerArray[i].PlayOut();
			}
			m_State = eState.Out;
			// アウトするものが無ければすぐ非表示.
			if (!gameObject.activeInHierarchy || CheckOutEnd())
			{
				m_State = eState.Hide;
				gameObject.SetActive(false);
			}
		}

		public virtual void Update()
		{
			if (m_State == eState.In && CheckInEnd())
			{
				m_State = eState.Idle;
			}
			else if (m_State == eState.Out && CheckOutEnd())
			{
				m_State = eState.Hide;
				gameObject.SetActive(false);
			}
		}

		protected virtual bool CheckInEnd()
		{
			return System.Array.TrueForAll(m_AnimUIPlayerArray, (AnimUIPlayer anim) => anim.State != AnimUIPlayer.eState.IN);
		}

		protected virtual bool CheckOutEnd()
		{
			return System.Array.TrueForAll(m_AnimUIPlayerArray, (AnimUIPlayer anim) => anim.State != AnimUIPlayer.eState.OUT);
		}

		public void SetEnableInput(bool isEnable)
		{
			m_IsEnableInput = isEnable;
		}
	}
}
