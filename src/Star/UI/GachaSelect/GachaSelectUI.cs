/*
 * Builds one text row per gacha from the data given to Setup, plus a line with the gem totals.
 * Refresh rereads user and gacha state on each call, so it can run again after a pull. The play
 * buttons only forward the gacha ID and play type through the two decide events, and Destroy drops
 * their subscribers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Star.UI.GachaSelect
{
	/// <summary>
	/// ガチャ選択画面. ガチャごとに引き方と料金(引けないものは出さない)、回数、ステップを並べ、所持ジェムを出す.
	/// 引くボタンで選んだガチャと引き方を OnClickDecideButton / OnClickDecideStepButton で知らせる.
	/// </summary>
	public class GachaSelectUI : MenuUIBase
	{
		[SerializeField]
		private Text m_GemText = null;
		[SerializeField]
		private Transform m_Content = null;

		private Gacha m_Gacha;

		public event Action<int, GachaDefine.ePlayType> OnClickDecideButton;
		public event Action<int, GachaDefine.ePlayType> OnClickDecideStepButton;

		public void Setup(Gacha gacha)
		{
			base.Setup();
			m_Gacha = gacha;
			Refresh();
		}

		// 所持数と一覧を今のデータで出し直す.
		public void Refresh()
		{
			GameSystem gameSystem = SingletonMonoBehaviour<GameSystem>.Inst;
			UserData user = gameSystem.UserDataMng.UserData;
			// The total is free plus paid gems: 100 unlimited and 50 limited show as 星彩石 150 (無償
			// 100 / 有償 50).
			m_GemText.text = "星彩石 " + (user.UnlimitedGem + user.LimitedGem) + " (無償 " + user.UnlimitedGem + " / 有償 " + user.LimitedGem + ")";
			List<string> texts = new List<string>();
			foreach (Gacha.GachaData data in m_Gacha.GetGachaDataList())
			{
				string text = data.m_ID + " " + data.m_Name + ":";
				Gacha.StepGachaData step = m_Gacha.GetStepGachaData(data.m_ID);
				if (step != null)
				{
					// Zero-based and used to index m_Steps, so step 0 of 3 shows as 1/3; the price
					// is in unlimited gems when that is allowed, otherwise in limited gems.
					int current = GachaUtility.GetCurrentStep(step);
					text += " ステップ " + (current + 1) + "/" + GachaUtility.GetMaxStep(step) + " 星彩石 " + (GachaUtility.IsEnablePlayUnlimitedGemStep(step) ? step.m_Steps[current].m_Cost_UnlimitedGem : step.m_Steps[current].m_Cost_LimitedGem);
					texts.Add(text);
					// Step gachas skip the per-option prices and the play count below.
					continue;
				}
				if (GachaUtility.IsEnablePlayGem1(data)) text += " 単発 " + data.m_Cost_Gem1;
				if (GachaUtility.IsEnablePlayGem10(data)) text += " 10連 " + (GachaUtility.IsEnablePlayFirst10(data) ? data.m_Cost_First10 + "(初回)" : data.m_Cost_Gem10.ToString());
				if (GachaUtility.IsEnablePlayUnlimitedGem(data)) text += " 無償単発 " + data.m_Cost_UnlimitedGem1;
				if (GachaUtility.IsExistPlayItem(data)) text += " チケット ×" + data.m_Cost_ItemAmount + "(所持 " + gameSystem.UserDataMng.GetItemNum(data.m_Cost_ItemID) + ")";
				// The limit is added only for the Won type, giving for example 2/5; other types
				// show the count alone.
				text += " 回数 " + GachaUtility.GetPlayNum(data) + (data.m_Type == eGachaType.Won ? "/" + data.m_WonLimit : string.Empty);
				texts.Add(text);
			}
			SetListTexts(m_Content, texts);
		}

		public void OnClickPlayButton(int gachaID, GachaDefine.ePlayType playType)
		{
			OnClickDecideButton?.Invoke(gachaID, playType);
		}

		public void OnClickStepPlayButton(int gachaID)
		{
			// Step pulls always report the Gem1 play type.
			OnClickDecideStepButton?.Invoke(gachaID, GachaDefine.ePlayType.Gem1);
		}

		// 終了要請. 選択の通知先を外す.
		public void Destroy()
		{
			OnClickDecideButton = null;
			OnClickDecideStepButton = null;
		}
	}
}
