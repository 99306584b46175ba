/*
 * On the SELECT button only, puts the chosen character's managed ID into the selected member slot
 * of the party at LocalSaveData's SelectedPartyIndex and sets IsDirtyPartyEdit. Other buttons
 * leave the party untouched here.
 */
namespace Star
{
	/// <summary>
	/// 編成キャラリスト. 選んだキャラを、選んでいたパーティのスロットに入れる.
	/// </summary>
	public class EditState_CharaListPartyEdit : EditState_CharaListPartyEditBase
	{
		public EditState_CharaListPartyEdit(EditMain owner) : base(owner) { }

		protected override void OnStateUpdateMainOnClickButton()
		{
			if (m_Owner.CharaListUI.SelectButton != Star.UI.Edit.CharaListUI.eButton.SELECT)
			{
				return;
			}
			GameGlobalParameter param = SingletonMonoBehaviour<GameSystem>.Inst.GlobalParam;
			UserBattlePartyData party = SingletonMonoBehaviour<GameSystem>.Inst.UserDataMng.UserBattlePartyDatas[LocalSaveData.Inst.SelectedPartyIndex];
			party.SetMemberAt(param.SelectedPartyMemberIndex, m_Owner.CharaListUI.SelectCharaMngID);
			param.IsDirtyPartyEdit = true;
		}
	}
}
