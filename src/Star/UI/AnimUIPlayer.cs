/*
 * Drives a panel through hide, in, show and out states using the "In" and "Out" animation clips.
 * PlayIn and PlayOut start the clips. Update moves IN to SHOW, and OUT to hidden, once the
 * Animation stops playing. Show and Hide jump straight to the final state.
 */
using UnityEngine;

namespace Star.UI
{
	/// <summary>
	/// UIのイン/アウトアニメーション. クリップ "In" / "Out" を再生し、終われば表示/非表示になる.
	/// </summary>
	public class AnimUIPlayer : MonoBehaviour
	{
		public static class eState
		{
			public const int HIDE = 0;
			public const int IN = 1;
			/// <summary>
			/// PlayIn is an alias with the same value as IN.
			/// </summary>
			public const int PlayIn = IN;
			public const int SHOW = 2;
			public const int OUT = 3;
		}

		[SerializeField]
		private Animation m_Anim = null;

		private int m_State = eState.HIDE;

		public int State { get { return m_State; } }

		public void PlayIn()
		{
			gameObject.SetActive(true);
			m_State = eState.IN;
			m_Anim.Play("In");
		}

		public void PlayOut()
		{
			m_State = eState.OUT;
			m_Anim.Play("Out");
		}

		public void Show()
		{
			gameObject.SetActive(true);
			m_Anim.Stop();
			m_State = eState.SHOW;
		}

		public void Hide()
		{
			m_Anim.Stop();
			m_State = eState.HIDE;
			gameObject.SetActive(false);
		}

		// インするまでは非表示.
		private void Awake()
		{
			// A panel still in HIDE when it wakes is deactivated, so it stays invisible until
			// PlayIn or Show.
			gameObject.SetActive(m_State != eState.HIDE);
		}

		private void Update()
		{
			if (m_Anim.isPlaying)
			{
				return;
			}
			// Update only runs while the object is active. Hide deactivates it, so state changes
			// stop there.
			if (m_State == eState.IN)
			{
				m_State = eState.SHOW;
			}
			else if (m_State == eState.OUT)
			{
				Hide();
			}
		}
	}
}
