/*
 * Base for battle scene states, holding the BattleMain that owns each state.
 */
namespace Star
{
	/// <summary>
	/// バトルシーンのステートの基底.
	/// </summary>
	public abstract class BattleState : GameStateBase
	{
		protected BattleMain m_Owner;

		public BattleState(BattleMain owner)
		{
			m_Owner = owner;
		}
	}
}
