/*
 * Drives the login-bonus scene and the login manager against the server's player record.
 * `FetchBonus` issues one bonus request and runs frames until its callback fires, so each later
 * assertion sees the server's answer. The server test calls it three times in order: first day,
 * the same day again, then the next day after editing the player JSON. The scene and training
 * tests boot the game, load a scene, press a button and then wait for the next scene.
 */
using System.Linq;
using Newtonsoft.Json.Linq;
using Star.UI;
using Star.UI.LoginBonus;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Star.Tests
{
	public class LoginBonusTests : GameTest
	{
		/// <summary>
		/// The manager's login-bonus flag must already be false right after the request is made,
		/// before any frame has run for the response.
		/// </summary>
		private static void FetchBonus()
		{
			bool done = false;
			Game.LoginManager.Request_LoginBonus(() => done = true, true);
			Assert.False(Game.LoginManager.IsLoginBonusCall());
			// If the callback never fires, this wait never ends.
			RunUntil(() => done);
		}

		private static string[] Texts(Component c) { return c.GetComponentsInChildren<UnityEngine.UI.Text>().Select(t => t.text).ToArray(); }

		[Fact]
		public void Scene_FetchesTheBonusPlaysInAndClosingOpensLoadingAndGoesToTown()
		{
			Assert.True(Host.Program.Boot());
			SceneManager.LoadSceneAsync("LoginBonusMain", LoadSceneMode.Single);
			LoginBonusUI ui = Screen<LoginBonusUI>();
			// The bonus UI has reached its shown state while the loading screen's body stays
			// hidden.
			Assert.Equal(AnimUIPlayer.eState.SHOW, ui.GetComponentInChildren<AnimUIPlayer>().State);
			Assert.False(Game.LoadingUI.transform.Find("m_Body").gameObject.activeSelf);
			Assert.False(Game.LoginManager.IsLoginBonusCall());	// the town won't show it again
			// One string per bonus: the normal bonus with its 7 days, then the single event bonus
			// with its 3 days, each with the current day starred.
			Assert.Equal(new[] {
				"ログインボーナス1: ★1日目(1) 2日目(2) 3日目(3) 4日目(4) 5日目(5) 6日目(6) 7日目(7)",
				"イベントボーナス101: ★1日目(101) 2日目(102) 3日目(103)" }, Texts(ui));

			ui.OnClickCloseButton();
			// Closing shows the loading screen before TownMain loads, so the two waits must stay
			// in this order.
			RunUntil(() => Game.LoadingUI.transform.Find("m_Body").gameObject.activeSelf);
			RunUntil(() => IsLoaded("TownMain"));
			Assert.False(IsLoaded("LoginBonusMain"));
		}

		[Fact]
		public void Server_GivesTheDaysBonusOnceADayIntoThePresentsAndTheTotalLoginRowAtItsCount()
		{
			Assert.True(Host.Program.Boot());
			// Boot leaves the flag set until the first fetch clears it.
			Assert.True(Game.LoginManager.IsLoginBonusCall());
			FetchBonus();
			LoginManager lm = Game.LoginManager;
			Assert.True(lm.IsAvailableLoginBonus());
			// The normal bonus is ID 1 at day index 0, with 7 days; the first day's icon ID is 1.
			Assert.Equal((1, 0, 7, 1), (lm.GetLoginBonusNormal().m_ID, lm.GetLoginBonusNormal().m_DayIndex, lm.GetLoginBonusNormal().m_Days.Length, lm.GetLoginBonusNormal().m_Days[0].m_IconID));
			Assert.Equal(101, lm.GetLoginBonusEvents().Single().m_ID);
			Assert.Equal(1, lm.GetLoginBonusTotal().m_Day);
			LoginBonusTotal.Present total = lm.GetLoginBonusTotal().m_Presents.Single();
			// The total-login row for day 1 gives 100 gems.
			Assert.Equal((GameDefine.ePresentType.Gem, 0, 100), (total.m_PresentType, total.m_PresentID, total.m_Amount));
			JObject player = ServerPlayer();
			Assert.Equal(new[] { 1000, 10, 100 }, player["presents"].Select(p => (int)p["amount"]));	// normal day 1, event day 1, total login 1
			Assert.Equal(1, (int)player["loginDays"]);

			// the same day again: no bonus, nothing given
			FetchBonus();
			Assert.False(lm.IsAvailableLoginBonus());
			Assert.Null(lm.GetLoginBonusNormal());
			Assert.Null(lm.GetLoginBonusEvents());
			Assert.Null(lm.GetLoginBonusTotal());
			// The repeat fetch added no presents to the server record.
			Assert.Equal(3, player["presents"].Count());

			// the next day, at 10 login days: each bonus's next day, and the row at 10
			player["loginDays"] = 9;
			player["lastLoginBonusAt"] = System.DateTime.UtcNow.AddDays(-1);
			FetchBonus();
			Assert.Equal(1, lm.GetLoginBonusNormal().m_DayIndex);
			Assert.Equal(10, lm.GetLoginBonusTotal().m_Day);
			// Three new presents are appended after the first three, in the same order as before:
			// normal, event, then total at 10 days.
			Assert.Equal(new[] { 1000, 10, 100, 1, 2, 10000 }, player["presents"].Select(p => (int)p["amount"]));
		}

		[Theory]
		[InlineData(false, "TownMain")]
		[InlineData(true, "Quest")]
		public void Training_BackGoesToTownAndAShortCutToItsScene(bool shortCut, string scene)
		{
			Assert.True(Host.Program.Boot());
			SceneManager.LoadSceneAsync("TrainingMain", LoadSceneMode.Single);
			// Training counts as started once the global UI is active and loading has completed;
			// two more frames let the NPC scene and background settle.
			RunUntil(() => Game.GlobalUI.gameObject.activeSelf && Game.LoadingUI.IsComplete());
			Player.RunFrames(2);
			Assert.True(IsLoaded("NPCCharaDisplayUI"));
			Assert.NotNull(Game.BackGroundManager.transform.Find("BackGround_Low"));
			Assert.NotNull(Find<TrainingMain>().m_NpcUI);

			// The back button and the Quest shortcut must each unload TrainingMain and close its
			// low background.
			if (shortCut) Game.GlobalUI.OnClickShortCutButton(Star.UI.Global.GlobalUI.eShortCutButton.Quest); else Game.GlobalUI.OnClickBackButton();
			RunUntil(() => IsLoaded(scene));
			Assert.False(IsLoaded("TrainingMain"));
			Assert.Null(Game.BackGroundManager.transform.Find("BackGround_Low"));
		}
	}
}
