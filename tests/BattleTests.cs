/*
 * Runs BattleMain from a saved battle and checks stats, turns, damage, results and the scene that
 * follows. Start boots, lets a seed edit UserDataManager, writes the same save string to the
 * server's player and to QuestMng so both agree, then loads BattleMain and waits until the party
 * exists. FightToTheEnd presses attack whenever a user-controlled character owns the turn, calls
 * an optional per-frame hook, and waits for the battle to finish and then for Quest or ADVMain to
 * load. The hook is used to pin the party at full HP to win or at 1 HP to lose.
 */
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Star.Tests
{
	public class BattleTests : GameTest
	{
		// Boots, seeds a saved battle of the quest (server and client) and loads BattleMain until it has started.
		private BattleSystem Start(int questID, System.Action<UserDataManager> seed = null)
		{
			Assert.True(Host.Program.Boot());
			// The seed runs before the scene loads, so the battle builds its party from the edited
			// user data.
			seed?.Invoke(Game.UserDataMng);
			string save = BattleUtility.BSDToSaveResponse(new BattleSystemData { QuestID = questID });
			ServerPlayer()["questSaveResponse"] = save;
			Game.QuestMng.SaveResponse = save;
			SceneManager.LoadSceneAsync("BattleMain", LoadSceneMode.Single);
			RunUntil(() => Find<BattleMain>() != null && Find<BattleMain>().System.Party.Count > 0);
			return Find<BattleMain>().System;
		}

		private static UI.Battle.BattleUI UI { get { return Find<UI.Battle.BattleUI>(); } }
		private static CharacterBattleParam P(CharacterHandler h) { return h.CharaBattle.Param; }

		private static int Damage(CharacterHandler a, CharacterHandler t)
		{
			// Computes the expected hit: the attacker's Atk less half the target's Def, times the
			// target's coefficient for the attacker's element, truncated to an int and never below
			// 1.
			return Mathf.Max(1, (int)((P(a).FixedAtk() - P(t).FixedDef() / 2f) * P(t).FixedElementCoef(a.CharaParam.ElementType)));
		}

		// Presses attack on each of the party's turns until the battle ends, then runs to the next scene.
		private static void FightToTheEnd(BattleSystem sys, System.Action<BattleSystem> eachFrame = null)
		{
			RunUntil(() =>
			{
				// TurnOwner can be null between turns, so attack is only pressed when a
				// user-controlled character owns the turn.
				if (sys.TurnOwner != null && sys.TurnOwner.IsUserControl) UI.OnClickAttack();
				eachFrame?.Invoke(sys);
				return sys.IsBattleFinished();
			}, 5000);
			RunUntil(() => IsLoaded("Quest") || IsLoaded("ADVMain"));
		}

		[Fact]
		public void Start_ThePartyWaveOneAndTheMarker_ThenAFightByTheRule()
		{
			BattleSystem sys = Start(1101001);
			Player.RunFrames(30);
			Assert.Equal(new[] { "ランプ", "きらら" }, sys.Party.Select(h => h.CharaBattle.Name));
			Assert.Equal(0, sys.WaveIdx);
			Assert.Equal(new[] { "ヨロイクロモン", "クロモン" }, sys.Enemies.Select(h => h.CharaBattle.Name));
			// Party[0] holds the first turn as the fastest character.
			Assert.Same(sys.Party[0], sys.TurnOwner);	// the fastest
			Assert.Equal(new[] { 312, 62 + 12 }, new[] { P(sys.Party[0]).FixedMaxHp(), P(sys.Party[0]).FixedAtk() });	// 300, 60 +4% (friendship 3), the class default's Atk
			Assert.True(UI.IsTargetMarkerVisible());
			Assert.Equal(Star.UI.Battle.TargetMarker.eMode.Resist, UI.TargetMode);	// the first enemy resists fire

			CharacterHandler weak = sys.Enemies[1];
			int expected = P(weak).GetHp() - Damage(sys.Party[0], weak);
			// Targeting the second enemy switches the marker to Weak, and the attack is then
			// expected to leave it at 22 HP.
			UI.OnClickTarget(1);
			Player.RunFrame();
			Assert.Equal(Star.UI.Battle.TargetMarker.eMode.Weak, UI.TargetMode);
			UI.OnClickAttack();
			Player.RunFrames(30);
			Assert.Equal(expected, P(weak).GetHp());
			Assert.Equal(22, expected);
			// After the first member's attack, the turn passes to the second member.
			Assert.Same(sys.Party[1], sys.TurnOwner);

			// the second member, then the enemies hit the front member; attack on their turn is ignored
			UI.OnClickAttack();
			Player.RunFrames(6);
			Assert.NotNull(GameObject.Find("ef_btl_projectile"));	// the first shot's effect again, shown while it flies
			RunUntil(() => !sys.TurnOwner.IsUserControl);
			// The enemies' total HP is noted before attack is pressed on their turn; an unchanged
			// total afterwards shows the press was ignored.
			int enemyHp = P(sys.Enemies[0]).GetHp() + P(weak).GetHp();
			UI.OnClickAttack();
			RunUntil(() => sys.TurnOwner.IsUserControl);
			Player.RunFrames(30);
			Assert.Equal(enemyHp, P(sys.Enemies[0]).GetHp() + P(weak).GetHp());
			// Only the front member has taken damage, and the second member is still at full HP.
			Assert.True(P(sys.Party[0]).GetHp() < P(sys.Party[0]).FixedMaxHp());
			Assert.Equal(P(sys.Party[1]).FixedMaxHp(), P(sys.Party[1]).GetHp());
		}

		[Fact]
		public void Stats_AnEquippedWeaponAddsItsOwnAndFriendshipOneNoCorrection()
		{
			// Member 0 is given the weapon with managed ID 3, and slot 1 is set to the character
			// with managed ID 4.
			BattleSystem sys = Start(1101001, udm => { udm.UserBattlePartyDatas[0].WeaponMngIDs[0] = 3; udm.UserBattlePartyDatas[0].SetMemberAt(1, 4); });
			Assert.Equal(new[] { 62 + 20, 31 + 6 }, new[] { P(sys.Party[0]).FixedAtk(), P(sys.Party[0]).FixedDef() });	// アイアンソード
			Assert.Equal(new[] { 260, 58 + 5, 28 + 12 }, new[] { P(sys.Party[1]).FixedMaxHp(), P(sys.Party[1]).FixedAtk(), P(sys.Party[1]).FixedDef() });	// ソラ: アイアンシールド
			Assert.Equal(new[] { 120, 45 }, new[] { P(sys.Enemies[0]).FixedMaxHp(), P(sys.Enemies[0]).FixedAtk() });	// enemies: their master stats
		}

		[Fact]
		public void NoSavedBattle_TheErrorWindowThenTheTown()
		{
			Assert.True(Host.Program.Boot());
			Game.QuestMng.SaveResponse = null;
			SceneManager.LoadSceneAsync("BattleMain", LoadSceneMode.Single);
			RunUntil(() => Game.CmnMsgWindow.IsActive());
			// With no save on the client, the window shows the restart-failed message, and its
			// first button leads to the town.
			Assert.Contains(Game.DbMng.GetTextMessage(eText_MessageDB.QuestRestartFailedMessage), Game.CmnMsgWindow.GetComponentsInChildren<UnityEngine.UI.Text>().Select(t => t.text));
			Game.CmnMsgWindow.OnClickButton(0);
			RunUntil(() => IsLoaded("TownMain"));
		}

		[Fact]
		public void Win_ResultThenFinal_TheServerClearsTheQuestAndTheGameGoesToQuest()
		{
			BattleSystem sys = Start(1101001);
			// Every member is healed each frame so the battle always ends as a win.
			FightToTheEnd(sys, s => { foreach (var h in s.Party) P(h).SetHp(P(h).FixedMaxHp()); });
			Assert.Equal(BattleResult.eStatus.Clear, sys.QuestResult.m_Status);
			Assert.True(IsLoaded("Quest"));
			JObject p = ServerPlayer();
			Assert.Contains(1101001, p["clearedQuestIds"].Values<int>());
			Assert.Equal(JTokenType.Null, p["questSaveResponse"].Type);
			Assert.Contains(sys.QuestResult.m_DropItems, d => d.GetDropDataAt(0).ID == 2001);	// the boxes' items, sent
			// The server's total for item 2001 reaches 6 once the boxes' items are sent.
			Assert.Equal(6, (int)p["itemSummary"].First(i => (int)i["id"] == 2001)["amount"]);
			Assert.False(Game.GlobalParam.QuestFirstCleared);	// the seed had it cleared
		}

		[Fact]
		public void Error_TheServerLostTheSave_TheErrorWindowShowsAndTheSceneStaysThenOkGoesToTheTown()
		{
			BattleSystem sys = Start(1101002);
			ServerPlayer()["questSaveResponse"] = null;
			// Fights without FightToTheEnd because no next scene loads here; after the error the
			// game stays in BattleMain until OK is pressed.
			RunUntil(() => { if (sys.TurnOwner != null && sys.TurnOwner.IsUserControl) UI.OnClickAttack(); return sys.IsBattleFinished(); }, 5000);
			RunUntil(() => Game.CmnMsgWindow.IsActive());
			Player.RunFrames(30);
			Assert.True(IsLoaded("BattleMain"));
			Assert.False(IsLoaded("Quest"));
			Game.CmnMsgWindow.OnClickButton(0);
			RunUntil(() => IsLoaded("TownMain"));
		}

		[Fact]
		public void Win_Quest2GoesToItsADV()
		{
			BattleSystem sys = Start(1101002);
			FightToTheEnd(sys);
			Assert.True(IsLoaded("ADVMain"));
			// Clearing quest 1101002 for the first time leads to ADV 1000201.
			Assert.Equal(1000201, Game.GlobalParam.AdvID);
			Assert.True(Game.GlobalParam.QuestFirstCleared);
		}

		[Fact]
		public void Win_TheTutorialQuestAtItsStepMakesTheNextStepAndGoesToItsADV1000004()
		{
			// The tutorial step is set on both the client and the server so that they agree before
			// the fight.
			BattleSystem sys = Start(1100001, udm => Game.TutorialMng.SetTutorialSeq(eTutorialSeq.ADVPrologueIntro2Played_NextIsQuestLogSet));
			ServerPlayer()["tutorialStep"] = (int)eTutorialSeq.ADVPrologueIntro2Played_NextIsQuestLogSet;
			FightToTheEnd(sys);
			Assert.Contains(1100001, ServerPlayer()["clearedQuestIds"].Values<int>());
			Assert.Equal(eTutorialSeq.QuestLogSeted_NextIsADVPrologueEnd, Game.TutorialMng.GetTutorialSeq());
			Assert.Equal((int)eTutorialSeq.QuestLogSeted_NextIsADVPrologueEnd, (int)ServerPlayer()["tutorialStep"]);
			Assert.Equal(1000004, Game.GlobalParam.AdvID);
		}

		[Fact]
		public void Win_Quest2WithADVSkipOnBattleAndTheADVSeenGoesToQuest()
		{
			BattleSystem sys = Start(1101002);
			// With ADV skip on and the ADV already seen, the win goes straight to Quest.
			LocalSaveData.Inst.ADVSkipOnBattle = true;
			Game.UserDataMng.UserAdvData.AddOccurredAdvID(1000201);
			FightToTheEnd(sys);
			Assert.True(IsLoaded("Quest"));
		}

		[Fact]
		public void Lose_AWipeGoesToQuest()
		{
			BattleSystem sys = Start(1101001);
			// Dropping every member to 1 HP each frame makes the party lose.
			FightToTheEnd(sys, s => { foreach (var h in s.Party) if (P(h).GetHp() > 1) P(h).SetHp(1); });
			Assert.Equal(BattleResult.eStatus.Lose, sys.QuestResult.m_Status);
			Assert.True(IsLoaded("Quest"));
		}

		[Fact]
		public void Lose_InQuest2IsALoserClearAndGoesToTheBranchADV()
		{
			BattleSystem sys = Start(1101002);
			FightToTheEnd(sys, s => { foreach (var h in s.Party) if (P(h).GetHp() > 1) P(h).SetHp(1); });
			// In quest 1101002 a loss still counts as a clear, marked as a loser clear, and leads
			// to the branch ADV 1000202.
			Assert.Equal(BattleResult.eStatus.Clear, sys.QuestResult.m_Status);
			Assert.True(sys.QuestResult.m_IsLoserClear);
			Assert.True(IsLoaded("ADVMain"));
			Assert.Equal(1000202, Game.GlobalParam.AdvID);
		}
	}
}
