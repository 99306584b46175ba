/*
 * Plays ADV scenes end to end against the in-process server and checks what the game and the
 * server record afterwards. Start boots the host. When it is given a seed, it edits the server's
 * player JSON and signs in again so the client's data managers reload it. PlayADV sets the global
 * ADV parameters, loads ADVMain and taps the screen centre every fifth frame until the ADV player
 * reports its end. The tests then watch the reward window, the loaded scenes, the fade and the
 * BGM, and compare the server's player document with the client's data. Call bypasses the scenes
 * and invokes adv/add and player/quest_log/set directly to test the server rules.
 */
using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using Star.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Star.Tests
{
	public class ADVTests : GameTest
	{
		/// <summary>
		/// Goes through the singleton on every use instead of storing it, so the property keeps
		/// working across scene loads.
		/// </summary>
		private static RewardPlayer Reward { get { return SingletonMonoBehaviour<RewardPlayer>.Inst; } }
		/// <summary>
		/// Collects only active Text components, in the depth-first order Unity returns them, so
		/// the arrays compared in the tests list the window's lines in hierarchy order.
		/// </summary>
		private static string[] Texts(Component c) { return c.GetComponentsInChildren<UnityEngine.UI.Text>().Select(t => t.text).ToArray(); }

		// Boots with the server's player as seeded (signing in again so the game reads it).
		private void Start(Action<JObject> seed = null)
		{
			Assert.True(Host.Program.Boot());
			// Without a seed the boot's own player data is used and no second login is made.
			if (seed == null) return;
			seed(ServerPlayer());
			bool done = false;
			// The login's callback flag is the only exit of the wait below, so a failed login
			// leaves done false until RunUntil gives up.
			Game.LoginManager.Request_Login(ok => done = ok);
			RunUntil(() => done);
		}

		// Plays the ADV as a player does: tapping until the player ends.
		private static void PlayADV(int advID, SceneDefine.eSceneID next, bool isAdvOnlyQuest = false)
		{
			// The parameters are set before the load so they are already in place when ADVMain
			// starts.
			Game.GlobalParam.SetAdvParam(advID, next, isAdvOnlyQuest);
			SceneManager.LoadSceneAsync("ADVMain", LoadSceneMode.Single);
			RunUntil(() => Find<ADVMain>() != null);
			ADVMain main = Find<ADVMain>();
			int frame = 0;
			// The counter increments on every frame, so a tap is queued on frames 0, 5, 10 and so
			// on until the ADV player reports IsEnd.
			RunUntil(() => { if (frame++ % 5 == 0) Player.QueueTap(UnityEngine.Screen.width / 2f, UnityEngine.Screen.height / 2f); return main.Player.IsEnd; }, 3000);
		}

		// The server API as the signed-in player.
		private JObject Call(string api, JObject req)
		{
			// Logs in again on every call with the local save's UUID, so each request runs under a
			// fresh session for the same player the game signed in as.
			string session = (string)Server.Handle("player/login", null, new JObject { ["uuid"] = LocalSaveData.Inst.UUID })["sessionId"];
			return Server.Handle(api, session, req);
		}

		[Fact]
		public void AdvAdd_RecordsTheAdvAndOpensThePresentThenTown_AlreadySeenNeither()
		{
			Start();
			long gem = (long)ServerPlayer()["player"]["limitedGem"];
			Game.SoundMng.PlayBGM(eSoundBgmListDB.BGM_TOWN_1);
			PlayADV(1000001, SceneDefine.eSceneID.Town);
			RunUntil(() => Reward.IsOpen());
			Assert.Equal(1f, Game.FadeMng.FadeRatio);
			Assert.False(Game.SoundMng.IsPlayingBGM(eSoundBgmListDB.BGM_TOWN_1));
			Assert.Contains(1000001, ServerPlayer()["occurredAdvIds"].Values<int>());
			Assert.Equal(gem + 50, (long)ServerPlayer()["player"]["limitedGem"]);
			Assert.True(Game.UserDataMng.UserAdvData.IsOccurredAdv(1000001));
			Assert.Equal(new[] { "ランプ、きららからのプレゼント", "ジェム ×50" }, Texts(Reward));
			// Ten frames pass with the window still open and TownMain is not loaded, so moving to
			// the next scene waits for the window to close.
			Player.RunFrames(10);
			Assert.False(IsLoaded("TownMain"));
			Reward.OnClickClose();
			RunUntil(() => IsLoaded("TownMain"));

			// Only the server's list is emptied. The client's UserAdvData still marks the ADV as
			// occurred, so an empty list afterwards shows that no adv/add was sent.
			ServerPlayer()["occurredAdvIds"] = new JArray();	// a request now would record it again
			PlayADV(1000001, SceneDefine.eSceneID.Town);
			RunUntil(() => IsLoaded("TownMain"));
			Assert.Empty(ServerPlayer()["occurredAdvIds"]);
			Assert.False(Reward.IsOpen());
		}

		[Fact]
		public void AdvOnlyQuest_ClearsTheCurrentQuestAndShowsItsRewardThenQuest_AnErrorGoesOnWithout()
		{
			Start(p => p["currentQuestId"] = 1101002);
			long gold = (long)ServerPlayer()["player"]["gold"];
			PlayADV(1000001, SceneDefine.eSceneID.Quest, true);
			RunUntil(() => Reward.IsOpen());
			Assert.Equal(new[] { "初回クリア報酬", "ゴールド ×1200" }, Texts(Reward));
			// The server marks the current quest cleared, resets currentQuestId to -1 and pays the
			// 1200 gold, and the client's gold shows the same total.
			Assert.Contains(1101002, ServerPlayer()["clearedQuestIds"].Values<int>());
			Assert.Equal(-1, (int)ServerPlayer()["currentQuestId"]);
			Assert.Equal(gold + 1200, (long)ServerPlayer()["player"]["gold"]);
			Assert.Equal(gold + 1200, Game.UserDataMng.UserData.Gold);
			Assert.True(Game.GlobalParam.QuestFirstCleared);
			Assert.True(Game.GlobalParam.IsRequestAPIWhenEnterQuestScene);
			Assert.Equal(GameGlobalParameter.eQuestStartMode.List, Game.GlobalParam.QuestStartMode);
			Assert.False(Game.UserDataMng.UserAdvData.IsOccurredAdv(1000001));	// a quest's ADV is not an ADV add
			Reward.OnClickClose();
			RunUntil(() => IsLoaded("Quest"));

			PlayADV(1000001, SceneDefine.eSceneID.Quest, true);	// no current quest: the error, then on to Quest with no reward
			// currentQuestId is now -1, so the request fails and the common message window opens;
			// its first button is pressed to go on.
			RunUntil(() => Game.CmnMsgWindow.IsActive());
			Game.CmnMsgWindow.OnClickButton(0);
			RunUntil(() => IsLoaded("ADVMain") == false && IsLoaded("Quest"));
			Assert.False(Reward.IsOpen());
		}

		[Theory]
		[InlineData(1000001, eTutorialSeq.GachaDecided_NextIsADVGachaAfterPlay, "Download")]
		[InlineData(1000000, eTutorialSeq.PresentGot_NextIsADVGachaPrevPlay, "GachaMain")]
		[InlineData(1000003, eTutorialSeq.ADVPrologueIntro1Played_NextIsADVPrologueIntro2Play, "BattleMain")]
		[InlineData(1000004, eTutorialSeq.QuestLogSeted_NextIsADVPrologueEnd, "MoviePlay")]
		public void Tutorial_TheAdvAdvancesTheStepAndGoesToTheNextScene(int advID, eTutorialSeq step, string scene)
		{
			Start(p => p["tutorialStep"] = (int)step);
			PlayADV(advID, SceneDefine.eSceneID.Town);
			// Any reward window that opens on the way is closed so the flow can reach the scene
			// the tutorial step chooses instead of Town.
			RunUntil(() => { if (Reward.IsOpen()) Reward.OnClickClose(); return IsLoaded(scene); });
			// step + 1 is the next value of eTutorialSeq, and it must match on both the client and
			// the server.
			Assert.Equal(step + 1, Game.TutorialMng.GetTutorialSeq());
			Assert.Equal((int)step + 1, (int)ServerPlayer()["tutorialStep"]);
			if (scene == "BattleMain")
			{	// the tutorial quest's battle, saved on the server and in QuestMng, is the one fought
				Assert.Equal(1100001, (int)ServerPlayer()["currentQuestId"]);
				string save = BattleUtility.BSDToSaveResponse(new BattleSystemData { QuestID = 1100001 });
				Assert.Equal(save, (string)ServerPlayer()["questSaveResponse"]);
				Assert.Equal(save, Game.QuestMng.SaveResponse);
				RunUntil(() => Find<BattleMain>()?.System.Party.Count > 0);
				Assert.Equal(1100001, Find<BattleMain>().System.QuestParam.m_ID);
			}
			if (scene == "MoviePlay") Assert.Equal("mv_op", Game.GlobalParam.MovieFileName);
		}

		[Fact]
		public void AdvAddRule_RecordsGivesTheGemsOnceAndSetsTheStepWhenGiven()
		{
			Start();
			JObject p = ServerPlayer();
			long gem = (long)p["player"]["limitedGem"];
			// The first add returns result 0, pays 50 gems and stores stepCode 5 as the tutorial
			// step.
			Assert.Equal(0, (int)Call("adv/add", new JObject { ["advId"] = "1000001", ["stepCode"] = 5 })["resultCode"]);
			Assert.Equal(gem + 50, (long)p["player"]["limitedGem"]);
			Assert.Equal(5, (int)p["tutorialStep"]);
			Call("adv/add", new JObject { ["advId"] = "1000001", ["stepCode"] = 0 });	// seen again: no gems, step kept
			Call("adv/add", new JObject { ["advId"] = "1999999" });						// no present: recorded only
			Assert.Equal(gem + 50, (long)p["player"]["limitedGem"]);
			Assert.Equal(5, (int)p["tutorialStep"]);
			// p is never fetched again after the calls, so these checks rely on it being the
			// server's live document. 1000101 was already present, and 1000001 appears once
			// despite being added twice.
			Assert.Equal(new[] { 1000101, 1000001, 1999999 }, p["occurredAdvIds"].Values<int>());
			// An advId that is not a number gives result code 102.
			Assert.Equal(102, (int)Call("adv/add", new JObject { ["advId"] = "x" })["resultCode"]);
		}

		[Fact]
		public void QuestLogSetRule_ClearsTheCurrentQuestAndPaysItsReward()
		{
			Start();
			JObject p = ServerPlayer();
			long gold = (long)p["player"]["gold"];
			Assert.Equal(102, (int)Call("player/quest_log/set", new JObject())["resultCode"]);	// no current quest
			// This sets the tutorial quest as the current one, and the set below clears it and
			// returns its ID.
			Call("player/tutorial/quest", new JObject());
			JObject res = Call("player/quest_log/set", new JObject());
			Assert.Equal(1100001, (int)res["questId"]);
			// 1101001 was already in the list from the start, and 1100001 is appended after it.
			Assert.Equal(new[] { 1101001, 1100001 }, p["clearedQuestIds"].Values<int>());
			p["currentQuestId"] = 1101001;	// cleared before: once in the list, paid again
			res = Call("player/quest_log/set", new JObject());
			Assert.Equal(gold + 1000, (long)res["gold"]);
			Assert.Equal(new[] { 1101001, 1100001 }, p["clearedQuestIds"].Values<int>());
			// The previous set cleared the current quest, so a further set has none and fails with
			// 102.
			Assert.Equal(102, (int)Call("player/quest_log/set", new JObject())["resultCode"]);
		}
	}
}
