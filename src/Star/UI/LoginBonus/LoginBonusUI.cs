/*
 * Lists login bonuses as one text row per page: the kind and ID, then each day's 1-based number
 * and icon ID, with ★ on today's day. Pages come from Setup. If Setup was never called, PlayIn
 * builds them from the login manager, taking the normal bonus first and then the event bonuses.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Star.UI.LoginBonus
{
	/// <summary>
	/// ログインボーナス画面. ページ(通常・イベント)ごとに各日のアイコンを並べ、今日の日に印を付ける. 閉じるボタンでアウトする.
	/// </summary>
	public class LoginBonusUI : MenuUIBase
	{
		[SerializeField]
		private Transform m_Content = null;

		private List<PageUIData> m_Pages;

		public void Setup(List<PageUIData> pages)
		{
			base.Setup();
			m_Pages = pages;
			List<string> texts = new List<string>();
			foreach (PageUIData page in pages)
			{
				string text = (page.m_Type == PageUIData.eType.Normal ? "ログインボーナス" : "イベントボーナス") + page.m_ID + ":";
				foreach (RewardUIData reward in page.m_Rewards)
				{
					// Both indexes are zero-based, so a normal page 5 on day index 1 with icons 10
					// and 11 reads ログインボーナス5: 1日目(10) ★2日目(11).
					text += " " + (reward.m_Index == page.m_DayIndex ? "★" : string.Empty) + (reward.m_Index + 1) + "日目(" + reward.m_IconID + ")";
				}
				texts.Add(text);
			}
			SetListTexts(m_Content, texts);
		}

		// Setup されずに開かれた時(LoginBonusMain)は、ログインマネージャーが受け取っているボーナスを出す.
		public override void PlayIn()
		{
			if (m_Pages == null)
			{
				LoginManager loginManager = SingletonMonoBehaviour<GameSystem>.Inst.LoginManager;
				List<PageUIData> pages = new List<PageUIData>();
				AddPage(pages, loginManager.GetLoginBonusNormal(), false);
				// A null event array counts as no events.
				foreach (Star.LoginBonus bonus in loginManager.GetLoginBonusEvents() ?? new Star.LoginBonus[0])
				{
					AddPage(pages, bonus, true);
				}
				// Setup runs before base.PlayIn because the base Setup deactivates the object,
				// which PlayIn then activates again.
				Setup(pages);
			}
			base.PlayIn();
		}

		private static void AddPage(List<PageUIData> pages, Star.LoginBonus bonus, bool isEvent)
		{
			if (bonus == null)
			{
				return;
			}
			List<RewardUIData> rewards = new List<RewardUIData>();
			for (int i = 0; i < bonus.m_Days.Length; i++)
			{
				rewards.Add(new RewardUIData(isEvent, bonus.m_Days[i].m_IconID, i));
			}
			pages.Add(new PageUIData(isEvent ? PageUIData.eType.Event : PageUIData.eType.Normal, bonus.m_ID, rewards, bonus.m_DayIndex));
		}

		public void OnClickCloseButton()
		{
			PlayOut();
		}
	}
}
