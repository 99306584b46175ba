/*
 * Scene root for ADV playback: it owns the serialized ADV.ADVPlayer and runs a GameStateMain state
 * machine that starts in STATE_INIT, moves to STATE_PLAY and finishes through STATE_DESTROY.
 * Teardown destroys the player and stops the BGM. It counts as complete only once both the player
 * and the base class report done.
 */
using UnityEngine;

namespace Star
{
	/// <summary>
	/// ADV処理のメイン
	/// </summary>
	public class ADVMain : GameStateMain
	{
		//------------------------------------------------------------
		// Inspector設定項目
		//------------------------------------------------------------
		[SerializeField]
		private ADV.ADVPlayer m_Player;
		
		//------------------------------------------------------------
		// ステート用
		//------------------------------------------------------------

		// ステート.初期化
		public const int STATE_INIT = 0;

		// ステート.メイン
		public const int STATE_PLAY = 1;

		//------------------------------------------------------------
		// 公開プロパティ
		//------------------------------------------------------------
		public ADV.ADVPlayer Player
		{
			get
			{
				return m_Player;
			}
		}

		//============================================================
		// 継承する関数
		//============================================================
		void Start()
		{
			// 最初のステートを登録
			this.SetNextState(STATE_INIT);
		}

		/// <summary>
		/// 更新.破棄
		/// </summary>
		public override void Destroy()
		{
			base.Destroy();
			this.Player.Destroy();

			SingletonMonoBehaviour<GameSystem>.Inst.SoundMng.StopBGM();
		}

		/// <summary>
		/// 完全破棄が完了しているか
		/// </summary>
		/// <returns></returns>
		public override bool IsCompleteDestroy()
		{
			// The player's UpdateDestroy is polled first; because of &&, base.IsCompleteDestroy is
			// evaluated only after the player reports true.
			return this.Player.UpdateDestroy() && base.IsCompleteDestroy();
		}

		/// <summary>
		/// 更新
		/// </summary>
		protected override void Update()
		{
			base.Update();
		}

		public override GameStateBase ChangeState(int stateID)
		{
			// The state is chosen from m_NextStateID, not the stateID argument; an unknown ID
			// returns null.
			switch (m_NextStateID)
			{
				case STATE_INIT:
					return new ADVState_Init(this);

				case STATE_PLAY:
					return new ADVState_Play(this);

				case STATE_DESTROY:
					return new CommonState_Final(this);
			}
			return null;
		}
	}
}
