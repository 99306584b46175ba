/*
 * Base for menu scene states; it gives each subclass its owning MenuMain.
 */
namespace Star
{
	/// <summary>
	/// メニューシーンのステートの基底.
	/// </summary>
	public abstract class MenuState : GameStateBase
	{
		protected MenuMain m_Owner;

		public MenuState(MenuMain owner)
		{
			m_Owner = owner;
		}
	}
}
