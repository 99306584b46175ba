/*
 * The base for per-scene states and the shared End state ID. GameStateMain calls OnStateEnter
 * once, then OnStateUpdate every frame, then OnStateExit and OnDispose when it switches states.
 */
namespace Star
{
	// 各シーン共通のステート.
	public enum eState
	{
		/// <summary>
		/// This value is the ID of every scene's final state, through GameStateMain's constants.
		/// </summary>
		End = int.MaxValue - 1,		// シーン終了.
	}

	/// <summary>
	/// シーンのステート. OnStateUpdate は次のステートIDを返す(変更なしは -1).
	/// </summary>
	public abstract class GameStateBase
	{
		protected int m_NextState = -1;

		public abstract int GetStateID();

		public virtual void OnStateEnter()
		{
		}

		public virtual void OnStateExit()
		{
		}

		public virtual void OnDispose()
		{
		}

		public abstract int OnStateUpdate();

		// 戻るボタン(ショートカットからの場合は isCallFromShortCut).
		protected virtual void OnClickBackButton(bool isCallFromShortCut)
		{
		}
	}
}
