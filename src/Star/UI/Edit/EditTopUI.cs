/*
 * Edit menu top screen. Setup clears the choice to None, and a button click records the pressed
 * eButton and plays out so the owner can read SelectButton.
 */
namespace Star.UI.Edit
{
	/// <summary>
	/// 編成のトップ画面. 押されたボタンを記録してアウトする.
	/// </summary>
	public class EditTopUI : MenuUIBase
	{
		public enum eButton
		{
			None = -1,
			PartyEdit,
			SupportEdit,
			MasterEquip,
			Upgrade,
			LimitBreak,
			Evolution,
			CharaListView,
		}

		public eButton SelectButton { get; private set; }

		public override void Setup()
		{
			base.Setup();
			SelectButton = eButton.None;
		}

		public void OnClickButton(eButton button)
		{
			SelectButton = button;
			PlayOut();
		}
	}
}
