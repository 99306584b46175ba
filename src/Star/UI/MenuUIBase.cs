/*
 * Screen base driven by m_Step. Setup hides the screen, PlayIn activates it and plays the in
 * animation, and PlayOut plays the out animation. Update moves In to Idle and Out to End from the
 * animation state.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Star.UI
{
	/// <summary>
	/// 画面の基底. イン → 待機 → アウト → 終了. ボタンは選択を記録してアウトする.
	/// </summary>
	public abstract class MenuUIBase : MonoBehaviour
	{
		protected enum eStep
		{
			Hide,
			In,
			Idle,
			Out,
			End,
		}

		[SerializeField]
		protected AnimUIPlayer m_AnimUIPlayer = null;

		protected eStep m_Step = eStep.Hide;

		public virtual void Setup()
		{
			m_Step = eStep.Hide;
			gameObject.SetActive(false);
		}

		public virtual void PlayIn()
		{
			gameObject.SetActive(true);
			m_AnimUIPlayer.PlayIn();
			m_Step = eStep.In;
		}

		public virtual void PlayOut()
		{
			// Repeated PlayOut calls during or after fading out are ignored.
			if (m_Step == eStep.Out || m_Step == eStep.End)
			{
				return;
			}
			m_AnimUIPlayer.PlayOut();
			m_Step = eStep.Out;
		}

		public bool IsMenuEnd()
		{
			return m_Step == eStep.End;
		}

		// 一覧の行を、テキストを並べて作り直す.
		public static void SetListTexts(Transform content, IList<string> texts)
		{
			foreach (Transform child in content)
			{
				// Destroy is deferred until the end of the frame, so the loop over children stays
				// valid while the new rows Item0, Item1 and so on are added.
				Destroy(child.gameObject);
			}
			for (int i = 0; i < texts.Count; i++)
			{
				GameObject item = new GameObject("Item" + i);
				item.transform.SetParent(content, false);
				item.AddComponent<Text>().text = texts[i];
			}
		}

		protected virtual void Update()
		{
			if (m_Step == eStep.In && m_AnimUIPlayer.State != AnimUIPlayer.eState.IN)
			{
				m_Step = eStep.Idle;
			}
			else if (m_Step == eStep.Out && m_AnimUIPlayer.State == AnimUIPlayer.eState.HIDE)
			{
				m_Step = eStep.End;
				// Deactivating also stops Update, so End stays final until the object is activated
				// again.
				gameObject.SetActive(false);
			}
		}
	}
}
