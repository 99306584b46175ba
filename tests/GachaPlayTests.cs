using System;
using System.Reflection;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Star.Tests
{
	public class GachaPlayTests : GameTest
	{
		// Boots with the server's player as seeded (signing in again so the game reads it).
		private void Start(Action<JObject> seed)
		{
			Assert.True(Host.Program.Boot());
			seed(ServerPlayer());
			bool done = false;
			Game.LoginManager.Request_Login(ok => done = ok);
			RunUntil(() => done);
		}

		// GachaPlayMain loaded and showing its first text.
		private static UnityEngine.UI.Text PlayScene()
		{
			SceneManager.LoadSceneAsync("GachaPlayMain", LoadSceneMode.Single);
			RunUntil(() => Find<GachaPlayMain>() != null && Find<GachaPlayMain>().GachaPlayScene != null && Find<GachaPlayMain>().GachaPlayScene.IsCompletePrepare());
			Player.RunFrames(10);
			return GameObject.Find("GachaPlayScene").GetComponent<UnityEngine.UI.Text>();
		}

		private static void Tap()
		{
			Player.QueueTap(UnityEngine.Screen.width / 2f, UnityEngine.Screen.height / 2f);
			Player.RunFrames(2);
		}

		[Fact]
		public void AfterADraw_AResultPerTapThenTheList_OneMoreTapBackToGacha()
		{
			Start(p => p["player"]["limitedGem"] = 1000);
			bool done = false;
			Game.Gacha.Request_GachaGetAll(() => Game.Gacha.Request_GachaPlay(1, GachaDefine.ePlayType.Gem10, (ret, msg) => done = ret == GachaDefine.eReturnGachaPlay.Success));
			RunUntil(() => done);
			var results = Game.Gacha.GetResults();
			Assert.Equal(10, results.Count);
			UnityEngine.UI.Text text = PlayScene();
			SoundHandler voice = (SoundHandler)typeof(GachaPlayScene).GetField("m_VoiceHndl", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Find<GachaPlayMain>().GachaPlayScene);
			Assert.Equal("ランプ\nランプです！よろしくお願いします！", text.text);	// the character and its cut-in line
			for (int i = 0; i < results.Count; i++)
			{
				Assert.StartsWith(Game.DbMng.CharaListDB.GetParam(results[i].m_CharaID).m_Name + "\n", text.text);
				Assert.Equal(results[i].m_CharaID == 1004, voice.IsPlaying());	// Voice_Original_003 (ソラ) is the one voice sheet shipped
				Tap();
			}
			Assert.Equal(10, text.text.Split('\n').Length);
			Assert.False(IsLoaded("GachaMain"));
			Tap();
			RunUntil(() => IsLoaded("GachaMain"));
			Assert.Null(GameObject.Find("GachaPlayScene"));
			Assert.Equal(eTutorialSeq.Finished, Game.TutorialMng.GetTutorialSeq());	// outside the tutorial: no step, no decision
			Assert.Equal((int)eTutorialSeq.Finished, (int)ServerPlayer()["tutorialStep"]);
		}

		// Taps to the end of the list: the tutorial's decision, then ADV 1000001 (first-commit check at step 4).
		private void TapsDecideAndPlayTheAdv()
		{
			Func<bool> decided = () => Game.TutorialMng.GetTutorialSeq() == eTutorialSeq.GachaDecided_NextIsADVGachaAfterPlay;
			RunUntil(() => { if (!decided()) Tap(); return decided(); });
			Assert.Equal((int)eTutorialSeq.GachaDecided_NextIsADVGachaAfterPlay, (int)ServerPlayer()["tutorialStep"]);
			RunUntil(() => Find<ADVMain>()?.Player.transform.Find("m_TalkWindow/m_Text").GetComponent<UnityEngine.UI.Text>().text == "ようこそ、星の世界へ！");
			Assert.Equal(1000001, Game.GlobalParam.AdvID);
		}

		[Fact]
		public void Tutorial_TheDrawWithNoGlobalUIMakesStep3_TheListsEndDecidesAndPlaysTheAdv()
		{
			Start(p => p["tutorialStep"] = (int)eTutorialSeq.ADVGachaPrevPlayed_NextIsGachaPlay);
			SceneManager.LoadSceneAsync("GachaMain", LoadSceneMode.Single);
			Screen<UI.GachaSelect.GachaSelectUI>().OnClickPlayButton(1, GachaDefine.ePlayType.Gem1);
			Assert.False(Game.GlobalUI.gameObject.activeSelf);
			Player.RunFrame();
			Game.CmnMsgWindow.OnClickButton(0);
			RunUntil(() => IsLoaded("GachaPlayMain"));
			Assert.Equal(eTutorialSeq.GachaPlayed_NextIsGachaDecide, Game.TutorialMng.GetTutorialSeq());
			Assert.Equal((int)eTutorialSeq.GachaPlayed_NextIsGachaDecide, (int)ServerPlayer()["tutorialStep"]);
			TapsDecideAndPlayTheAdv();
		}

		[Fact]
		public void Tutorial_Step3WithNoDrawStartsAtTheLatestLog_ItsEndDecidesTheSame()
		{
			Start(p => p["tutorialStep"] = (int)eTutorialSeq.GachaPlayed_NextIsGachaDecide);
			string session = (string)Server.Handle("player/login", null, new JObject { ["uuid"] = LocalSaveData.Inst.UUID })["sessionId"];
			Server.Handle("gacha/draw", session, new JObject { ["gachaId"] = 1, ["drawType"] = (int)GachaDefine.ePlayType.Gem1 });
			Assert.Empty(Game.Gacha.GetResults());
			UnityEngine.UI.Text text = PlayScene();
			Assert.Equal(1001, Assert.Single(Game.Gacha.GetGachaLog()).m_CharaID);
			Assert.Equal("ランプ", text.text);	// the list at once
			TapsDecideAndPlayTheAdv();
		}
	}
}
