namespace Star.UI.Menu
{
	/// <summary>
	/// ヘルプ画面.
	/// </summary>
	public class MenuHelpUI : MenuUIBase
	{
	}
}
