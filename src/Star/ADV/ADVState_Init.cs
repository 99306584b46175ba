/*
 * First ADV scene state. It waits until the game system is available, starts the ADV whose ID is
 * in GlobalParam, and closes the loading UI. Once the close completes, it returns STATE_PLAY.
 */
namespace Star
{
	/// <summary>
	/// ADVの初期化. GlobalParam のADVを再生し始め、ローディングを閉じてプレイへ.
	/// </summary>
	public class ADVState_Init : ADVState
	{
		private enum eStep
		{
			None = -1,
			First = 0,
			End,
		}

		private eStep m_Step = eStep.None;

		public ADVState_Init(ADVMain owner) : base(owner) { }

		public override int GetStateID()
		{
			return ADVMain.STATE_INIT;
		}

		public override void OnStateEnter()
		{
			m_Step = eStep.First;
		}

		public override int OnStateUpdate()
		{
			switch (m_Step)
			{
				case eStep.First:
					// Retries on every update until the game system exists and reports itself
					// available.
					if (GameSystem.Inst == null || !GameSystem.Inst.IsAvailable())
					{
						break;
					}
					m_Owner.Player.Play(GameSystem.Inst.GlobalParam.AdvID);
					GameSystem.Inst.LoadingUI.Close();
					m_Step = eStep.End;
					break;

				case eStep.End:
					if (GameSystem.Inst.LoadingUI.IsComplete())
					{
						m_Step = eStep.None;
						return ADVMain.STATE_PLAY;
					}
					break;
			}
			// Returned while waiting. Only the End step yields another state ID.
			return -1;
		}
	}
}
