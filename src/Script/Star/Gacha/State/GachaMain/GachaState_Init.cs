/*
 * Starts the gacha scene as a step machine. It waits for GameSystem to be available, opens the
 * common background and requests the gacha list. It waits for both to finish, closes the loading
 * UI, and moves to the main state once the close completes.
 */
using Star.UI.BackGround;

namespace Star
{
	/// <summary>
	/// ガチャシーンの初期化. 背景を出し、ガチャ一覧を読み、ローディングを閉じてメインへ.
	/// </summary>
	public class GachaState_Init : GachaState
	{
		private enum eStep
		{
			None = -1,
			First = 0,
			Load_Wait,
			End,
		}

		private eStep m_Step = eStep.None;
		/// <summary>
		/// Set by the Request_GachaGetAll callback; Load_Wait polls it.
		/// </summary>
		private bool m_IsLoaded;

		public GachaState_Init(GachaMain owner) : base(owner) { }

		public override int GetStateID()
		{
			return GachaMain.STATE_INIT;
		}

		public override void OnStateEnter()
		{
			m_Step = eStep.First;
		}

		public override int OnStateUpdate()
		{
			GameSystem gameSystem = SingletonMonoBehaviour<GameSystem>.Inst;
			switch (m_Step)
			{
				case eStep.First:
					// Stays in First, retrying each frame, until GameSystem exists and is
					// available.
					if (gameSystem == null || !gameSystem.IsAvailable())
					{
						break;
					}
					gameSystem.BackGroundManager.Open(UIBackGroundManager.eBackGroundOrderID.Low, UIBackGroundManager.eBackGroundID.Common, false);
					gameSystem.Gacha.Request_GachaGetAll(() => m_IsLoaded = true);
					m_Step = eStep.Load_Wait;
					break;

				case eStep.Load_Wait:
					// Both the gacha list response and every background load must be done before
					// the loading UI closes.
					if (!m_IsLoaded || gameSystem.BackGroundManager.IsLoadingAny())
					{
						break;
					}
					gameSystem.LoadingUI.Close();
					m_Step = eStep.End;
					break;

				case eStep.End:
					// STATE_MAIN is returned only after the loading UI reports complete; until
					// then -1 keeps this state.
					if (!gameSystem.LoadingUI.IsComplete())
					{
						break;
					}
					m_Step = eStep.None;
					return GachaMain.STATE_MAIN;
			}
			return -1;
		}
	}
}
