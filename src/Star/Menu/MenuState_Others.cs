/*
 * Menu states with no screen. Each one only reports its own ID from GetStateID and returns
 * STATE_MENU_TOP from OnStateUpdate, with no enter or dispose work. The state machine therefore
 * switches back to the top menu on the first update. All nine have this same shape and differ only
 * in the ID they report.
 */
namespace Star
{
	// MenuMain.ChangeState が名指しするが画面の無いステート: そのままトップへ戻る.

	public class MenuState_UserInfomation : MenuState
	{
		public MenuState_UserInfomation(MenuMain owner) : base(owner) { }
		public override int GetStateID() { return MenuMain.STATE_MENU_USERINFO; }
		public override int OnStateUpdate() { return MenuMain.STATE_MENU_TOP; }
	}

	/// <summary>
	/// Target of the top menu's Library button. The three library sub-states below behave the same
	/// way.
	/// </summary>
	public class MenuState_Library : MenuState
	{
		public MenuState_Library(MenuMain owner) : base(owner) { }
		public override int GetStateID() { return MenuMain.STATE_MENU_LIBRARY; }
		public override int OnStateUpdate() { return MenuMain.STATE_MENU_TOP; }
	}

	/// <summary>
	/// Target of the top menu's Option button.
	/// </summary>
	public class MenuState_Option : MenuState
	{
		public MenuState_Option(MenuMain owner) : base(owner) { }
		public override int GetStateID() { return MenuMain.STATE_MENU_OPTION; }
		public override int OnStateUpdate() { return MenuMain.STATE_MENU_TOP; }
	}

	/// <summary>
	/// Target of the top menu's Notification button.
	/// </summary>
	public class MenuState_Notification : MenuState
	{
		public MenuState_Notification(MenuMain owner) : base(owner) { }
		public override int GetStateID() { return MenuMain.STATE_MENU_NOTIFICATION; }
		public override int OnStateUpdate() { return MenuMain.STATE_MENU_TOP; }
	}

	/// <summary>
	/// None of the top menu's buttons map to this ID; it returns to the top like the rest.
	/// </summary>
	public class MenuState_LibraryTitle : MenuState
	{
		public MenuState_LibraryTitle(MenuMain owner) : base(owner) { }
		public override int GetStateID() { return MenuMain.STATE_MENU_LIBRARY_TITLE; }
		public override int OnStateUpdate() { return MenuMain.STATE_MENU_TOP; }
	}

	public class MenuState_LibraryEvent : MenuState
	{
		public MenuState_LibraryEvent(MenuMain owner) : base(owner) { }
		public override int GetStateID() { return MenuMain.STATE_MENU_LIBRARY_EVENT; }
		public override int OnStateUpdate() { return MenuMain.STATE_MENU_TOP; }
	}

	public class MenuState_LibraryOriginalChara : MenuState
	{
		public MenuState_LibraryOriginalChara(MenuMain owner) : base(owner) { }
		public override int GetStateID() { return MenuMain.STATE_MENU_LIBRARY_ORIGINALCHARA; }
		public override int OnStateUpdate() { return MenuMain.STATE_MENU_TOP; }
	}

	/// <summary>
	/// Target of the top menu's PlayerMoveConfiguration button.
	/// </summary>
	public class MenuState_PlayerMoveConfiguration : MenuState
	{
		public MenuState_PlayerMoveConfiguration(MenuMain owner) : base(owner) { }
		public override int GetStateID() { return MenuMain.STATE_MENU_PLAYER_MOVE_CONFIGURATION; }
		public override int OnStateUpdate() { return MenuMain.STATE_MENU_TOP; }
	}

	/// <summary>
	/// Target of the top menu's PurchaseHistory button.
	/// </summary>
	public class MenuState_PurchaseHistory : MenuState
	{
		public MenuState_PurchaseHistory(MenuMain owner) : base(owner) { }
		public override int GetStateID() { return MenuMain.STATE_MENU_PURCHASE_HISTORY; }
		public override int OnStateUpdate() { return MenuMain.STATE_MENU_TOP; }
	}
}
