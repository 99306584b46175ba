/*
 * Same flow as the party list, but aimed at the support party at SelectedSupportPartyIndex: the
 * list is set to that party's member slot, SELECT writes the chosen character's managed ID there
 * and sets IsDirtyPartyEdit, and the state IDs point to the support states.
 */
namespace Star
{
	/// <summary>
	/// サポート編成キャラリスト. 選んだキャラを、選んでいたサポートパーティのスロットに入れる.
	/// </summary>
	public class EditState_CharaListSupportEdit : EditState_CharaListPartyEditBase
	{
		public EditState_CharaListSupportEdit(EditMain owner) : base(owner) { }

		public override int GetStateID()
		{
			return EditMain.STATE_CHARALIST_SUPPORT_EDIT;
		}

		public override int GetDefaultNextSceneState()
		{
			return EditMain.STATE_SUPPORT_EDIT;
		}

		protected override void SetListEditMode()
		{
			GameGlobalParameter param = SingletonMonoBehaviour<GameSystem>.Inst.GlobalParam;
			m_Owner.CharaListUI.SetPartyEditMode(EditUtility.GetSupportPartyUserSupportPartyData(param.SelectedSupportPartyIndex), param.SelectedPartyMemberIndex);
		}

		protected override void OnStateUpdateMainOnClickButton()
		{
			if (m_Owner.CharaListUI.SelectButton != Star.UI.Edit.CharaListUI.eButton.SELECT)
			{
				return;
			}
			GameGlobalParameter param = SingletonMonoBehaviour<GameSystem>.Inst.GlobalParam;
			EditUtility.GetSupportPartyUserSupportPartyData(param.SelectedSupportPartyIndex).SetMemberAt(param.SelectedPartyMemberIndex, m_Owner.CharaListUI.SelectCharaMngID);
			param.IsDirtyPartyEdit = true;
		}

		// ショートカットで抜ける時は、未送信のサポート編成を送ってから.
		protected override void OnClickBackButton(bool isCallFromShortCut)
		{
			// Only a shortcut exit waits for the send. A plain back runs the base handling at once
			// even with unsent edits, and with a clean flag the shortcut exits without a request.
			if (isCallFromShortCut && SingletonMonoBehaviour<GameSystem>.Inst.GlobalParam.IsDirtyPartyEdit)
			{
				m_Owner.Request_SupportPartySetAll(() => base.OnClickBackButton(true));
			}
			else
			{
				base.OnClickBackButton(isCallFromShortCut);
			}
		}
	}
}
