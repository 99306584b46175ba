/*
 * Runs the home screen. Awake hides the total-login text, and OpenTotalLogin fills it, shows it
 * and stores a close callback. The close button hides the text again and runs that callback once.
 * Transit buttons pass their target to the TownMain found among the parents, and the voice flag is
 * only stored here for others to read.
 */
using System;
using Star.UI.LoginBonus;
using UnityEngine;
using UnityEngine.UI;

namespace Star.UI
{
	/// <summary>
	/// ホーム画面. お知らせのバナー、累計ログインの表示、遷移ボタン.
	/// </summary>
	public class HomeUI : MenuUIBase
	{
		[SerializeField]
		private InfoBanner m_InfoBanner = null;
		[SerializeField]
		private Text m_TotalLoginText = null;

		private Action m_OnCloseTotalLogin;

		// NPCのボイスを再生してよいか(ログインボーナスやお知らせと重ならないように).
		public bool IsEnablePlayVoice { get; private set; }

		private void Awake()
		{
			m_TotalLoginText.gameObject.SetActive(false);
		}

		public InfoBanner GetInfoBanner()
		{
			return m_InfoBanner;
		}

		public void SetEnablePlayVoice(bool isEnable)
		{
			IsEnablePlayVoice = isEnable;
		}

		public void OnClickTransitButton(TownMain.eTransit transit)
		{
			GetComponentInParent<TownMain>().StartTransit(transit);
		}

		// 累計ログインの報酬を出す. 閉じるボタンで onClose.
		public void OpenTotalLogin(TotalLoginUIData data, Action onClose)
		{
			string text = "累計ログイン " + data.m_Day + "日";
			// m_PresentTypes and m_Amounts are read by the same index as m_PresentIDs, so both
			// must be at least as long. For example, day 3 with one present of ID 10 and amount 2
			// adds one line ending in "10 ×2".
			for (int i = 0; i < data.m_PresentIDs.Length; i++)
			{
				text += "\n" + data.m_PresentTypes[i] + " " + data.m_PresentIDs[i] + " ×" + data.m_Amounts[i];
			}
			m_TotalLoginText.text = text;
			m_TotalLoginText.gameObject.SetActive(true);
			m_OnCloseTotalLogin = onClose;
		}

		public void OnClickTotalLoginCloseButton()
		{
			m_TotalLoginText.gameObject.SetActive(false);
			// Clearing the callback after it runs keeps a second click from running it again.
			m_OnCloseTotalLogin.Call();
			m_OnCloseTotalLogin = null;
		}
	}
}
