using Galvitia;

namespace Star {
	/// <summary>
	/// Starts in STATE_INIT (set in Start), then STATE_MAIN, then STATE_FINAL.
	/// </summary>
	public class GachaMain : GameStateMain {
		/// ステート：初期化.
		public const int STATE_INIT = 0;

		/// ステート：メインループ.
		public const int STATE_MAIN = 1;

		/// <summary>
		/// Start is called on the frame when a script is enabled just before
		/// any of the Update methods is called the first time.
		/// </summary>
		private void Start() {
			// 初期化から.
			SetNextState(STATE_INIT);
		}

		/// <summary>
		/// Update is called every frame, if the MonoBehaviour is enabled.
		/// </summary>
		protected override void Update() {
			base.Update();
		}

		/// <summary>
		/// ステートを変更する.
		/// </summary>
		/// <remarks>
		/// 継承先でチェックしたい場合はオーバーロードする.
		/// </remarks>
		/// <returns>The state.</returns>
		/// <param name="stateID">State I.</param>
		public override GameStateBase ChangeState(int stateID)
		{
			// Selects by m_NextStateID, ignoring stateID. Unknown IDs return null.
			switch(m_NextStateID){
				case STATE_INIT:
					return new GachaState_Init(this);
				case STATE_MAIN:
					return new GachaState_Main(this);
				case GameStateMain.STATE_FINAL:
					return new CommonState_Final(this);
			}

			return null;
		}

		/// <summary>
		/// 破棄をリクエストする.
		/// </summary>
		public override void Destroy()
		{
			Star.GameSystem gameSys = GameSystem.Inst;

			// 背景削除.
			gameSys.BackGroundManager.Close(Star.UI.BackGround.UIBackGroundManager.eBackGroundOrderID.Low);
		}

		public override bool IsCompleteDestroy()
		{
			return true;
		}
	}
}
