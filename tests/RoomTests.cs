/*
 * Plays the room, friend room, object list and shop scenes against the server's player JSON.
 * Changes are checked both in the scene and in the record the server keeps. Helpers wrap the waits
 * each step needs: `Room` waits for RoomMain's Init, `OpenList` and `Choose` wait for a window to
 * become idle, and `Press` waits for the network queue to drain. `Cell` and `ServerPlayer` read
 * placements and gold straight from the server. Several tests change that record first, such as
 * gold, the object limit or the room list, and then sign in again or retry so the next request
 * sees the change.
 */
using System.Linq;
using Newtonsoft.Json.Linq;
using Star.UI;
using Star.UI.Menu;
using Star.UI.Room;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Star.Tests
{
	public class RoomTests : GameTest
	{
		/// <summary>
		/// These edit buttons must be non-interactable in a friend's room and interactable in the
		/// player's own room.
		/// </summary>
		private static readonly string[] FriendInvalid = { "ObjListButton", "ShopButton", "MoveButton", "PutAwayButton" };

		private static string[] Texts(Component c) { return c.GetComponentsInChildren<UnityEngine.UI.Text>().Select(t => t.text).ToArray(); }

		// The list's rows: the first text of each (the object's name).
		private static string[] Rows(RoomObjListWindow list) { return list.GetComponentsInChildren<RoomObjListItem>().Select(i => Texts(i)[0]).ToArray(); }

		// The objects the builder put in the room.
		private static string[] RoomObjects(RoomMain room) { return room.transform.Find("Room").Cast<Transform>().Select(t => t.name).ToArray(); }

		// The select window's parts that are shown.
		private static string[] Shown(RoomObjSelectWindow select) { return select.GetComponentsInChildren<AnimUIPlayer>().Select(a => a.name).ToArray(); }

		/// <summary>
		/// Inactive buttons are included, so all four are found even when their panel is hidden.
		/// </summary>
		private static bool[] FriendInvalidInteractable(RoomUI ui)
		{
			return ui.GetComponentsInChildren<CustomButton>(true).Where(b => FriendInvalid.Contains(b.name)).Select(b => b.Interactable).ToArray();
		}

		private static void Load(string scene)
		{
			Assert.True(Host.Program.Boot());
			SceneManager.LoadSceneAsync(scene, LoadSceneMode.Single);
		}

		// The room once its Init is done.
		private static RoomUI Room()
		{
			// The `?.` lets the wait poll before RoomMain exists. The room counts as ready once
			// its previous state is Init, which means Init has completed.
			RunUntil(() => Find<RoomMain>()?.PrevStateID == (int)RoomState.eStateID.Init);
			return Screen<RoomUI>();
		}

		private static RoomUI StartRoom()
		{
			Load("RoomMain");
			return Room();
		}

		private static RoomObjListWindow OpenList(RoomObjListWindow list, RoomObjListWindow.eMode mode)
		{
			// Opening animates, so rows and tabs are read only after the list is idle.
			list.Open(mode);
			RunUntil(() => list.IsIdle());
			return list;
		}

		// The game signs in again: its data from the server (a new run).
		private static void SignIn()
		{
			// `done` becomes true only on a successful login; a failure leaves the wait running.
			bool done = false;
			Game.LoginManager.Request_Login(ok => done = ok);
			RunUntil(() => done);
		}

		// A choice of the list (or a tap), then the frames until the select window is in.
		private static RoomObjSelectWindow Choose(RoomUI ui, System.Action choice)
		{
			choice();
			RunUntil(() => ui.SelectWindow.IsIdle());
			return ui.SelectWindow;
		}

		// A button, then the frames until the server has answered.
		private static void Press(System.Action button)
		{
			button();
			// Two frames run before the idle check, so a request started during those frames is
			// waited on too.
			Player.RunFrames(2);
			RunUntil(() => Galvitia.NetworkQueueManager.IsIdle());
		}

		// The server's placement of that object in the room, "x,y,dir" (null: not placed).
		private string Cell(long id)
		{
			// Only the server's first room is searched; an object absent from its arrangement
			// gives null.
			JToken a = ServerPlayer()["playerRooms"][0]["arrangeData"].FirstOrDefault(o => (long)o["managedRoomObjectId"] == id);
			return a == null ? null : a["x"] + "," + a["y"] + "," + a["dir"];
		}

		private static bool CanPlace(RoomObjSelectWindow select) { return select.transform.Find("m_PlacementButton").GetComponent<CustomButton>().Interactable; }

		[Fact]
		public void OwnRoom_LoadsBothUIsBuildsTheSeedsRoomAndBackGoesToTown()
		{
			RoomUI ui = StartRoom();
			RoomMain room = Find<RoomMain>();
			Assert.True(IsLoaded("RoomUI") && IsLoaded("RoomShopListUI"));
			// -1 marks the player's own room.
			Assert.Equal(-1, room.PlayerID);
			Assert.False(room.Builder.IsPreparing());
			// Of the six placements, only these three are built as room objects.
			Assert.Equal(new[] { "木の机", "木のイス", "シンプルベッド" }, RoomObjects(room));	// background, wall and floor are not in the room
			Assert.Equal(new[] { true, true, true, true }, FriendInvalidInteractable(ui));
			Game.GlobalUI.OnClickBackButton();
			RunUntil(() => IsLoaded("TownMain"));
			Assert.False(IsLoaded("RoomUI"));
		}

		[Fact]
		public void OwnRoom_WithNoRoomIsEmptyListsTheStoredObjectsAndBackGoesToTown()
		{
			Assert.True(Host.Program.Boot());
			// Removing the rooms only takes effect once sign-in loads the data again, so RoomMain
			// is loaded after `SignIn`.
			ServerPlayer()["playerRooms"] = new JArray();
			SignIn();
			SceneManager.LoadSceneAsync("RoomMain", LoadSceneMode.Single);
			RoomUI ui = Room();
			Assert.Empty(RoomObjects(Find<RoomMain>()));
			// With no room data the builder still makes the empty Room container.
			Assert.Single(Find<RoomMain>().transform.Cast<Transform>(), t => t.name == "Room");
			ui.OnClickObjListButton(RoomObjListWindow.eMode.Have);
			RunUntil(() => ui.ObjListWindow.IsIdle());
			Assert.Contains("木の机", Rows(ui.ObjListWindow));
			Game.GlobalUI.OnClickBackButton();
			RunUntil(() => IsLoaded("TownMain"));
		}

		[Fact]
		public void FriendRoom_FromTheMenuIsTheServersWithTheEditButtonsOff()
		{
			Load("MenuMain");
			Screen<MenuTopUI>().OnClickButton(MenuTopUI.eButton.Friend);
			Screen<MenuFriendUI>().OnClickRoomButton(0);
			RoomUI ui = Room();
			RoomMain room = Find<RoomMain>();
			// RoomMain takes the friend's ID and resets the global ID to -1; room button 0 is
			// player 2001.
			Assert.Equal(-1, Game.GlobalParam.RoomPlayerID);
			Assert.Equal(2001, room.PlayerID);
			Assert.Equal(new[] { "ガラスの机", "ふかふかベッド" }, RoomObjects(room));
			Assert.Equal(new[] { false, false, false, false }, FriendInvalidInteractable(ui));
			// Tapping in a friend's room opens the info view.
			Choose(ui, () => room.TapObject(20010102));	// info only: move and put away do nothing
			Assert.Contains("ガラスの机", Texts(ui.SelectWindow));
			Press(ui.SelectWindow.OnClickMoveButton);
			Press(ui.SelectWindow.OnClickPutAwayButton);
			// Move and put away leave the info view as it was, and no edit buttons appear.
			Assert.Equal(new[] { "WindowAnim", "m_TextAnim", "m_InfoButtonsAnim" }, Shown(ui.SelectWindow));
			Assert.Equal(new[] { "ガラスの机", "ふかふかベッド" }, RoomObjects(room));
			ui.OnClickObjListButton(RoomObjListWindow.eMode.Have);
			Player.RunFrames(2);
			// The object list does not open in a friend's room.
			Assert.False(ui.ObjListWindow.gameObject.activeSelf);
		}

		[Fact]
		public void FriendRoom_OfAnUnknownPlayerShowsTheErrorThenGoesToTown()
		{
			Assert.True(Host.Program.Boot());
			// No player has this ID, so the server answers with the not-found message shown below.
			Game.GlobalParam.RoomPlayerID = 9999;
			SceneManager.LoadSceneAsync("RoomMain", LoadSceneMode.Single);
			RunUntil(() => Game.CmnMsgWindow.IsActive());
			Assert.Contains(Texts(Game.CmnMsgWindow), t => t.StartsWith("該当するユーザーが見つかりませんでした。"));
			Game.CmnMsgWindow.OnClickButton(0);
			RunUntil(() => IsLoaded("TownMain"));
		}

		[Fact]
		public void ObjList_ShowsTheCountsAndTheStoredObjectsOfTheChosenTab()
		{
			RoomObjListWindow list = OpenList(StartRoom().ObjListWindow, RoomObjListWindow.eMode.Have);
			string[] texts = Texts(list);
			// The placed count includes the background, wall and floor placements, giving six.
			Assert.Contains("6 / 50", texts);		// placed, background, wall and floor too
			Assert.Contains("2 / 100", texts);		// stored / RoomObjectLimit
			Assert.Contains("50,000", texts);
			Assert.Contains("所持品", texts);
			Assert.Contains("寝具", texts);
			// Only stored objects are listed; the placed ones are absent.
			Assert.Equal(new[] { "シンプルベッド", "ガラスの机" }, Rows(list));
			list.OnClickTabCallBack(list.CategoryToTabIdx(eRoomObjectCategory.Bedding));
			Assert.Equal(new[] { "シンプルベッド" }, Rows(list));
		}

		[Fact]
		public void ObjList_BeddingOnlyKeepsToBeddingAndItsPlacementOpensTheSelectWindow()
		{
			RoomUI ui = StartRoom();
			RoomObjListWindow list = OpenList(ui.ObjListWindow, RoomObjListWindow.eMode.HaveBedding);
			TabGroup tabs = list.GetComponentInChildren<TabGroup>();
			// Fourteen tabs, with only index 4, Bedding, interactable in this mode.
			Assert.Equal(Enumerable.Range(0, 14).Select(i => i == 4).ToArray(), tabs.GetComponentsInChildren<CustomButton>().Select(b => b.Interactable).ToArray());
			tabs.OnClickButton(0);
			// Clicking a disabled tab leaves the selection at 4.
			Assert.Equal(4, tabs.SelectIdx);
			Assert.Equal(new[] { "シンプルベッド" }, Rows(list));

			list.GetComponentInChildren<RoomObjListItem>().OnClickPlacementButton();
			Player.RunFrames(2);
			// Placing from the list closes the list and records the button and category it closed
			// with.
			Assert.False(list.gameObject.activeSelf);
			Assert.Equal(RoomObjListWindow.eButton.Placement, list.SelectButton);
			Assert.Equal(eRoomObjectCategory.Bedding, list.SelectObjCategory);
			Assert.Contains("シンプルベッド", Texts(ui.SelectWindow));
			Assert.Equal(new[] { "WindowAnim", "m_TextAnim", "m_EditButtonsAnim" }, Shown(ui.SelectWindow));
		}

		[Fact]
		public void SelectWindow_ShowsOnlyItsModesButtonsAndCancelWaitsForTheWindowsOut()
		{
			RoomObjSelectWindow select = StartRoom().SelectWindow;
			// Info, edit and buy each show a different button group, alongside the window and text
			// parts.
			select.OpenInfo(eRoomObjectCategory.Desk, 1);
			Player.RunFrames(2);
			Assert.Equal(new[] { "WindowAnim", "m_TextAnim", "m_InfoButtonsAnim" }, Shown(select));
			Assert.Contains("木の机", Texts(select));
			select.OpenEdit(eRoomObjectCategory.Chair, 1);
			Player.RunFrames(2);
			Assert.Equal(new[] { "WindowAnim", "m_TextAnim", "m_EditButtonsAnim" }, Shown(select));
			select.OpenBuy(eRoomObjectCategory.Bedding, 2);
			Player.RunFrames(2);
			Assert.Equal(new[] { "WindowAnim", "m_TextAnim", "m_BuyButtonsAnim" }, Shown(select));
			Assert.True(select.IsIdle());

			select.OnClickCancelButton();
			Player.RunFrames(3);
			Assert.Equal(new[] { "WindowAnim" }, Shown(select));	// its own parts are out; the window's 0.3 s out plays on
			Assert.True(select.gameObject.activeSelf);
			// Deactivation waits for the window's out animation, after which the chosen button
			// reads None.
			RunUntil(() => select.IsDonePlayOut, 10);
			Assert.False(select.gameObject.activeSelf);
			Assert.Equal(RoomObjSelectWindow.eButton.None, select.SelectButton);
		}

		[Fact]
		public void Shop_ListsThePricedObjectsWithTheVoiceAndBuyOpensTheRoomInBuyMode()
		{
			Load("ShopMain");
			RoomShopListUI ui = Screen<RoomShopListUI>();
			RoomObjListWindow list = ui.GetComponentInChildren<RoomObjListWindow>();
			RunUntil(() => list.IsIdle());
			// Opening the shop plays voice_210.
			Assert.True(Game.VoiceCtrl.IsPlaying("voice_210"));
			Assert.Contains("ショップ", Texts(list));
			RoomObjListItem[] items = list.GetComponentsInChildren<RoomObjListItem>();
			// Each row joins its texts and then marks whether the pickup and sale icons are
			// active.
			Assert.Equal(new[] { "ガラスの机 1,500 pickup", "木のイス 500", "ふかふかベッド 3,000 sale" }, items.Select(i =>
				string.Join(" ", Texts(i)) + (i.transform.Find("m_PickupIcon").gameObject.activeSelf ? " pickup" : "") + (i.transform.Find("m_SaleIcon").gameObject.activeSelf ? " sale" : "")));

			// Buying from the shop changes scene to RoomMain instead of buying in place.
			list.OnBuyButtonCallBack(eRoomObjectCategory.Bedding, 2);
			RunUntil(() => IsLoaded("RoomMain"));
			Assert.False(IsLoaded("RoomShopListUI"));
			RoomObjSelectWindow select = Screen<RoomUI>().SelectWindow;		// the room opens in Buy mode on it
			RunUntil(() => select.IsIdle());
			Assert.Equal(new[] { "WindowAnim", "m_TextAnim", "m_BuyButtonsAnim" }, Shown(select));
			Assert.Contains("ふかふかベッド", Texts(select));
			// The object being bought is already built in the room before the purchase.
			Assert.Contains("ふかふかベッド", RoomObjects(Find<RoomMain>()));
		}

		[Fact]
		public void Shop_BackWithoutChoosingGoesBackToTopThenToTown()
		{
			Load("ShopMain");
			Screen<RoomShopListUI>();
			ShopMain shop = Find<ShopMain>();
			Game.GlobalUI.OnClickBackButton();
			RunUntil(() => IsLoaded("TownMain"));
			// Back without a choice passes through the BackToTop state before town loads.
			Assert.Equal((int)ShopState.eStateID.BackToTop, shop.PrevStateID);
		}

		[Fact]
		public void Placement_HoldsAStoredObjectAtTheFirstFreeCellFlipsItAndTheServerKeepsItForTheNextRun()
		{
			RoomUI ui = StartRoom();
			// Desk ID 2 is the stored glass desk, managed ID 8.
			RoomObjSelectWindow select = Choose(ui, () => OpenList(ui.ObjListWindow, RoomObjListWindow.eMode.Have).OnPlacementButtonCallBack(eRoomObjectCategory.Desk, 2));
			Assert.Equal(new[] { "WindowAnim", "m_TextAnim", "m_EditButtonsAnim" }, Shown(select));
			Assert.Contains("ガラスの机", RoomObjects(Find<RoomMain>()));
			Press(select.OnClickFlipButton);
			Press(select.OnClickPlacementButton);
			// It takes the first free cell, 0,0; the flip makes its direction 1.
			Assert.Equal("0,0,1", Cell(8));
			Assert.Equal(new[] { "シンプルベッド" }, Rows(OpenList(ui.ObjListWindow, RoomObjListWindow.eMode.Have)));

			Game.GlobalUI.OnClickBackButton();
			RunUntil(() => IsLoaded("TownMain"));
			// Signing in again and reloading shows that the placement came from the server, not
			// from scene state.
			SignIn();
			SceneManager.LoadSceneAsync("RoomMain", LoadSceneMode.Single);
			Room();
			Assert.Contains("ガラスの机", RoomObjects(Find<RoomMain>()));
		}

		[Fact]
		public void Buy_SpendsTheGoldUnderANewIdAndPlacesItShortOfGoldOrPastTheLimitChangesNothing()
		{
			RoomUI ui = StartRoom();
			// 1000 gold is less than the 1500 price, so the first purchase is refused.
			ServerPlayer()["player"]["gold"] = 1000;
			RoomObjSelectWindow select = Choose(ui, () => OpenList(ui.ObjListWindow, RoomObjListWindow.eMode.Shop).OnBuyButtonCallBack(eRoomObjectCategory.Desk, 2));
			Assert.Equal(new[] { "WindowAnim", "m_TextAnim", "m_BuyButtonsAnim" }, Shown(select));
			Press(select.OnClickBuyButton);
			Assert.Contains("コインが不足しています。", Texts(Game.CmnMsgWindow));
			Game.CmnMsgWindow.OnClickButton(0);
			ServerPlayer()["player"]["gold"] = 50000;
			// A limit of 2 equals the two stored objects, so the second try is refused as full.
			ServerPlayer()["player"]["roomObjectLimit"] = 2;	// the seed stores 2
			Press(select.OnClickBuyButton);
			Assert.Contains("ルームオブジェクトの所持上限に達しています。", Texts(Game.CmnMsgWindow));
			Game.CmnMsgWindow.OnClickButton(0);
			// Neither refusal added an object: still eight.
			Assert.Equal(8, ServerPlayer()["playerRoomObjects"].Count());

			ServerPlayer()["player"]["roomObjectLimit"] = 100;
			Press(select.OnClickBuyButton);
			// 50000 - 1500 = 48500, on both the server and the client.
			Assert.Equal(48500L, (long)ServerPlayer()["player"]["gold"]);
			Assert.Equal(48500L, Game.UserDataMng.UserData.Gold);
			// The purchase is recorded under the next managed ID, 9, with object ID 2.
			Assert.Equal(2, (int)ServerPlayer()["playerRoomObjects"].Last(o => (long)o["managedRoomObjectId"] == 9)["roomObjectId"]);
			// An unflipped purchase is placed at 0,0 with direction 0.
			Assert.Equal("0,0,0", Cell(9));

			// put away, it is one row with the seed's stored one
			Press(() => Choose(ui, () => Find<RoomMain>().TapObject(9)).OnClickPutAwayButton());
			Assert.Null(Cell(9));
			// The put-away desk joins the stored one in a single row.
			Assert.Equal(new[] { "シンプルベッド", "ガラスの机" }, Rows(OpenList(ui.ObjListWindow, RoomObjListWindow.eMode.Have)));
		}

		[Fact]
		public void PlacedObject_TapShowsInfoMovesToAFreeCellOnlyCancelPutsItBackAndPutAwayStoresIt()
		{
			RoomUI ui = StartRoom();
			RoomMain room = Find<RoomMain>();
			RoomObjSelectWindow select = Choose(ui, () => room.TapObject(5));
			Assert.Equal(new[] { "WindowAnim", "m_TextAnim", "m_InfoButtonsAnim" }, Shown(select));
			Press(select.OnClickInfoButton);
			// The info message begins with the object's name and then its category.
			Assert.Equal(new[] { "木のイス", "イス" }, Texts(Game.CmnMsgWindow).Take(2));
			Game.CmnMsgWindow.OnClickButton(0);

			Press(select.OnClickMoveButton);
			// The held chair is dropped on the wooden desk's cell.
			room.MoveHeldObject(2, 3);		// 木の机's cell
			Press(select.OnClickPlacementButton);
			// The placement is refused: the button is disabled and the server still has the chair
			// at 3,3 with direction 1.
			Assert.False(CanPlace(select));
			Assert.Equal("3,3,1", Cell(5));
			room.MoveHeldObject(4, 4);
			Press(select.OnClickCancelButton);
			// Cancel returns the held chair to its last saved cell, 3,3, not to 4,4.
			Assert.Equal(new[] { 3, 3 }, new[] { room.Builder.GetPlacement(5).m_X, room.Builder.GetPlacement(5).m_Y });

			Choose(ui, () => room.TapObject(5));
			Press(select.OnClickMoveButton);
			room.MoveHeldObject(4, 4);
			Press(select.OnClickPlacementButton);
			// A move to a free cell is saved by the server.
			Assert.Equal("4,4,1", Cell(5));

			Press(() => Choose(ui, () => room.TapObject(5)).OnClickPutAwayButton());
			// Putting away removes the object from the server arrangement and the room, and adds
			// it to the stored list.
			Assert.Null(Cell(5));
			Assert.DoesNotContain("木のイス", RoomObjects(room));
			Assert.Contains("木のイス", Rows(OpenList(ui.ObjListWindow, RoomObjListWindow.eMode.Have)));
		}

		[Fact]
		public void Sell_AsksThenTheServerTakesOneStoredObjectForItsPriceButNoPlacedOne()
		{
			RoomUI ui = StartRoom();
			OpenList(ui.ObjListWindow, RoomObjListWindow.eMode.Have).OnSellButtonCallBack(eRoomObjectCategory.Bedding, 1);
			RunUntil(() => Game.CmnMsgWindow.IsActive());
			// The confirmation names the object, the count of one and a price of 300.
			Assert.Contains("シンプルベッドを1つ300コインで売却します。\nよろしいですか？", Texts(Game.CmnMsgWindow));
			Press(() => Game.CmnMsgWindow.OnClickButton(0));
			// Managed ID 7, the stored bed, is removed; 50000 + 300 = 50300 gold.
			Assert.Equal(new long[] { 1, 2, 3, 4, 5, 6, 8 }, ServerPlayer()["playerRoomObjects"].Select(o => (long)o["managedRoomObjectId"]));
			Assert.Equal(50300L, (long)ServerPlayer()["player"]["gold"]);
			Assert.Equal(50300L, Game.UserDataMng.UserData.Gold);
			Assert.Equal(new[] { "ガラスの机" }, Rows(OpenList(ui.ObjListWindow, RoomObjListWindow.eMode.Have)));

			// Every wooden desk is placed, so none is stored.
			ui.ObjListWindow.OnSellButtonCallBack(eRoomObjectCategory.Desk, 1);	// 木の机: placed only
			RunUntil(() => Game.CmnMsgWindow.IsActive());
			Press(() => Game.CmnMsgWindow.OnClickButton(0));
			// The sale is refused: a message window stays open and the server still holds seven
			// objects.
			Assert.True(Game.CmnMsgWindow.IsActive());
			Assert.Equal(7, ServerPlayer()["playerRoomObjects"].Count());
		}
	}
}
