/*
 * Runs the town and home flow from sign-in against the fake server. It covers the daily bonus, the
 * total-login popup and the Info overlay, a saved quest that can be resumed, the end of the
 * tutorial, transits to other scenes, input blocking, and the quit prompt. Each scenario edits the
 * server's player JSON before signing in again, because the home reads those values at login.
 */
using System;
using System.Linq;
using Star.UI;
using Star.UI.Global;
using Star.UI.LoginBonus;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Star.Tests
{
	public class TownTests : GameTest
	{
		// Signs in again with the server's player as the test set it (a fresh sign-in asks the day's bonus again).
		private void Relogin(Action<Newtonsoft.Json.Linq.JObject> seed)
		{
			// The seed edits the server's player before the login request, so the login response
			// carries the changes.
			seed(ServerPlayer());
			bool done = false;
			Game.LoginManager.Request_Login(ok => done = ok);
			RunUntil(() => done);
		}

		/// <summary>
		/// Loads the town scene and runs one frame so it begins starting up.
		/// </summary>
		private static void StartTown()
		{
			SceneManager.LoadSceneAsync("TownMain", LoadSceneMode.Single);
			Player.RunFrame();
		}

		private static OverlayUIPlayerManager Overlay { get { return Game.OverlayUIMng; } }
		/// <summary>
		/// True while the Info overlay scene is open.
		/// </summary>
		private static bool IsInfoOpen { get { return Overlay.IsOpen(OverlayUIPlayerManager.eOverlaySceneID.Info); } }
		private static string[] Texts(Component c) { return c.GetComponentsInChildren<UnityEngine.UI.Text>().Select(t => t.text).ToArray(); }

		// The day's bonus already taken: the home comes straight.
		private void NoBonusToday(Newtonsoft.Json.Linq.JObject p) { p["lastLoginBonusAt"] = DateTime.UtcNow; }

		/// <summary>
		/// Signs in with the day's bonus marked taken and no saved quest, then runs the caller's
		/// seed last. This lets a seed put back a saved quest or change any other field.
		/// </summary>
		private HomeUI StartHome(Action<Newtonsoft.Json.Linq.JObject> seed = null)
		{
			Assert.True(Host.Program.Boot());
			Relogin(p => { NoBonusToday(p); p["questSaveResponse"] = null; seed?.Invoke(p); });
			StartTown();
			HomeUI home = Screen<HomeUI>();
			RunUntil(() => Game.CmnMsgWindow.IsActive() || IsInfoOpen);	// the home has started
			return home;
		}

		[Fact]
		public void Home_TheDaysFirstShowsTheBonusThenTheTotalLoginThenInfo()
		{
			Assert.True(Host.Program.Boot());
			Relogin(p => p["questSaveResponse"] = null);
			StartTown();
			LoginBonusUI bonus = Screen<LoginBonusUI>();
			// The global UI bar is hidden while the bonus screen is shown.
			Assert.False(Game.GlobalUI.gameObject.activeSelf);
			// Taking the bonus leaves presents in the server's player.
			Assert.True(ServerPlayer()["presents"].Count() > 0);
			bonus.OnClickCloseButton();
			HomeUI home = Screen<HomeUI>();
			Assert.False(IsLoaded("LoginBonusUI"));
			Assert.Contains("メンテナンスのお知らせ", Texts(home));
			Assert.DoesNotContain("終了したイベント", Texts(home));
			// The total-login popup comes after the home, and Info waits until the popup is
			// closed.
			RunUntil(() => Texts(home).Any(t => t.StartsWith("累計ログイン 1日")));
			Assert.False(IsInfoOpen);
			home.OnClickTotalLoginCloseButton();
			Assert.True(IsInfoOpen);
			// The home voice stays off while Info is open and comes back two frames after Info
			// closes.
			Assert.False(home.IsEnablePlayVoice);
			Overlay.OnClickCloseButton();
			Player.RunFrames(2);
			Assert.True(home.IsEnablePlayVoice);

			Game.GlobalUI.OnClickBackButton();	// to the town and back: no banner request, no Info
			Screen<TownUI>();
			Game.GlobalUI.OnClickBackButton();
			home = Screen<HomeUI>();
			// Coming back to the home shows the maintenance banner once, not a second copy.
			Assert.Single(Texts(home), "メンテナンスのお知らせ");
			Assert.False(IsInfoOpen);

			Relogin(p => { });	// the same day's second sign-in: no bonus, straight to the home
			StartTown();
			Screen<HomeUI>();
			Assert.False(IsLoaded("LoginBonusUI"));
		}

		[Theory]
		[InlineData("home", TownMain.eTransit.Room, "RoomMain")]
		[InlineData("town", TownMain.eTransit.Training, "TrainingMain")]
		[InlineData("shortcut", TownMain.eTransit.None, "GachaMain")]
		public void Transits_EndTheTownToTheirScene(string from, TownMain.eTransit transit, string scene)
		{
			HomeUI home = StartHome();
			// Closes the Info overlay that the home opens at the start, so the transit buttons are
			// reachable.
			Overlay.OnClickCloseButton();
			Player.RunFrames(2);
			if (from == "home") home.OnClickTransitButton(transit);
			if (from == "town") {
				Game.GlobalUI.OnClickBackButton();
				Screen<TownUI>().OnClickTransitButton(transit);
			}
			if (from == "shortcut") {
				Game.GlobalUI.OnClickShortCutButton(GlobalUI.eShortCutButton.Home);	// at home: only resets
				Assert.False(Game.GlobalUI.IsSelectedShortCut);
				// The home shortcut at home clears the shortcut selection and leaves the home
				// running.
				Assert.False(home.IsMenuEnd());
				Game.GlobalUI.OnClickShortCutButton(GlobalUI.eShortCutButton.Gacha);
			}
			RunUntil(() => IsLoaded(scene));
		}

		[Theory]
		[InlineData(1101001, "ADVMain")]
		[InlineData(1101002, "BattleMain")]
		public void QuestResume_YesGoesToTheBattleOrItsAdvFirst(int questID, string scene)
		{
			// A saved quest in the login response makes the home ask whether to restart it before
			// opening Info.
			StartHome(p => p["questSaveResponse"] = BattleUtility.BSDToSaveResponse(new BattleSystemData { QuestID = questID }));
			Assert.Equal(Game.DbMng.GetTextMessage(eText_MessageDB.QuestRestartConfirmTitle), Texts(Game.CmnMsgWindow)[0]);
			Assert.False(IsInfoOpen);
			Game.CmnMsgWindow.OnClickButton(0);
			RunUntil(() => IsLoaded(scene));
			if (scene != "ADVMain") return;
			// A quest that starts with an ADV goes there first and leaves the battle as the scene
			// after it.
			Assert.Equal(SceneDefine.eSceneID.Battle, Game.GlobalParam.AdvToNextSceneID);
			RunUntil(() => Find<ADVMain>() != null && Texts(Find<ADVMain>()).Contains("はじまりの森に着きました！"));	// its opening ADV
			int frame = 0;
			// Taps the centre of the screen on every fifth frame (frames 0, 5, 10...) to move the
			// ADV on until the battle scene loads.
			RunUntil(() => { if (frame++ % 5 == 0) Player.QueueTap(UnityEngine.Screen.width / 2f, UnityEngine.Screen.height / 2f); return IsLoaded("BattleMain"); }, 3000);
		}

		[Fact]
		public void QuestResume_NoAsksToDeleteAndAnUnknownQuestCannotRestartThenTheHomeGoesOn()
		{
			StartHome(p => p["questSaveResponse"] = BattleUtility.BSDToSaveResponse(new BattleSystemData { QuestID = 1101001 }));
			// No to restarting asks whether to delete the save.
			Game.CmnMsgWindow.OnClickButton(1);
			Assert.Equal(Game.DbMng.GetTextMessage(eText_MessageDB.QuestRestartDeleteTitle), Texts(Game.CmnMsgWindow)[0]);
			Game.CmnMsgWindow.OnClickButton(1);	// no, no: asked again
			Assert.Equal(Game.DbMng.GetTextMessage(eText_MessageDB.QuestRestartConfirmTitle), Texts(Game.CmnMsgWindow)[0]);
			Game.CmnMsgWindow.OnClickButton(1);
			Game.CmnMsgWindow.OnClickButton(0);	// no, yes: deleted, then Info
			RunUntil(() => IsInfoOpen);
			// The delete clears the save on the server and in the quest manager.
			Assert.Equal(Newtonsoft.Json.Linq.JTokenType.Null, ServerPlayer()["questSaveResponse"].Type);
			Assert.False(Game.QuestMng.IsExistSaveResponse());

			Overlay.OnClickCloseButton();
			// A saved quest with an ID of 999 cannot be restarted. After the failure message, the
			// home goes on as usual.
			Relogin(p => p["questSaveResponse"] = BattleUtility.BSDToSaveResponse(new BattleSystemData { QuestID = 999 }));
			StartTown();
			HomeUI home = Screen<HomeUI>();
			Game.CmnMsgWindow.OnClickButton(0);
			Assert.Equal(Game.DbMng.GetTextMessage(eText_MessageDB.QuestRestartFailedTitle), Texts(Game.CmnMsgWindow)[0]);
			Game.CmnMsgWindow.OnClickButton(0);	// ok: the home goes on
			home.OnClickTransitButton(TownMain.eTransit.Room);
			RunUntil(() => IsLoaded("RoomMain"));
		}

		[Fact]
		public void TutorialEnd_ShowsTheTipsThenFinishesOnTheServerAndOpensInfo()
		{
			// A player whose tutorial has reached the end of the prologue ADV gets a completion
			// message at the home.
			StartHome(p => p["tutorialStep"] = (int)eTutorialSeq.ADVPrologueEndPlayed);
			Assert.Equal("チュートリアル完了", Texts(Game.CmnMsgWindow)[0]);
			Game.CmnMsgWindow.OnClickButton(0);
			RunUntil(() => IsInfoOpen);
			// After the message, the server's tutorial step is marked finished.
			Assert.Equal((int)eTutorialSeq.Finished, (int)ServerPlayer()["tutorialStep"]);
		}

		[Fact]
		public void Transit_BlocksTheBackKeyButtonAndShortCutUntilTheTownHasEnded()
		{
			HomeUI home = StartHome();
			Overlay.OnClickCloseButton();
			Player.RunFrames(2);
			// Once a transit has begun, the Escape key, the back button and the shortcut are all
			// ignored. Escape brings up no quit prompt and no shortcut is selected. Input is
			// unblocked once the room has loaded.
			home.OnClickTransitButton(TownMain.eTransit.Room);
			Player.QueueKey(KeyCode.Escape);
			Player.RunFrame();
			Game.GlobalUI.OnClickBackButton();
			Game.GlobalUI.OnClickShortCutButton(GlobalUI.eShortCutButton.Gacha);
			Assert.False(Game.CmnMsgWindow.IsActive());
			Assert.False(Game.GlobalUI.IsSelectedShortCut);
			RunUntil(() => IsLoaded("RoomMain"));
			Assert.False(Game.InputBlock.IsBlockInput());
		}

		[Fact]
		public void Quit_EscapeAtHomeAsksAndYesQuits()
		{
			StartHome();
			Overlay.OnClickCloseButton();
			Player.RunFrames(2);
			Player.QueueKey(KeyCode.Escape);
			Player.RunFrame();
			Assert.Equal(Game.DbMng.GetTextMessage(eText_MessageDB.AppQuitConfirmTitle), Texts(Game.CmnMsgWindow)[0]);
			// Button 1 answers no: the app keeps running at the home.
			Game.CmnMsgWindow.OnClickButton(1);
			Assert.False(Application.isQuitting);
			Assert.NotNull(Find<HomeUI>());
			Player.QueueKey(KeyCode.Escape);
			Player.RunFrame();
			// Button 0 answers yes and the app starts quitting.
			Game.CmnMsgWindow.OnClickButton(0);
			Assert.True(Application.isQuitting);
		}
	}
}
