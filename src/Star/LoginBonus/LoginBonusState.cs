/*
 * Base for login bonus scene states; it holds the owning LoginBonusMain for subclasses.
 */
namespace Star
{
	/// <summary>
	/// ログインボーナスシーンのステートの基底.
	/// </summary>
	public abstract class LoginBonusState : GameStateBase
	{
		protected LoginBonusMain m_Owner;

		public LoginBonusState(LoginBonusMain owner)
		{
			m_Owner = owner;
		}
	}
}
