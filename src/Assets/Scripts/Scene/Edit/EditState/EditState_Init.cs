/*
 * Waits for the game system, opens the edit background, waits for it and for the loading screen to
 * close, then moves to the edit top. It advances one step per update and returns -1 until then.
 */
using Star.UI.BackGround;

namespace Star
{
	/// <summary>
	/// 編成シーンの初期化. 背景を出し、ローディングを閉じてトップへ.
	/// </summary>
	public class EditState_Init : EditState
	{
		private enum eStep
		{
			None = -1,
			First = 0,
			Load_WaitBG,
			End,
		}

		private eStep m_Step = eStep.None;

		public EditState_Init(EditMain owner) : base(owner) { }

		public override int GetStateID()
		{
			return EditMain.STATE_INIT;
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
					// The state keeps waiting here until GameSystem exists and is available.
					if (SingletonMonoBehaviour<GameSystem>.Inst == null || !SingletonMonoBehaviour<GameSystem>.Inst.IsAvailable())
					{
						break;
					}
					SingletonMonoBehaviour<GameSystem>.Inst.BackGroundManager.Open(UIBackGroundManager.eBackGroundOrderID.Low, UIBackGroundManager.eBackGroundID.Edit, false);
					m_Step = eStep.Load_WaitBG;
					break;

				case eStep.Load_WaitBG:
					// The loading screen is closed only after every background load has finished.
					if (SingletonMonoBehaviour<GameSystem>.Inst.BackGroundManager.IsLoadingAny())
					{
						break;
					}
					SingletonMonoBehaviour<GameSystem>.Inst.LoadingUI.Close();
					m_Step = eStep.End;
					break;

				case eStep.End:
					// The top state starts only once the loading UI reports complete.
					if (!SingletonMonoBehaviour<GameSystem>.Inst.LoadingUI.IsComplete())
					{
						break;
					}
					m_Step = eStep.None;
					return EditMain.STATE_EDIT_TOP;
			}
			return -1;
		}
	}
}
