/*
 * Sets the character list to view mode and always names the edit top as its default next state.
 */
namespace Star
{
	/// <summary>
	/// キャラ一覧(閲覧). キャラを選ぶとその詳細を開き、戻るボタンで閉じる. もう一度戻るボタンでトップへ.
	/// </summary>
	public class EditState_CharaListView : EditState_CharaListPartyEditBase
	{
		public EditState_CharaListView(EditMain owner) : base(owner) { }

		public override int GetStateID()
		{
			return EditMain.STATE_CHARALIST_VIEW;
		}

		public override int GetDefaultNextSceneState()
		{
			return EditMain.STATE_EDIT_TOP;
		}

		protected override void SetListEditMode()
		{
			m_Owner.CharaListUI.SetViewMode();
		}
	}
}
