/*
 * Drives the support party edit screen through its UI handlers against the fake server and checks
 * both the local user data and the server's player JSON. The screen is reached in two ways. From
 * EditMain it is an editable party with reset, member, weapon and name choices, and leaving sends
 * the edits. From the friend list it is a read-only view of a friend's lent party. The helpers
 * wait on frames until screens appear, so steps that open another screen are followed by Shown or
 * Screen before the next assertion.
 */
using System.Linq;
using Star.UI;
using Star.UI.Edit;
using Star.UI.Global;
using Star.UI.Menu;
using Star.UI.WeaponList;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Star.Tests
{
	public class SupportEditTests : GameTest
	{
		/// <summary>
		/// Boots the game, loads EditMain, runs one frame so the scene starts, then presses the top
		/// menu's support button and waits for the support screen.
		/// </summary>
		private SupportEditUI StartSupportEdit()
		{
			Assert.True(Host.Program.Boot());
			SceneManager.LoadSceneAsync("EditMain", LoadSceneMode.Single);
			Player.RunFrame();
			Screen<EditTopUI>().OnClickButton(EditTopUI.eButton.SupportEdit);
			return Shown<SupportEditUI>();
		}

		/// <summary>
		/// Waits until a component of the type exists. It then runs three more frames before
		/// finding it again, so that the screen's setup in those frames has run before callers read
		/// its texts or buttons.
		/// </summary>
		private static T Shown<T>() where T : Component
		{
			RunUntil(() => Find<T>() != null);
			Player.RunFrames(3);
			return Find<T>();
		}

		/// <summary>
		/// Collects the strings of the Text components under the component. By Unity's default,
		/// inactive children are skipped, so hidden labels do not count.
		/// </summary>
		private static string[] Texts(Component c) { return c.GetComponentsInChildren<UnityEngine.UI.Text>().Select(t => t.text).ToArray(); }

		/// <summary>
		/// Looks the group up again on every use, so it follows the group after the screen is
		/// rebuilt.
		/// </summary>
		private static SupportEditMainGroup Group { get { return Find<SupportEditMainGroup>(); } }

		/// <summary>
		/// Finds the reset button by its child name under the group.
		/// </summary>
		private static CustomButton ResetButton { get { return Group.transform.Find("m_ResetButton").GetComponent<CustomButton>(); } }

		/// <summary>
		/// Reads one support party's managed character IDs from the server's player JSON. It shows
		/// what was actually sent, not the local copy.
		/// </summary>
		private long[] ServerMembers(int party) { return ServerPlayer()["managedSupports"][party]["managedCharacterIds"].ToObject<long[]>(); }

		/// <summary>
		/// Opens the character list for a slot, picks a list entry, and waits to return to the
		/// support screen.
		/// </summary>
		private static void ChooseMember(int slot, int chara)
		{
			Group.OnClickCharaButton(slot);
			Screen<CharaListUI>().OnClickChara(chara);
			Shown<SupportEditUI>();
		}

		[Fact]
		public void Reset_AskedYesEmptiesTheSupportPartyNoKeepsIt()
		{
			SupportEditUI ui = StartSupportEdit();
			Assert.Contains("ランプ Lv.20/40", Texts(Group));
			Assert.Contains(Game.DbMng.GetTextCommon(eText_CommonDB.SupportEditMessage), Texts(Group));
			Assert.True(ResetButton.Interactable);
			// Button 1 answers no: the first member, managed ID 1, is still in place.
			ui.OnClickResetButton();
			Game.CmnMsgWindow.OnClickButton(1);
			Assert.Equal(1, Game.UserDataMng.UserSupportPartyDatas[0].GetMemberAt(0));
			// Button 0 answers yes: every slot becomes -1, the edit is marked dirty, and reset is
			// disabled now that there is nothing to clear.
			ui.OnClickResetButton();
			Game.CmnMsgWindow.OnClickButton(0);
			Assert.All(Game.UserDataMng.UserSupportPartyDatas[0].CharaMngIDs, id => Assert.Equal(-1, id));
			Assert.True(Game.GlobalParam.IsDirtyPartyEdit);
			Assert.False(ResetButton.Interactable);

			typeof(SupportEditUI).BaseType.GetField("m_PartyDetailGroupEx", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(ui, null);	// none, as the support screen may have
			Game.GlobalUI.OnClickBackButton();
			Screen<EditTopUI>();
			// The server's first party is also all -1 only after back, so the reset reaches the
			// server when the screen is left.
			Assert.All(ServerMembers(0), id => Assert.Equal(-1, id));
		}

		[Fact]
		public void MemberChoice_PutsTheCharaInThatPagesSlotAndBackSendsOnlyEdits()
		{
			StartSupportEdit();
			// The name is changed on the server side only. If leaving without an edit sent the
			// party, this name would be overwritten.
			ServerPlayer()["managedSupports"][0]["name"] = "サーバー";
			Game.GlobalUI.OnClickBackButton();	// no edit: nothing sent
			Screen<EditTopUI>().OnClickButton(EditTopUI.eButton.SupportEdit);
			Shown<SupportEditUI>();
			Assert.Equal("サーバー", (string)ServerPlayer()["managedSupports"][0]["name"]);

			ChooseMember(2, 3);	// an empty slot
			// The page indicator shows the first of two pages.
			Assert.Contains("1/2", Texts(Group));
			Assert.Contains("ソラ Lv.1/40", Texts(Group));
			Group.OnClickCharaButton(0);	// a member is replaced the same way
			Assert.Contains("ランプ Lv.20/40 コスト8 (選択中)", Texts(Screen<CharaListUI>()));
			Find<CharaListUI>().OnClickChara(4);
			Shown<SupportEditUI>();
			Find<PartyScroll>().OnClickPageSignal(1);
			ChooseMember(2, 3);
			Assert.Contains("2/2", Texts(Group));
			// The pick on the second page fills only that page's party, slot 2. Choice 3 ends up
			// as managed ID 4 here.
			Assert.Equal(new long[] { -1, -1, 4, -1, -1, -1, -1, -1 }, Game.UserDataMng.UserSupportPartyDatas[1].CharaMngIDs);

			Group.OnClickCharaButton(3);	// a shortcut from the list sends the edits first
			Screen<CharaListUI>();
			Game.GlobalUI.OnClickShortCutButton(GlobalUI.eShortCutButton.Gacha);
			RunUntil(() => IsLoaded("GachaMain"));
			Assert.Equal(new long[] { 5, 2, 4, -1, -1, -1, -1, -1 }, ServerMembers(0));
			Assert.Equal(new long[] { -1, -1, 4, -1, -1, -1, -1, -1 }, ServerMembers(1));
			Assert.Equal("サポート1", (string)ServerPlayer()["managedSupports"][0]["name"]);
		}

		[Fact]
		public void AfterAReset_AHoldOrAWeaponPressOpensOnceAndBackLeaves()
		{
			Assert.True(Host.Program.Boot());
			// Gives the second party a member in slot 0 before the scene loads, so that a member
			// can still be held and a weapon slot pressed on the second page after the first page
			// is reset.
			Game.UserDataMng.UserSupportPartyDatas[1].SetMemberAt(0, 1);
			SceneManager.LoadSceneAsync("EditMain", LoadSceneMode.Single);
			Player.RunFrame();
			Screen<EditTopUI>().OnClickButton(EditTopUI.eButton.SupportEdit);
			SupportEditUI ui = Shown<SupportEditUI>();
			ui.OnClickResetButton();
			Game.CmnMsgWindow.OnClickButton(0);
			Find<PartyScroll>().OnClickPageSignal(1);
			// Holding opens the detail, and the back press below closes it. The next assertion
			// checks that it did not open a second time.
			Group.OnHoldCharaButton(0);
			Game.GlobalUI.OnClickBackButton();
			Player.RunFrames(2);
			Assert.False(SingletonMonoBehaviour<CharaDetailPlayer>.Inst.IsOpen());
			Group.OnClickWeaponButton(0);
			Assert.True(WeaponListPlayer.Inst.IsOpen());
			Game.GlobalUI.OnClickBackButton();
			Player.RunFrames(2);
			// After the weapon list has closed, one more back leaves the support screen to the
			// edit top.
			Game.GlobalUI.OnClickBackButton();
			Screen<EditTopUI>();
		}

		[Fact]
		public void NameChange_NamesThePartyAndThePageAndTheSameNameJustCloses()
		{
			SupportEditUI ui = StartSupportEdit();
			ui.OnNameChangeButton();
			PartyEditPartyNameChangeGroup window = Find<PartyEditPartyNameChangeGroup>();
			// The window opens with the party's current name filled in.
			Assert.Equal("サポート1", window.GetInputFieldText());
			window.SetInputFieldText("Team2");
			ui.OnClickDecideNameChangeButton();
			Assert.Equal("Team2", Game.UserDataMng.UserSupportPartyDatas[0].PartyName);
			Assert.Contains("Team2", Texts(Group));
			Assert.Null(Find<PartyEditPartyNameChangeGroup>());

			ui.OnNameChangeButton();
			// Deciding without changing the name just closes the window.
			ui.OnClickDecideNameChangeButton();
			Assert.Null(Find<PartyEditPartyNameChangeGroup>());
			Game.GlobalUI.OnClickBackButton();
			Screen<EditTopUI>();
			// The new name reaches the server when the screen is left.
			Assert.Equal("Team2", (string)ServerPlayer()["managedSupports"][0]["name"]);
		}

		[Fact]
		public void Weapon_OpensTheClassWeaponsAndTheChoiceShowsOnThePageOrSaysThereIsNone()
		{
			StartSupportEdit();
			Group.OnClickWeaponButton(0);
			Assert.True(WeaponListPlayer.Inst.IsOpen());
			// Picking the first weapon in the list closes the list after two frames and stores
			// weapon ID 1 in the first slot.
			WeaponListPlayer.Inst.OnClickWeapon(0);
			Player.RunFrames(2);
			Assert.False(WeaponListPlayer.Inst.IsOpen());
			Assert.Equal(1, Game.UserDataMng.UserSupportPartyDatas[0].GetWeaponAt(0));
			Assert.Contains(Texts(Group), t => t.StartsWith("ランプ") && t.EndsWith(Game.DbMng.WeaponListDB.GetParam(1).m_WeaponName));

			Group.OnClickWeaponButton(1);	// a Magician: no weapon of that class
			Assert.False(WeaponListPlayer.Inst.IsOpen());
			// Instead of the list, the common message window opens with the no-class-weapon title
			// as its first text.
			Assert.Equal(Game.DbMng.GetTextCommon(eText_CommonDB.PartyEditNotHaveClassWeaponTitle), Texts(Game.CmnMsgWindow)[0]);
		}

		[Fact]
		public void CharaDetail_HoldingAMemberShowsItsFriendshipAndBackReturns()
		{
			StartSupportEdit();
			// Holding an empty slot opens no detail.
			Group.OnHoldCharaButton(5);	// empty: nothing
			Player.RunFrames(2);
			Assert.False(SingletonMonoBehaviour<CharaDetailPlayer>.Inst.IsOpen());
			Group.OnHoldCharaButton(0);
			Assert.True(SingletonMonoBehaviour<CharaDetailPlayer>.Inst.IsOpen());
			Assert.Contains(Texts(SingletonMonoBehaviour<CharaDetailPlayer>.Inst), t => t.StartsWith("絆 "));
			// The first back closes only the detail, and the support screen stays. The second back
			// leaves it.
			Game.GlobalUI.OnClickBackButton();
			Player.RunFrames(2);
			Assert.False(SingletonMonoBehaviour<CharaDetailPlayer>.Inst.IsOpen());
			Assert.NotNull(Find<SupportEditUI>());
			Game.GlobalUI.OnClickBackButton();
			Screen<EditTopUI>();
		}

		[Fact]
		public void FriendSupport_TheFriendListShowsTheirLentPartyADetailAndBackStepsOut()
		{
			Assert.True(Host.Program.Boot());
			SceneManager.LoadSceneAsync("MenuMain", LoadSceneMode.Single);
			Player.RunFrame();
			Screen<MenuTopUI>().OnClickButton(MenuTopUI.eButton.Friend);
			MenuFriendUI friends = Screen<MenuFriendUI>();
			// Waits until the friend list has built its three text entries, which shows the
			// friends have loaded.
			RunUntil(() => Texts(friends).Length == 3);
			// Keeps the friend list's back handler so it can be checked that opening the support
			// view puts it back afterwards.
			var saved = Game.GlobalUI.GetBackButtonCallBack();
			friends.OnClickSupportButton(0);
			Shown<SupportEditUI>();
			// In view mode the reset button is hidden.
			Assert.False(ResetButton.gameObject.activeSelf);
			// Empty strings are dropped, so the order is the message, the party title, then one
			// line per slot. An empty lent slot shows "-".
			string[] texts = Texts(Group).Where(t => t != "").ToArray();
			Assert.Equal(Game.DbMng.GetTextCommon(eText_CommonDB.SupportEditFriendSupportMessage), texts[0]);
			Assert.Equal(new[] { "アリスのサポート", "クレア Lv.60/80 祈りのロッド", "ランプ Lv.35/40 アイアンソード", "-" }, texts.Skip(1).Take(4));
			// Five slots show as locked, which fills out the eight slots of a party after three
			// lent ones.
			Assert.Equal(5, texts.Count(t => t == "ロック"));	// past her 3 lent slots
			Group.OnClickCharaButton(0);	// in View mode a chara opens its detail
			Assert.True(SingletonMonoBehaviour<CharaDetailPlayer>.Inst.IsOpen());
			Assert.Contains("クレア Lv.60/80", Texts(SingletonMonoBehaviour<CharaDetailPlayer>.Inst));
			Game.GlobalUI.OnClickBackButton();
			Player.RunFrames(2);
			Assert.False(SingletonMonoBehaviour<CharaDetailPlayer>.Inst.IsOpen());
			Game.GlobalUI.OnClickBackButton();
			RunUntil(() => !SingletonMonoBehaviour<SupportEditPlayer>.Inst.IsOpen());
			// Closing the view restores the friend list's own back handler, and the friend menu
			// has not ended.
			Assert.Same(saved, Game.GlobalUI.GetBackButtonCallBack());
			Assert.False(friends.IsMenuEnd());
			// This back now belongs to the friend list and returns to the menu top.
			Game.GlobalUI.OnClickBackButton();
			Screen<MenuTopUI>().OnClickButton(MenuTopUI.eButton.Friend);

			friends = Screen<MenuFriendUI>();
			RunUntil(() => Texts(friends).Length == 3);
			friends.OnClickSupportButton(1);
			Shown<SupportEditUI>();
			Assert.Equal(new[] { "ボブのサポート", "きらら Lv.8/40", "-" }, Texts(Group).Where(t => t != "").Skip(1).Take(3));
			Game.GlobalUI.OnClickShortCutButton(GlobalUI.eShortCutButton.Gacha);	// handed on to the friend list: the menu ends
			RunUntil(() => IsLoaded("GachaMain"));
		}

		[Fact]
		public void VoiceNameField_PutsItsHeadingBeforeTheName()
		{
			Assert.True(Host.Program.Boot());
			var field = LoadScene("SelectedCharaInfoCharacterVoiceNameField").GetComponent<SelectedCharaInfoCharacterVoiceNameField>();
			field.SetCharacterVoiceName("星野");
			Assert.Contains(Game.DbMng.GetTextCommon(eText_CommonDB.ProfileProfileCharacterVoiceTextHead) + "星野", Texts(field));
		}
	}
}
