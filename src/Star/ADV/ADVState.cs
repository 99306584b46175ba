/*
 * Base for ADV scene states, giving each state the ADVMain that owns it.
 */
namespace Star
{
	/// <summary>
	/// ADVシーンのステートの基底.
	/// </summary>
	public abstract class ADVState : GameStateBase
	{
		protected ADVMain m_Owner;

		public ADVState(ADVMain owner)
		{
			m_Owner = owner;
		}
	}
}
