/*
 * Base for the gacha play scene states; it keeps the owning GachaPlayMain.
 */
namespace Star
{
	/// <summary>
	/// ガチャ演出シーンのステートの基底.
	/// </summary>
	public abstract class GachaPlayState : GameStateBase
	{
		protected GachaPlayMain m_Owner;

		public GachaPlayState(GachaPlayMain owner)
		{
			m_Owner = owner;
		}
	}
}
