/*
 * Opens a reusable OK or yes/no dialog, from raw strings or from message IDs looked up in the
 * database. OnClickButton hides it and passes the chosen answer to the callback given at Open.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Star.UI
{
	/// <summary>
	/// 共通のメッセージウィンドウ. 閉じる時に押されたボタン(0:OK/はい 1:いいえ)をコールバックで返す.
	/// </summary>
	public class CommonMessageWindow : MonoBehaviour
	{
		public enum eType
		{
			OK,
			YES_NO,
		}

		[SerializeField]
		private Text m_TitleText = null;
		[SerializeField]
		private Text m_MessageText = null;
		[SerializeField]
		private Text m_SubMessageText = null;

		private eType m_Type;
		private Action<int> m_OnClose;

		private void Awake()
		{
			gameObject.SetActive(false);
		}

		public void Open(eType type, string title, string message, string subMessage = null, Action<int> onClose = null)
		{
			m_Type = type;
			m_TitleText.text = title;
			m_MessageText.text = message;
			// A null sub message is shown as empty text.
			m_SubMessageText.text = subMessage ?? string.Empty;
			m_OnClose = onClose;
			gameObject.SetActive(true);
		}

		// マスターデータの文言で開く.
		public void Open(eType type, eText_MessageDB title, eText_MessageDB message, Action<int> onClose = null)
		{
			DatabaseManager db = SingletonMonoBehaviour<GameSystem>.Inst.DbMng;
			Open(type, db.GetTextMessage(title), db.GetTextMessage(message), null, onClose);
		}

		public bool IsActive()
		{
			return gameObject.activeSelf;
		}

		public void OnClickButton(int answer)
		{
			// An OK dialog always reports 0, whatever the button sends.
			if (m_Type == eType.OK)
			{
				answer = 0;
			}
			gameObject.SetActive(false);
			// The callback is cleared before it is invoked. A callback that reopens the window
			// therefore keeps its new callback.
			Action<int> onClose = m_OnClose;
			m_OnClose = null;
			onClose.Call(answer);
		}
	}
}
