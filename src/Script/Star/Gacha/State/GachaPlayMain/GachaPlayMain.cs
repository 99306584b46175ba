using Galvitia;

namespace Star
{
	public class GachaPlayMain : GameStateMain
	{
		/// ステート：メインループ.
		public const int STATE_MAIN = 1;

		/// ガチャプレイ演出のシーン管理クラス
		private GachaPlayScene m_GachaPlayScene;

		/// <summary>
		/// ガチャプレイ演出のシーン管理クラスアクセス用プロパティ
		/// </summary>
		/// <value>ドラゴンガチャプレイ演出のシーン管理クラス</value>
		public GachaPlayScene GachaPlayScene{
			get{
				return m_GachaPlayScene; 
			}
			set{ 
				m_GachaPlayScene = value; 
			}
		}

		/// <summary>
		/// Start is called on the frame when a script is enabled just before
		/// any of the Update methods is called the first time.
		/// </summary>
		private void Start()
		{
			SetNextState(STATE_MAIN);
		}

		private void OnDestroy()
		{
			m_GachaPlayScene = null;
		}

		/// <summary>
		/// Update is called every frame, if the MonoBehaviour is enabled.
		/// </summary>
		protected override void Update()
		{
			// The play scene advances before the state update runs in the same frame.
			if(m_GachaPlayScene != null){
				m_GachaPlayScene.Update();
			}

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
			// The switch uses m_NextStateID, not the stateID argument. Any other ID yields null.
			switch(m_NextStateID){
				case STATE_MAIN:
					return new GachaPlayState_Main(this);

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
			if(m_GachaPlayScene != null){
				m_GachaPlayScene.Destroy();
			}
		}

		public override bool IsCompleteDestroy()
		{
			// Destruction counts as complete when no scene exists or the scene reports it has
			// finished.
			if(m_GachaPlayScene != null && !m_GachaPlayScene.IsCompleteDestroy()){
				return false;
			}

			return true;
		}
	}
}
