/*
 * Base for the gacha scene states; it keeps the owning GachaMain.
 */
namespace Star
{
	/// <summary>
	/// ガチャシーンのステートの基底.
	/// </summary>
	public abstract class GachaState : GameStateBase
	{
		protected GachaMain m_Owner;

		public GachaState(GachaMain owner)
		{
			m_Owner = owner;
		}
	}
}
