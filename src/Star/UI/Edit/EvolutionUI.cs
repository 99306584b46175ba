/*
 * Evolution confirmation screen. Setup finds the recipe by the character's current ID and builds a
 * simulated post-evolution state. It then shows the name change, before and after levels and limit
 * breaks, the required and owned gold, and one row per material. The decide button only raises
 * OnClickButton; the evolution itself is left to whoever subscribes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Star.UI.Edit
{
	/// <summary>
	/// 進化画面. 進化後のキャラ(進化シミュレーションのラッパー: 名前、最大レベル、限界突破)と、レシピのゴールドと素材を出す.
	/// 決定ボタンを OnClickButton で知らせる.
	/// </summary>
	public class EvolutionUI : MenuUIBase
	{
		[SerializeField]
		private Text m_NameText = null;
		[SerializeField]
		private SelectedCharaInfoLevelData m_LevelData = null;
		[SerializeField]
		private Text m_GoldText = null;
		[SerializeField]
		private Transform m_ItemContent = null;

		public event Action OnClickButton;

		public void Setup(long charaMngID)
		{
			base.Setup();
			GameSystem gameSystem = SingletonMonoBehaviour<GameSystem>.Inst;
			UserCharacterData chara = gameSystem.UserDataMng.GetUserCharaData(charaMngID);
			// The recipe is keyed by source character ID, so the character must have an evolution
			// entry for the lines below to work.
			CharacterEvolutionListDB_Param recipe = gameSystem.DbMng.CharaEvolutionListDB.GetParamBySrcCharaID(chara.Param.CharaID);

			EditUtility.SimulateEvolutionParam param = new EditUtility.SimulateEvolutionParam();
			param.nowUserCharaData = chara;
			param.afterCharaId = recipe.m_DestCharaID;
			// The post-evolution cap is the destination character's initial limit level, and the
			// limit break count carries over unchanged.
			param.afterMaxLv = gameSystem.DbMng.CharaListDB.GetParam(recipe.m_DestCharaID).m_InitLimitLv;
			param.afterLimitBreak = chara.Param.LimitBreak;
			AfterEvolutionParamWrapper after = new AfterEvolutionParamWrapper(param);

			m_NameText.text = gameSystem.DbMng.CharaListDB.GetParam(chara.Param.CharaID).m_Name + " → " + gameSystem.DbMng.CharaListDB.GetParam(after.GetCharaId()).m_Name;
			m_LevelData.SetBeforeLevel(chara.Param.Lv, chara.Param.MaxLv);
			m_LevelData.SetAfterLevel(after.GetLv(), after.GetMaxLv());
			m_LevelData.SetBeforeLimitBreakIconValue(chara.Param.LimitBreak);
			m_LevelData.SetAfterLimitBreakIconValue(after.GetLimitBreak());

			// Shows the required amount next to the owned amount without comparing them.
			m_GoldText.text = "ゴールド " + recipe.m_Amount + " (所持 " + gameSystem.UserDataMng.UserData.Gold + ")";
			List<string> texts = new List<string>();
			// m_ItemIDs and m_ItemNums are read as parallel arrays by the same index.
			for (int i = 0; i < recipe.m_ItemIDs.Length; i++)
			{
				texts.Add(gameSystem.DbMng.ItemListDB.GetParam(recipe.m_ItemIDs[i]).m_Name + " ×" + recipe.m_ItemNums[i] + " (所持 " + gameSystem.UserDataMng.GetItemNum(recipe.m_ItemIDs[i]) + ")");
			}
			SetListTexts(m_ItemContent, texts);
		}

		public void OnClickDecideButton()
		{
			OnClickButton.Call();
		}
	}
}
