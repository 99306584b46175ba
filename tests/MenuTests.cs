/*
 * Checks how MenuMain starts and moves between its child states: top, help, friend and the library
 * entries. It also covers how the global back and shortcut buttons end the scene toward town,
 * gacha, a room or the title. `StartMenu` is the shared entry point. It boots the game, lets a
 * caller set the global start flags, and only then loads MenuMain, so the scene reads those flags
 * when it initializes. Most tests then wait for a child UI, press a button and wait for the next
 * scene.
 */
using System.Linq;
using Star.UI;
using Star.UI.Global;
using Star.UI.Menu;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Star.Tests
{
	public class MenuTests : GameTest
	{
		/// <summary>
		/// The setup callback runs after boot but before the load, so any flag it sets is already
		/// in place when MenuMain reads the global parameters. The single frame lets MenuMain come
		/// into existence so `Find` can return it.
		/// </summary>
		private MenuMain StartMenu(System.Action<GameGlobalParameter> setup = null)
		{
			Assert.True(Host.Program.Boot());
			setup?.Invoke(Game.GlobalParam);
			SceneManager.LoadSceneAsync("MenuMain", LoadSceneMode.Single);
			Player.RunFrame();
			return Find<MenuMain>();
		}

		private static string[] Texts(Component c) { return c.GetComponentsInChildren<UnityEngine.UI.Text>().Select(t => t.text).ToArray(); }

		[Fact]
		public void Init_LoadsTheNpcStartsTheTownBgmOpensTheBackgroundClosesLoadingThenGoesToTop()
		{
			MenuMain menu = StartMenu();
			Screen<MenuTopUI>();
			Assert.True(IsLoaded("NPCCharaDisplayUI"));
			// The menu plays the town BGM rather than a menu-specific track.
			Assert.True(Game.SoundMng.IsPlayingBGM(eSoundBgmListDB.BGM_TOWN_1));
			Assert.NotNull(Game.BackGroundManager.transform.Find("BackGround_Low"));
			Assert.True(Game.LoadingUI.IsComplete());
			Assert.False(Game.LoadingUI.transform.Find("m_Body").gameObject.activeSelf);
			// A plain start does not set the return-to-home flag; the start-flag cases below
			// expect it set.
			Assert.False(Game.GlobalParam.IsMenuBackToHome);
			Assert.Equal(MenuMain.eLaunchChildScene.Top, menu.GetLaunchChildScene());
			Assert.Equal("NPCCharaDisplayUI", menu.m_NpcUI.gameObject.scene.name);
		}

		[Theory]
		[InlineData("friend", MenuMain.eLaunchChildScene.Friend)]
		[InlineData("library", MenuMain.eLaunchChildScene.Library)]
		[InlineData("libraryEvent", MenuMain.eLaunchChildScene.LibraryEvent)]
		public void Init_StartsWhereTheCallerAskedAndComesBackHome(string start, MenuMain.eLaunchChildScene launch)
		{
			// Only one start request is set per case. The library event start is chosen by a
			// non-null ADV parameter, not by a flag.
			MenuMain menu = StartMenu(p => {
				p.IsMenuFriendStart = start == "friend";
				p.IsMenuLibraryStart = start == "library";
				p.MenuLibADVParam = start == "libraryEvent" ? new GameGlobalParameter.MenuLibADVParameter() : null;
			});
			// Wait until the launch choice has moved past AllowChange before reading which child
			// it picked.
			RunUntil(() => menu.GetLaunchChildScene() != MenuMain.eLaunchChildScene.AllowChange);
			Assert.Equal(launch, menu.GetLaunchChildScene());
			// Starting directly in a child sets the flag to return home. It also clears both start
			// flags, so a later menu load starts at Top again.
			Assert.True(Game.GlobalParam.IsMenuBackToHome);
			Assert.False(Game.GlobalParam.IsMenuFriendStart);
			Assert.False(Game.GlobalParam.IsMenuLibraryStart);
			if (start == "friend") Screen<MenuFriendUI>(); else Screen<MenuTopUI>();	// the library states hand back to Top
		}

		[Fact]
		public void Top_GoesToTheChosenStateAndItsBackButtonEndsTheSceneToTown()
		{
			StartMenu();
			Screen<MenuTopUI>().OnClickButton(MenuTopUI.eButton.Help);
			Screen<MenuHelpUI>();
			// Moving to Help unloads the Top UI scene rather than hiding it.
			Assert.False(IsLoaded("MenuTopUI"));

			Game.GlobalUI.OnClickBackButton();
			Screen<MenuTopUI>();
			// Back from Top, unlike back from a child, ends MenuMain and goes to town.
			Game.GlobalUI.OnClickBackButton();
			RunUntil(() => IsLoaded("TownMain"));
			Assert.False(IsLoaded("MenuMain"));
			Assert.Null(Game.BackGroundManager.transform.Find("BackGround_Low"));	// MenuMain.Destroy closed it
		}

		[Fact]
		public void Help_BackReturnsToTopAndAShortCutEndsTheScene()
		{
			StartMenu();
			Screen<MenuTopUI>().OnClickButton(MenuTopUI.eButton.Help);
			MenuHelpUI help = Screen<MenuHelpUI>();
			Assert.True(help.gameObject.activeInHierarchy);
			Game.GlobalUI.OnClickBackButton();
			// Two frames let Help's out animation finish before `IsMenuEnd` is checked.
			Player.RunFrames(2);
			Assert.True(help.IsMenuEnd());
			Screen<MenuTopUI>();
			Assert.False(IsLoaded("MenuHelpUI"));

			Find<MenuTopUI>().OnClickButton(MenuTopUI.eButton.Help);
			Screen<MenuHelpUI>();
			// The shortcut is pressed through its button component on the global UI, the same path
			// a tap takes.
			Game.GlobalUI.GetComponentsInChildren<ShortCutButton>().Single(b => b.name == "ShortCutGacha").OnClickButtonCallBack();
			RunUntil(() => IsLoaded("GachaMain"));
			// After the scene change the shortcut selection is cleared, so the next screen starts
			// with none chosen.
			Assert.False(Game.GlobalUI.IsSelectedShortCut);
		}

		[Fact]
		public void SceneInfoSetter_WithOnlyABackActionTakesAShortCutWithoutIt()
		{
			StartMenu();
			Screen<MenuTopUI>();
			// The setter is given only a back action and a scene name, through private fields.
			var setter = new GameObject("Setter").AddComponent<SceneInfoSetter>();
			int backs = 0;
			SetField(setter, "OnClickBackButton", (UnityEngine.Events.UnityAction)(() => backs++));
			SetField(setter, "m_SceneDefineName", "Friend");
			setter.Open();
			// Pressing a shortcut does not run the setter's back action, so `backs` stays at 0
			// until the real back press below makes it 1.
			Game.GlobalUI.OnClickShortCutButton(GlobalUI.eShortCutButton.Gacha);
			Game.GlobalUI.OnClickBackButton();
			Assert.Equal(1, backs);
			setter.Close();
		}

		[Fact]
		public void Friend_ListsTheFriendsFromTheServerAndGoesBackToTop()
		{
			StartMenu();
			Screen<MenuTopUI>().OnClickButton(MenuTopUI.eButton.Friend);
			MenuFriendUI friend = Screen<MenuFriendUI>();
			// The friend list fills from the server's answer, so wait for exactly three rows
			// before comparing names and levels.
			RunUntil(() => Texts(friend).Length == 3);
			Assert.Equal(new[] { "アリス Lv.30", "ボブ Lv.8", "キャロル Lv.21" }, Texts(friend));
			// The last non-empty text on the global UI is the current scene's title.
			Assert.Equal("フレンド", Texts(Game.GlobalUI).Last(t => t != ""));

			Game.GlobalUI.OnClickShortCutButton(GlobalUI.eShortCutButton.Friend);	// already here: only resets
			Player.RunFrames(3);
			Assert.False(Game.GlobalUI.IsSelectedShortCut);
			// The friend screen has not ended, so it is still the active child.
			Assert.False(friend.IsMenuEnd());

			Game.GlobalUI.OnClickBackButton();
			Screen<MenuTopUI>();
			Assert.False(IsLoaded("MenuFriendUI"));
		}

		[Fact]
		public void Friend_StartedFromHomeGoesBackToTown()
		{
			StartMenu(p => p.IsMenuFriendStart = true);
			Screen<MenuFriendUI>();
			Game.GlobalUI.OnClickBackButton();
			RunUntil(() => IsLoaded("TownMain"));
		}

		[Fact]
		public void Friend_RoomOpensThatFriendsRoom()
		{
			StartMenu();
			Screen<MenuTopUI>().OnClickButton(MenuTopUI.eButton.Friend);
			MenuFriendUI friend = Screen<MenuFriendUI>();
			RunUntil(() => Texts(friend).Length == 3);
			friend.OnClickRoomButton(1);
			// Room button 1 stores the second friend's player ID, 2002, for RoomMain to read.
			Assert.Equal(2002, Game.GlobalParam.RoomPlayerID);
			RunUntil(() => IsLoaded("RoomMain"));
		}

		[Theory]
		[InlineData(MenuTopUI.eButton.OfficialSite)]
		[InlineData(MenuTopUI.eButton.Twitter)]
		public void Top_OfficialSiteAndTwitterReloadTheMenuAtItsTop(MenuTopUI.eButton button)
		{
			MenuMain menu = StartMenu();
			Screen<MenuTopUI>().OnClickButton(button);
			// Both buttons reload the menu: a new MenuMain instance appears, and its Top UI must
			// be found again.
			RunUntil(() => Find<MenuMain>() != menu && Find<MenuTopUI>() != null);
			Screen<MenuTopUI>();
		}

		[Fact]
		public void Top_TitleEndsTheSceneAndReturnsToTitle()
		{
			StartMenu();
			Screen<MenuTopUI>();
			Assert.True(Game.GlobalUI.gameObject.activeSelf);
			Find<MenuTopUI>().OnClickButton(MenuTopUI.eButton.Title);
			RunUntil(() => IsLoaded("Title"));
			// The global UI is hidden once the title scene is reached.
			Assert.False(Game.GlobalUI.gameObject.activeSelf);	// APIUtility.ReturnTitle
		}
	}
}
