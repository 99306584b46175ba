/*
 * Sets the character list to upgrade mode and, on any button, records the chosen managed ID as
 * SelectedCharaMngID. The next state is the upgrade screen after SELECT and the edit top
 * otherwise.
 */
namespace Star
{
	/// <summary>
	/// 強化キャラリスト. 選んだキャラの強化へ. 戻るボタンはトップへ.
	/// </summary>
	public class EditState_CharaListUpgrade : EditState_CharaListPartyEditBase
	{
		public EditState_CharaListUpgrade(EditMain owner) : base(owner) { }

		public override int GetStateID()
		{
			return EditMain.STATE_CHARALIST_UPGRADE;
		}

		public override int GetDefaultNextSceneState()
		{
			return m_Owner.CharaListUI.SelectButton == Star.UI.Edit.CharaListUI.eButton.SELECT ? EditMain.STATE_UPGRADE : EditMain.STATE_EDIT_TOP;
		}

		protected override void SetListEditMode()
		{
			m_Owner.CharaListUI.SetUpgradeMode();
		}

		protected override void OnStateUpdateMainOnClickButton()
		{
			SingletonMonoBehaviour<GameSystem>.Inst.GlobalParam.SelectedCharaMngID = m_Owner.CharaListUI.SelectCharaMngID;
		}
	}
}
