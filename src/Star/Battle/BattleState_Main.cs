/*
 * Starts and watches a battle: it waits for GameSystem to become available, wakes BattleSystem
 * once, then polls every frame until the battle finishes and hands over to STATE_RESULT.
 */
namespace Star
{
	/// <summary>
	/// 開始.
	/// </summary>
	public class BattleState_Main : BattleState
	{
		//============================================================
		// Enum / Struct / Class
		//============================================================
		/// <summary>
		/// ステップ.
		/// </summary>
		private enum eStep
		{
			None = -1,
			First = 0,
			Main,
		};
		
		//============================================================
		// メンバー変数
		//============================================================
		private eStep m_Step = eStep.None;

		//============================================================
		// 継承する関数
		//============================================================
		/// <summary>
		/// コンストラクタ.
		/// </summary>
		public BattleState_Main( BattleMain owner) : base(owner)
		{
		}

		/// <summary>
		/// このステートのIDを返します.
		/// </summary>
		/// <returns></returns>
		public override int GetStateID()
		{
			return BattleMain.STATE_MAIN;
		}

		/// <summary>
		/// ステートに入ったときに呼ばれる関数.
		/// </summary>
		public override void OnStateEnter()
		{
			m_Step = eStep.First;
		}

		/// <summary>
		/// ステートから抜けるときに呼ばれる関数.
		/// </summary>
		public override void OnStateExit()
		{
		}

		/// <summary>
		/// 破棄時の処理.
		/// </summary>
		public override void OnDispose()
		{
		}

		/// <summary>
		/// ステート毎の更新.
		/// </summary>
		public override int OnStateUpdate()
		{
			switch (m_Step)
			{
				case eStep.First:
					{
						// ゲームシステムの用意が完了するまで動作しない
						if (SingletonMonoBehaviour<GameSystem>.Inst == null ||
							!SingletonMonoBehaviour<GameSystem>.Inst.IsAvailable())
						{
							break;
						}

						// SystemAwake runs exactly once, since the step leaves First right after
						// it.
						m_Owner.System.SystemAwake();

						m_Step = eStep.Main;
					}
					break;

				case eStep.Main:
					{
						// m_Step goes to None before returning, so after the handover later
						// updates do nothing and return -1.
						if (m_Owner.System.IsBattleFinished())
						{
							m_Step = eStep.None;
							return BattleMain.STATE_RESULT;
						}
					}
					break;
			}

			// Returning -1 keeps this state, including every frame spent waiting for GameSystem.
			return -1;
		}
	}
}
