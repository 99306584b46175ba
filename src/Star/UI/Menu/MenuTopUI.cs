/*
 * Top menu: Setup clears the choice to None, and a button click records its choice and plays out,
 * so callers read SelectButton once IsMenuEnd turns true.
 */
namespace Star.UI.Menu
{
	/// <summary>
	/// メニューのトップ画面. 押されたボタンを記録してアウトする.
	/// </summary>
	public class MenuTopUI : MenuUIBase
	{
		public enum eButton
		{
			None = -1,
			UserInfo,
			Friend,
			Library,
			Help,
			Option,
			Notification,
			OfficialSite,
			Twitter,
			Title,
			PlayerMoveConfiguration,
			PurchaseHistory,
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
