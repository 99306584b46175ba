/*
 * Scene root for a battle: it runs a GameStateMain state machine that starts in STATE_MAIN and can
 * move to STATE_RESULT and STATE_FINAL. It also drives the serialized BattleSystem every frame.
 * Update advances the state machine through base.Update before calling BattleSystem.SystemUpdate,
 * and LateUpdate forwards to SystemLateUpdate.
 */
using UnityEngine;

namespace Star
{
	/// <summary>
	/// バトルメイン
	/// </summary>
	public class BattleMain : GameStateMain
	{
		//------------------------------------------------------------
		// Inspector設定項目
		//------------------------------------------------------------
		[SerializeField]
		private BattleSystem m_System = null;

		//------------------------------------------------------------
		// ステート用
		//------------------------------------------------------------

		// ステート.メイン処理
		public const int STATE_MAIN = 1;

		// ステート.リザルト
		public const int STATE_RESULT = 2;

		// ステート.END
		public const int STATE_FINAL = 3;

		//------------------------------------------------------------
		// 公開プロパティ
		//------------------------------------------------------------
		public BattleSystem System
		{
			get
			{
				return m_System;
			}
		}

		//============================================================
		// 継承する関数
		//============================================================
		void Start()
		{
			// 最初のステートを登録
			this.SetNextState(STATE_MAIN);
		}

		/// <summary>
		/// 更新
		/// </summary>
		protected override void Update()
		{
			base.Update();

			this.m_System.SystemUpdate();
		}

		void LateUpdate()
		{
			this.m_System.SystemLateUpdate();
		}

		public override GameStateBase ChangeState(int stateID)
		{
			// The state comes from m_NextStateID rather than the stateID argument; an unknown ID
			// returns null.
			switch (m_NextStateID)
			{
				// メイン処理
				case STATE_MAIN:
					{
						return new BattleState_Main(this);
					}

				// リザルト
				case STATE_RESULT:
					{
						return new BattleState_Result(this);
					}

				// 終了
				case STATE_FINAL:
					{
						return new BattleState_Final(this);
					}
			}
			return null;
		}

	}
}
