/*
 * Base for edit-scene states, keeping the EditMain that owns them.
 */
namespace Star
{
	/// <summary>
	/// 編成シーンのステートの基底.
	/// </summary>
	public abstract class EditState : GameStateBase
	{
		protected EditMain m_Owner;

		public EditState(EditMain owner)
		{
			m_Owner = owner;
		}
	}
}
