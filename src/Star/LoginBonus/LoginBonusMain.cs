/*
 * Login bonus scene controller. On Start it closes the loading screen. If the login manager says
 * the bonus call is still due, it fetches the bonus first. It then moves to the main state, and
 * ChangeState builds the state object for that ID.
 */
namespace Star
{
	/// <summary>
	/// ログインボーナスシーンのメイン. 画面を閉じるとタウンへ.
	/// </summary>
	public class LoginBonusMain : GameStateMain
	{
		public const int STATE_MAIN = 0;	// ログインボーナス画面.

		// 画面のステートはデータを渡さずローディングも閉じないので、ここでローディングを閉じ、
		// サインイン後まだ取得していなければボーナスを取得してから画面へ(画面はログインマネージャーの持つボーナスを出す).
		private void Start()
		{
			LoginManager loginManager = SingletonMonoBehaviour<GameSystem>.Inst.LoginManager;
			SingletonMonoBehaviour<GameSystem>.Inst.LoadingUI.Close();
			if (loginManager.IsLoginBonusCall())
			{
				loginManager.Request_LoginBonus(() => this.SetNextState(STATE_MAIN), true);
			}
			else
			{
				this.SetNextState(STATE_MAIN);
			}
		}

		public override GameStateBase ChangeState(int stateID)
		{
			// The choice is made from m_NextStateID. Any ID other than the two cases returns null.
			switch (this.m_NextStateID)
			{
				case STATE_MAIN:
					return new LoginBonusState_Main(this);

				case STATE_FINAL:
					return new CommonState_Final(this);
			}
			return null;
		}
	}
}
