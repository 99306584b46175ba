/*
 * Upgrade screen for one character. Setup adds every owned item with experience above zero as a
 * material with a use count of 0, and Apply redraws the list, the gold cost and the level the
 * character would reach. Each OnClickItem adds one use, up to the owned count, and redraws.
 * ItemIDs and UseNums stay aligned by index so the OnClickButton handler can read them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Star.UI.Edit
{
	/// <summary>
	/// 強化画面. 持っている強化素材(経験値のあるアイテム)を並べ、押すたびに使う数を1つ足す(所持数まで).
	/// 使うゴールド(素材1つごとに今のレベルの強化費)と、その経験値で届くレベルを出す. 決定ボタンを OnClickButton で知らせる.
	/// </summary>
	public class UpgradeUI : MenuUIBase
	{
		[SerializeField]
		private SelectedCharaInfoLevelData m_LevelData = null;
		[SerializeField]
		private Text m_GoldText = null;
		[SerializeField]
		private Transform m_ItemContent = null;

		private UserCharacterData m_Chara;

		public List<int> ItemIDs { get; private set; }		// 強化素材.
		public List<int> UseNums { get; private set; }		// 素材ごとの使う数.

		public event Action OnClickButton;

		public void Setup(long charaMngID)
		{
			base.Setup();
			GameSystem gameSystem = SingletonMonoBehaviour<GameSystem>.Inst;
			m_Chara = gameSystem.UserDataMng.GetUserCharaData(charaMngID);
			ItemIDs = new List<int>();
			UseNums = new List<int>();
			foreach (UserItemData item in gameSystem.UserDataMng.UserItemDatas)
			{
				// Each material gets an entry at the same index in ItemIDs and UseNums.
				if (gameSystem.DbMng.ItemListDB.GetParam(item.ItemID).m_Exp > 0)
				{
					ItemIDs.Add(item.ItemID);
					UseNums.Add(0);
				}
			}
			Apply();
		}

		// 素材の数と、ゴールド、届くレベルを出し直す.
		private void Apply()
		{
			GameSystem gameSystem = SingletonMonoBehaviour<GameSystem>.Inst;
			long exp = m_Chara.Param.Exp;
			int num = 0;
			List<string> texts = new List<string>();
			for (int i = 0; i < ItemIDs.Count; i++)
			{
				ItemListDB_Param item = gameSystem.DbMng.ItemListDB.GetParam(ItemIDs[i]);
				// Experience is summed in long. For example, a current exp of 500 plus 3 materials
				// worth 100 each gives 800.
				exp += (long)item.m_Exp * UseNums[i];
				num += UseNums[i];
				texts.Add(item.m_Name + " 経験値" + item.m_Exp + " ×" + UseNums[i] + " (所持 " + gameSystem.UserDataMng.GetItemNum(ItemIDs[i]) + ")");
			}
			SetListTexts(m_ItemContent, texts);
			// Gold is the upgrade cost of the current level (CharaExpDB row Lv-1) times the total
			// material count. For example, a row cost of 200 with 3 materials gives 600.
			m_GoldText.text = "ゴールド " + gameSystem.DbMng.CharaExpDB.m_Params[m_Chara.Param.Lv - 1].m_UpgradeAmount * num + " (所持 " + gameSystem.UserDataMng.UserData.Gold + ")";
			m_LevelData.SetBeforeLevel(m_Chara.Param.Lv, m_Chara.Param.MaxLv);
			// GetLv gives the level for the summed experience, given MaxLv.
			m_LevelData.SetAfterLevel(gameSystem.DbMng.CharaExpDB.GetLv(exp, m_Chara.Param.MaxLv), m_Chara.Param.MaxLv);
		}

		// 素材を1つ足す(所持数まで).
		public void OnClickItem(int index)
		{
			// At the owned count the click adds nothing but still redraws.
			if (UseNums[index] < SingletonMonoBehaviour<GameSystem>.Inst.UserDataMng.GetItemNum(ItemIDs[index]))
			{
				UseNums[index]++;
			}
			Apply();
		}

		// 素材を選んでいれば強化する.
		public void OnClickDecideButton()
		{
			// If no material is chosen, the click is ignored.
			if (UseNums.TrueForAll((int n) => n == 0))
			{
				return;
			}
			OnClickButton.Call();
		}
	}
}
