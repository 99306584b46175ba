namespace Star.UI.Menu
{
	/// <summary>
	/// ライブラリの用語集画面.
	/// </summary>
	public class MenuLibraryWordUI : MenuUIBase
	{
		public enum eMode
		{
		}
	}
}
