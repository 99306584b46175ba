using System.IO;
using System.Linq;
using Galvitia;
using Newtonsoft.Json.Linq;
using Star.UI;
using Star.UI.Edit;
using Star.UI.Global;
using Star.UI.WeaponList;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Star.Tests
{
	public class EditTests : GameTest
	{
		private EditMain StartEdit()
		{
			Assert.True(Host.Program.Boot());
			SceneManager.LoadSceneAsync("EditMain", LoadSceneMode.Single);
			Player.RunFrame();
			Screen<EditTopUI>();
			return Find<EditMain>();
		}

		// The player's state as the server keeps it.
		private JObject ServerState()
		{
			// Logs in again with the device UUID so the state read comes from the server, not from
			// the client's cached data.
			string session = (string)Server.Handle("player/login", null, new JObject { ["uuid"] = LocalSaveData.Inst.UUID })["sessionId"];
			return Server.Handle("player/getall", session, new JObject());
		}

		private long[] ServerParty(int index, string key = "managedCharacterIds") { return ServerState()["managedBattleParties"][index][key].ToObject<long[]>(); }

		private static string[] Texts(Component c) { return c.GetComponentsInChildren<UnityEngine.UI.Text>().Select(t => t.text).ToArray(); }

		private static PartyEditMainGroup Group { get { return Find<PartyEditMainGroup>(); } }

		private static PartyEditUI StartPartyEdit()
		{
			Find<EditTopUI>().OnClickButton(EditTopUI.eButton.PartyEdit);
			return Screen<PartyEditUI>();
		}

		/// <summary>
		/// Each Screen call waits for that screen, so this ends back on PartyEditUI with the choice
		/// applied.
		/// </summary>
		private static void EditPartySlot(int slot, int chara)
		{
			Screen<PartyEditUI>();
			Group.OnClickCharaButton(slot);
			Screen<CharaListUI>().OnClickChara(chara);
			Screen<PartyEditUI>();
		}

		[Fact]
		public void Top_BackEndsTheSceneToTownClosingTheBackground()
		{
			StartEdit();
			Assert.NotNull(Game.BackGroundManager.transform.Find("BackGround_Low"));
			// The last non-empty text in the global UI is the scene's title.
			Assert.Equal("編成", Texts(Game.GlobalUI).Last(t => t != ""));
			Game.GlobalUI.OnClickBackButton();
			RunUntil(() => IsLoaded("TownMain"));
			// The background is closed along with the scene.
			Assert.Null(Game.BackGroundManager.transform.Find("BackGround_Low"));
		}

		[Fact]
		public void PartyEdit_Weapon_EquipsTheChosenOneSendsItOnBackOrSaysTheClassHasNone()
		{
			StartEdit();
			StartPartyEdit();
			Group.OnClickWeaponButton(0);
			WeaponListPlayer.Inst.OnClickWeapon(1);
			Player.RunFrames(2);
			Assert.Contains("ランプ Lv.20/40 アイアンソード", Texts(Group));
			Group.OnClickWeaponButton(1);	// きらら: no weapon of her class
			Assert.False(WeaponListPlayer.Inst.IsOpen());
			Assert.Equal("武器がありません", Texts(Game.CmnMsgWindow)[0]);
			Game.CmnMsgWindow.OnClickButton(0);
			Game.GlobalUI.OnClickBackButton();
			Screen<EditTopUI>();
			// Only slot 0's weapon, ID 3, is sent. -1 marks an empty weapon slot.
			Assert.Equal(new long[] { 3, -1, -1, -1, -1 }, ServerParty(0, "managedWeaponIds"));
		}

		[Fact]
		public void PartyEdit_Rename_ShowsInThePartyDetailAndIsSentOnBack()
		{
			StartEdit();
			PartyEditUI ui = StartPartyEdit();
			ui.OnNameChangeButton();
			Find<PartyEditPartyNameChangeGroup>().SetInputFieldText("Alpha");
			ui.OnClickDecideNameChangeButton();
			ui.OnClickOpenPartyDetailButton();
			// Cost 18 is the two starting members, 8 + 10.
			Assert.StartsWith("Alpha コスト 18\nランプ", Texts(Find<PartyDetailPanel>())[0]);
			ui.OnClickClosePartyDetailButton();
			Assert.Null(Find<PartyDetailPanel>());
			Game.GlobalUI.OnClickBackButton();
			Screen<EditTopUI>();
			Assert.Equal("Alpha", (string)ServerState()["managedBattleParties"][0]["name"]);
		}

		[Fact]
		public void PartyEdit_ResetEmptiesMembersAndWeaponsThenAChosenCharaFillsItsSlot()
		{
			StartEdit();
			// A weapon is set locally first, so the reset's clearing of weapons can be seen.
			Game.UserDataMng.UserBattlePartyDatas[0].WeaponMngIDs[0] = 3;
			PartyEditUI ui = StartPartyEdit();
			ui.OnClickResetButton();
			Game.CmnMsgWindow.OnClickButton(0);
			Player.RunFrame();
			// One "-" per empty member slot, five in all.
			Assert.Equal(5, Texts(Group).Count(t => t == "-"));
			Assert.Contains("コスト 0/30", Texts(Group));
			int clicks = 0;
			ui.OnClickButton += () => clicks++;
			EditPartySlot(2, 4);
			Assert.Equal(1, clicks);	// the reset's Setup does not add the slot's handlers again
			Assert.Contains("コルク Lv.10/40", Texts(Group));
			Assert.Contains("コスト 9/30", Texts(Group));
			Game.GlobalUI.OnClickBackButton();
			Screen<EditTopUI>();
			Assert.False(Game.GlobalParam.IsDirtyPartyEdit);
			// List entry 4 has managed ID 5. Here it sits in slot 2 and the other slots are empty.
			Assert.Equal(new long[] { -1, -1, 5, -1, -1 }, ServerParty(0));
			Assert.All(ServerParty(0, "managedWeaponIds"), id => Assert.Equal(-1, id));
		}

		[Fact]
		public void PartyEdit_HoldingAMemberShowsItsDetailAndBackClosesItThenLeaves()
		{
			StartEdit();
			StartPartyEdit();
			Group.OnHoldCharaButton(0);
			Assert.Equal("ランプ Lv.20/40", Texts(SingletonMonoBehaviour<CharaDetailPlayer>.Inst)[0]);
			// The first back closes only the detail. The second leaves the party edit.
			Game.GlobalUI.OnClickBackButton();
			Player.RunFrames(2);
			Assert.False(SingletonMonoBehaviour<CharaDetailPlayer>.Inst.IsOpen());
			Assert.NotNull(Find<PartyEditUI>());
			Game.GlobalUI.OnClickBackButton();
			Screen<EditTopUI>();
		}

		[Fact]
		public void PartyEdit_OverTheCost_AsksThenRevertsAndSendsOrSendsNothing()
		{
			EditMain edit = StartEdit();
			StartPartyEdit();
			EditPartySlot(2, 3);	// 8 + 10 + 15 > 30
			Game.GlobalUI.OnClickShortCutButton(GlobalUI.eShortCutButton.Gacha);
			// The message names each party over its cost.
			Assert.Equal(new[] { "コストオーバー", "コストを超えているパーティがあります。\n元に戻して保存しますか？", "パーティ1" }, Texts(Game.CmnMsgWindow));
			Game.CmnMsgWindow.OnClickButton(1);	// no: nothing is sent, the screen stays, the shortcut is dropped
			Player.RunFrames(5);
			Assert.True(Game.GlobalParam.IsDirtyPartyEdit);
			EditPartySlot(2, 3);

			Game.GlobalUI.OnClickBackButton();
			Assert.Equal("コストオーバー", Texts(Game.CmnMsgWindow)[0]);
			Game.CmnMsgWindow.OnClickButton(0);	// yes: reverted, then sent
			Screen<EditTopUI>();
			Assert.False(Game.GlobalParam.IsDirtyPartyEdit);
			Assert.Equal(-1, Game.UserDataMng.UserBattlePartyDatas[0].GetMemberAt(2));
			// Reverting puts back the two saved members, IDs 1 and 2, and clears slot 2.
			Assert.Equal(new long[] { 1, 2, -1, -1, -1 }, ServerParty(0));

			// SavePartyData keeps every party. RevertPartyData restores all of them, then drops
			// the saved copy.
			edit.SavePartyData();
			Game.UserDataMng.UserBattlePartyDatas[0].SetMemberAt(0, 5);
			Game.UserDataMng.UserBattlePartyDatas[1].SetMemberAt(0, 5);
			edit.RevertPartyData();
			Assert.Equal(1, Game.UserDataMng.UserBattlePartyDatas[0].GetMemberAt(0));
			Assert.Equal(4, Game.UserDataMng.UserBattlePartyDatas[1].GetMemberAt(0));
			Assert.Null(Game.GlobalParam.SavedPartyData);
		}

		[Fact]
		public void LimitBreak_SpendsRaisesTheMaxLevelsPlaysTheEffectAndShowsTheResult()
		{
			EditMain edit = StartEdit();
			Find<EditTopUI>().OnClickButton(EditTopUI.eButton.LimitBreak);
			CharaListUI list = Screen<CharaListUI>();
			Assert.Equal("限界突破", Texts(Game.CmnMsgWindow)[0]);	// the tip, the first time
			Game.CmnMsgWindow.OnClickButton(0);
			list.OnClickChara(0);
			LimitBreakUI ui = Screen<LimitBreakUI>();
			Assert.Equal(new[] { "限界突破 0", " 20 /  40", "限界突破 1", " 20/ 50" }, Texts(ui).Take(4));
			ui.OnClickLimitBreakButton(0);

			MixEffectScene effect = edit.MixEffectScenes[1];
			// Waits until the effect has started, after the fade out and its preparation.
			RunUntil(() => !effect.IsCompletePlay());	// faded out, prepared, playing
			Assert.True(effect.transform.Find("Mix_LimitBreak(Clone)").gameObject.activeSelf);
			Player.QueueTap(100, 100);	// skips the 3 s effect
			RunUntil(() => Find<LimitBreakResultUI>() != null, 20);
			LimitBreakResultUI result = Screen<LimitBreakResultUI>();
			Assert.Equal(new[] { " 20 /  40", " 20/ 50" }, Texts(result).Where(t => t.Contains('/')));
			Assert.Equal(new[] { "ユニークスキル 最大Lv.  5 →  6", "クラススキル1 最大Lv.  5 →  6" }, Texts(result).Where(t => t.Contains('→')));
			// 50000 − 40000: the limit break spent 10000 gold.
			Assert.Equal(40000, Game.UserDataMng.UserData.Gold);
			Assert.Equal(2, Game.UserDataMng.GetItemNum(2001));
			JToken lamp = ServerState()["managedCharacters"][0];	// the unlearned class skill (-1) stays
			Assert.Equal(new[] { 50, 6, 6, 0 }, new[] { lamp["levelLimit"], lamp["uniqueSkill"]["maxLevel"], lamp["classSkills"][0]["maxLevel"], lamp["classSkills"][1]["maxLevel"] }.Select(t => (int)t));

			result.OnClickCloseButton();
			Assert.Contains("ランプ Lv.20/50 限界突破1", Texts(Screen<CharaListUI>()));
			Assert.True(Game.GlobalUI.gameObject.activeSelf);
			Assert.False(Game.CmnMsgWindow.IsActive());	// no tip the second time
		}

		[Fact]
		public void LimitBreak_AtTheLimitStaysWithTheMessageAndAMissingEffectGoesBackToTitle()
		{
			StartEdit();
			Find<EditTopUI>().OnClickButton(EditTopUI.eButton.LimitBreak);
			CharaListUI list = Screen<CharaListUI>();
			Game.CmnMsgWindow.OnClickButton(0);	// the tip
			// List entry 2 is already at its limit. The server refuses, and the screen stays open
			// after the message.
			list.OnClickChara(2);
			Screen<LimitBreakUI>().OnClickLimitBreakButton(0);
			RunUntil(() => Game.CmnMsgWindow.IsActive());
			Assert.Contains(WWWTypes.ResultCode.LIMIT_BREAK_LIMIT.ToMessageString(), Texts(Game.CmnMsgWindow));
			Game.CmnMsgWindow.OnClickButton(0);
			Player.RunFrames(5);
			Assert.NotNull(Find<LimitBreakUI>());

			Game.GlobalUI.OnClickBackButton();
			// Hiding the effect's folder makes its load fail. That shows the generic error, and
			// closing it goes back to Title.
			string folder = Path.Combine(System.AppContext.BaseDirectory, "Resources", "mix", "mix_limitbreak.muast");
			Directory.Move(folder, folder + ".hidden");
			try {
				Screen<CharaListUI>().OnClickChara(0);
				Screen<LimitBreakUI>().OnClickLimitBreakButton(0);
				RunUntil(() => Game.CmnMsgWindow.IsActive());
				Assert.Contains("通信エラーが発生しました。", Texts(Game.CmnMsgWindow));
			} finally {
				Directory.Move(folder + ".hidden", folder);
				// The folder is restored and the cached load error cleared even if an assertion
				// fails, so later tests can load the effect.
				GalvitiaResourceManager.ClearError("mix/mix_limitbreak.muast");
			}
			Game.CmnMsgWindow.OnClickButton(0);
			RunUntil(() => IsLoaded("Title"));
		}

		// Through the effect (a tap skips it) to the result screen of type T.
		private static T SkipEffectToResult<T>(MixEffectScene effect, string model) where T : Star.UI.MenuUIBase
		{
			RunUntil(() => !effect.IsCompletePlay());
			Assert.True(effect.transform.Find(model + "(Clone)").gameObject.activeSelf);
			Player.QueueTap(100, 100);
			return Screen<T>();
		}

		private JToken ServerChara() { return ServerState()["managedCharacters"][0]; }

		[Fact]
		public void Upgrade_SpendsGoldAndSeedsRaisesTheLevelByTheTableAndShowsTheResult()
		{
			EditMain edit = StartEdit();
			Find<EditTopUI>().OnClickButton(EditTopUI.eButton.Upgrade);
			Screen<CharaListUI>().OnClickChara(0);
			UpgradeUI ui = Screen<UpgradeUI>();
			for (int i = 0; i < 4; i++) ui.OnClickItem(0);	// one more than held: not added
			Player.RunFrame();	// the old rows go at the frame's end
			// 3 seeds × 300 = 900 exp, 3800 → 4700, Lv 20 → 22. The 6000 gold leaves 50000 − 6000
			// = 44000.
			Assert.Equal(new[] { " 20 /  40", " 22/ 40", "ゴールド 6000 (所持 50000)", "ちいさな種 経験値300 ×3 (所持 3)", "しずくの種 経験値1000 ×0 (所持 5)" }, Texts(ui).Where(t => t != ""));
			ui.OnClickDecideButton();
			UpgradeResultUI result = SkipEffectToResult<UpgradeResultUI>(edit.MixEffectScenes[0], "Mix_Upgrade");
			Assert.Equal(new[] { "Lv 20 → 22", "経験値 3800 → 4700" }, Texts(result));
			JObject state = ServerState();
			// Item amount 0: all three seeds held were spent.
			Assert.Equal(new object[] { 44000L, 0, 22, 4700L }, new object[] { (long)state["player"]["gold"], (int)state["itemSummary"][0]["amount"], (int)state["managedCharacters"][0]["level"], (long)state["managedCharacters"][0]["exp"] });
			result.OnClickCloseButton();
			Assert.Contains("ランプ Lv.22/40 経験値4700", Texts(Screen<CharaListUI>()));
		}

		[Fact]
		public void Upgrade_GoldShortSpendsNothingTheLevelStopsAtTheCapAndAtTheCapIsRefused()
		{
			StartEdit();
			Find<EditTopUI>().OnClickButton(EditTopUI.eButton.Upgrade);
			Screen<CharaListUI>().OnClickChara(0);
			UpgradeUI ui = Screen<UpgradeUI>();
			ui.OnClickDecideButton();	// nothing chosen: nothing sent
			Assert.True(NetworkQueueManager.IsIdle());
			// Changes the server's stored gold directly, below the cost of one seed.
			ServerPlayer()["player"]["gold"] = 100;
			ui.OnClickItem(0);
			ui.OnClickDecideButton();
			RunUntil(() => Game.CmnMsgWindow.IsActive());
			Assert.Contains(WWWTypes.ResultCode.GOLD_IS_SHORT.ToMessageString(), Texts(Game.CmnMsgWindow));
			Game.CmnMsgWindow.OnClickButton(0);
			// Nothing is spent on either side: gold 100, seeds 3, level 20.
			Assert.Equal(new[] { 100, 3, 20 }, new[] { (int)ServerState()["player"]["gold"], (int)ServerState()["itemSummary"][0]["amount"], (int)ServerChara()["level"] });

			ServerPlayer()["player"]["gold"] = 50000;
			JToken lamp = ServerPlayer()["managedCharacters"][0];
			lamp["level"] = 38;
			lamp["exp"] = 14060;	// Lv 38's start
			Game.UserDataMng.GetUserCharaData(1).Param.Lv = 38;
			Game.UserDataMng.GetUserCharaData(1).Param.Exp = 14060;
			for (int i = 0; i < 5; i++) ui.OnClickItem(1);	// +5300: past Lv 40 (15600)
			ui.OnClickDecideButton();
			UpgradeResultUI result = SkipEffectToResult<UpgradeResultUI>(Find<EditMain>().MixEffectScenes[0], "Mix_Upgrade");
			// Exp past the cap is dropped. The result stops at Lv 40's start, 15600.
			Assert.Equal(new[] { "Lv 38 → 40", "経験値 14060 → 15600" }, Texts(result));
			result.OnClickCloseButton();

			Screen<CharaListUI>().OnClickChara(0);
			Screen<UpgradeUI>().OnClickItem(0);
			Find<UpgradeUI>().OnClickDecideButton();
			RunUntil(() => Game.CmnMsgWindow.IsActive());
			Assert.Contains(WWWTypes.ResultCode.CHARACTER_UPGRADE_LIMIT.ToMessageString(), Texts(Game.CmnMsgWindow));
			Assert.Equal(2, (int)ServerState()["itemSummary"][0]["amount"]);
		}

		[Fact]
		public void Evolution_ShowsTheDestinationAndRecipeSpendsItAndTheCharaBecomesTheDestination()
		{
			EditMain edit = StartEdit();
			Find<EditTopUI>().OnClickButton(EditTopUI.eButton.Evolution);
			CharaListUI list = Screen<CharaListUI>();
			Assert.Equal("進化", Texts(Game.CmnMsgWindow)[0]);	// the tip, the first time
			Game.CmnMsgWindow.OnClickButton(0);
			list.OnClickChara(1);	// きらら: no recipe
			RunUntil(() => Game.CmnMsgWindow.IsActive());
			Assert.Equal(new[] { "進化", "このキャラクターは進化できません。" }, Texts(Game.CmnMsgWindow).Take(2));
			Game.CmnMsgWindow.OnClickButton(0);
			Assert.Null(Find<EvolutionUI>());

			Screen<CharaListUI>().OnClickChara(0);
			EvolutionUI ui = Screen<EvolutionUI>();
			Assert.Equal(new[] { "ランプ → ランプ(進化)", " 20 /  40", " 20/ 60", "ゴールド 20000 (所持 50000)", "ちいさな種 ×1 (所持 3)", "しずくの種 ×2 (所持 5)" }, Texts(ui).Where(t => !t.StartsWith("限界突破") && t != ""));
			ui.OnClickDecideButton();
			EvolutionResultUI result = SkipEffectToResult<EvolutionResultUI>(edit.MixEffectScenes[2], "Mix_Evolution");
			Assert.Equal(new[] { "ランプ → ランプ(進化)" }, Texts(result));
			JObject state = ServerState();
			// After the evolution: 1011 is the destination's ID, limit 60, gold 50000 − 20000 =
			// 30000, seeds 3 − 1 = 2, しずくの種 5 − 2 = 3.
			Assert.Equal(new[] { 1011, 60, 30000, 2, 3 }, new[] { (int)state["managedCharacters"][0]["characterId"], (int)state["managedCharacters"][0]["levelLimit"], (int)state["player"]["gold"], (int)state["itemSummary"][0]["amount"], (int)state["itemSummary"][1]["amount"] });
			result.OnClickCloseButton();
			Assert.Contains("ランプ(進化) Lv.20/60 ★3", Texts(Screen<CharaListUI>()));
			Assert.False(Game.CmnMsgWindow.IsActive());	// no tip the second time
		}

		[Fact]
		public void CharaListView_OpensTheCharasDetailBackClosesItThenGoesToTheTop()
		{
			StartEdit();
			Find<EditTopUI>().OnClickButton(EditTopUI.eButton.CharaListView);
			Screen<CharaListUI>().OnClickChara(1);
			CharaDetailPlayer detail = SingletonMonoBehaviour<CharaDetailPlayer>.Inst;
			Assert.True(detail.IsOpen());
			Assert.Contains("絆 2/5 (250)", Texts(detail));
			Game.GlobalUI.OnClickBackButton();
			Assert.False(detail.IsOpen());
			Assert.NotNull(Find<CharaListUI>());
			Game.GlobalUI.OnClickBackButton();
			Screen<EditTopUI>();
		}

		[Fact]
		public void MasterEquip_SendsTheChosenOrbOnBackAndNothingWhenUnchanged()
		{
			StartEdit();
			Find<EditTopUI>().OnClickButton(EditTopUI.eButton.MasterEquip);
			Screen<MasterEquipUI>().OnClickOrb(1);
			Assert.Contains("マスターオーブ2 Lv.1 (装備)", Texts(Find<MasterEquipUI>()));
			Game.GlobalUI.OnClickBackButton();
			Screen<EditTopUI>();
			Assert.Equal(new[] { false, true, false }, Game.UserDataMng.UserMasterOrbDatas.Select(o => o.IsEquip));
			// Equipment 1 marks the equipped orb. The choice reaches the server only on back.
			Assert.Equal(new[] { 0, 1, 0 }, ((JArray)ServerState()["managedMasterOrbs"]).Select(o => (int)o["equipment"]));

			Find<EditTopUI>().OnClickButton(EditTopUI.eButton.MasterEquip);
			Screen<MasterEquipUI>();
			Game.GlobalUI.OnClickBackButton();
			// An unchanged choice queues no request.
			Assert.True(NetworkQueueManager.IsIdle());
			Screen<EditTopUI>();
		}

		[Theory]
		[InlineData(EditTopUI.eButton.None)]
		[InlineData(EditTopUI.eButton.PartyEdit)]
		[InlineData(EditTopUI.eButton.LimitBreak)]
		[InlineData(EditTopUI.eButton.MasterEquip)]
		public void ShortCut_FromEachStateEndsTheSceneSendingUnsentPartyEditsFirst(EditTopUI.eButton state)
		{
			StartEdit();
			// None stays on the top screen before the shortcut.
			if (state != EditTopUI.eButton.None) Find<EditTopUI>().OnClickButton(state);
			if (state == EditTopUI.eButton.PartyEdit) {
				Screen<PartyEditUI>();
				// Moves to page 2 first, so the slot edited is on that page.
				Find<PartyScroll>().OnClickPageSignal(1);
				EditPartySlot(1, 4);
				Assert.Contains("2/2", Texts(Group));	// back on the slot's page
			}
			if (state == EditTopUI.eButton.LimitBreak) {
				CharaListUI list = Screen<CharaListUI>();
				Game.CmnMsgWindow.OnClickButton(0);
				list.OnClickChara(0);
				Screen<LimitBreakUI>();
			}
			if (state == EditTopUI.eButton.MasterEquip) Screen<MasterEquipUI>();
			Player.RunFrames(3);
			Game.GlobalUI.OnClickShortCutButton(GlobalUI.eShortCutButton.Gacha);
			RunUntil(() => IsLoaded("GachaMain"));
			// The unsent edit was sent before the scene changed: list entry 4, ID 5, now sits in
			// slot 1 after the party's own 4.
			if (state == EditTopUI.eButton.PartyEdit) Assert.Equal(new long[] { 4, 5, -1, -1, -1 }, ServerParty(1));
		}
	}
}
