namespace Star
{
	// EditMain.ChangeState が名指しするが画面の無いステート: そのままトップか、元のキャラリストへ戻る.

	public class EditState_CharaListUpgrade : EditState
	{
		public EditState_CharaListUpgrade(EditMain owner) : base(owner) { }
		public override int GetStateID() { return EditMain.STATE_CHARALIST_UPGRADE; }
		public override int OnStateUpdate() { return EditMain.STATE_EDIT_TOP; }
	}

	public class EditState_Upgrade : EditState
	{
		public EditState_Upgrade(EditMain owner) : base(owner) { }
		public override int GetStateID() { return EditMain.STATE_UPGRADE; }
		public override int OnStateUpdate() { return EditMain.STATE_CHARALIST_UPGRADE; }
	}

	public class EditState_UpgradeResult : EditState
	{
		public EditState_UpgradeResult(EditMain owner) : base(owner) { }
		public override int GetStateID() { return EditMain.STATE_UPGRADE_RESULT; }
		public override int OnStateUpdate() { return EditMain.STATE_CHARALIST_UPGRADE; }
	}

	public class EditState_Evolution : EditState
	{
		public EditState_Evolution(EditMain owner) : base(owner) { }
		public override int GetStateID() { return EditMain.STATE_EVOLUTION; }
		public override int OnStateUpdate() { return EditMain.STATE_CHARALIST_EVOLUTION; }
	}

	public class EditState_EvolutionResult : EditState
	{
		public EditState_EvolutionResult(EditMain owner) : base(owner) { }
		public override int GetStateID() { return EditMain.STATE_EVOLUTION_RESULT; }
		public override int OnStateUpdate() { return EditMain.STATE_CHARALIST_EVOLUTION; }
	}

	public class EditState_CharaListView : EditState
	{
		public EditState_CharaListView(EditMain owner) : base(owner) { }
		public override int GetStateID() { return EditMain.STATE_CHARALIST_VIEW; }
		public override int OnStateUpdate() { return EditMain.STATE_EDIT_TOP; }
	}
}
