/*
 * Limit break screen. Setup compares the character's limit break count with the recipe's cap. It
 * previews the new maximum level and count, and lists the required gold and each material
 * alongside what the player owns. Clicking a material records which one and raises OnClickButton,
 * leaving the actual limit break to the subscriber.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Star.UI.Edit
{
	/// <summary>
	/// 限界突破画面. 今と突破後の最大レベル、必要なゴールドと素材(いずれか1つ)を出す.
	/// 素材のボタンで選んだことを OnClickButton で知らせる.
	/// </summary>
	public class LimitBreakUI : MenuUIBase
	{
		public enum eButton
		{
			None = -1,
			LimitBreak,
		}

		[SerializeField]
		private SelectedCharaInfoLevelData m_LevelData = null;
		[SerializeField]
		private Text m_GoldText = null;
		[SerializeField]
		private Transform m_ItemContent = null;

		public eButton SelectButton { get; private set; }
		public int SelectButtonIdx { get; private set; }

		public event Action OnClickButton;

		public void Setup(long charaMngID)
		{
			base.Setup();
			SelectButton = eButton.None;
			GameSystem gameSystem = SingletonMonoBehaviour<GameSystem>.Inst;
			UserCharacterData chara = gameSystem.UserDataMng.GetUserCharaData(charaMngID);
			CharacterListDB_Param charaParam = gameSystem.DbMng.CharaListDB.GetParam(chara.Param.CharaID);
			CharacterLimitBreakListDB_Param recipe = gameSystem.DbMng.CharaLimitBreakListDB.GetParam(charaParam.m_LimitBreakRecipeID);
			// At or above the recipe cap, the after side shows the same values as the before side.
			bool canBreak = chara.Param.LimitBreak < recipe.m_LimitBreakMax;

			m_LevelData.SetBeforeLevel(chara.Param.Lv, chara.Param.MaxLv);
			// For example, max level 40 with an add of 10 previews 50 when a break is still
			// allowed.
			m_LevelData.SetAfterLevel(chara.Param.Lv, canBreak ? chara.Param.MaxLv + recipe.m_AddMaxLv : chara.Param.MaxLv);
			m_LevelData.SetBeforeLimitBreakIconValue(chara.Param.LimitBreak);
			m_LevelData.SetAfterLimitBreakIconValue(canBreak ? chara.Param.LimitBreak + 1 : chara.Param.LimitBreak);

			m_GoldText.text = "ゴールド " + recipe.m_Amount + " (所持 " + gameSystem.UserDataMng.UserData.Gold + ")";
			List<string> texts = new List<string>();
			for (int i = 0; i < recipe.m_ItemIDs.Length; i++)
			{
				// Materials are labeled by item ID, not by name.
				texts.Add("素材" + recipe.m_ItemIDs[i] + " ×" + recipe.m_ItemNums[i] + " (所持 " + gameSystem.UserDataMng.GetItemNum(recipe.m_ItemIDs[i]) + ")");
			}
			SetListTexts(m_ItemContent, texts);
		}

		// 使う素材を選んで限界突破する.
		public void OnClickLimitBreakButton(int itemIndex)
		{
			// SelectButtonIdx is not reset by Setup, so it is meaningful only while SelectButton
			// is LimitBreak.
			SelectButton = eButton.LimitBreak;
			SelectButtonIdx = itemIndex;
			OnClickButton.Call();
		}
	}
}
