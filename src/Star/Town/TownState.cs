/*
 * Base of the town states; keeps the TownMain that created them.
 */
namespace Star
{
	/// <summary>
	/// タウンシーンのステートの基底.
	/// </summary>
	public abstract class TownState : GameStateBase
	{
		protected TownMain m_Owner;

		public TownState(TownMain owner)
		{
			m_Owner = owner;
		}
	}
}
