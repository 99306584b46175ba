/*
 * Base scene component that runs a simple state machine. A requested state ID is applied at the
 * start of the next Update, then the current state's OnStateUpdate runs, and any return value
 * other than -1 becomes the request for the following frame. Subclasses build their states in
 * ChangeState, and the final state uses Destroy and IsCompleteDestroy for teardown.
 */
using UnityEngine;

namespace Star
{
	/// <summary>
	/// シーンのメイン. ステートを持ち、m_NextStateID が設定されると ChangeState で次のステートへ切り替える.
	/// </summary>
	public abstract class GameStateMain : MonoBehaviour
	{
		public const int INVALID_ID = -1;					// ステート変更なし.
		/// <summary>
		/// All three final-state constants share one value, so they name the same state.
		/// </summary>
		public const int STATE_FINAL = (int)eState.End;		// 終了ステート.
		public const int STATEID_FINAL = (int)eState.End;
		public const int STATE_DESTROY = (int)eState.End;

		protected int m_NextStateID = INVALID_ID;
		private GameStateBase m_State;

		/// <summary>直前のステートID.</summary>
		public int PrevStateID { get; private set; } = INVALID_ID;

		/// <summary>終了時の遷移先シーン.</summary>
		public SceneDefine.eSceneID NextTransitSceneID { get; set; } = SceneDefine.eSceneID.None;

		public void SetNextState(int stateID)
		{
			m_NextStateID = stateID;
		}

		public abstract GameStateBase ChangeState(int stateID);

		protected virtual void Update()
		{
			if (m_NextStateID != INVALID_ID)
			{
				// The next state is built before the old one exits, so ChangeState runs while the
				// previous state is still active.
				GameStateBase next = ChangeState(m_NextStateID);
				if (m_State != null)
				{
					PrevStateID = m_State.GetStateID();
					m_State.OnStateExit();
					m_State.OnDispose();
				}
				m_NextStateID = INVALID_ID;
				m_State = next;
				if (m_State != null)
				{
					m_State.OnStateEnter();
				}
			}

			if (m_State != null)
			{
				int nextID = m_State.OnStateUpdate();
				// A returned ID is only recorded here; the switch happens at the top of the next
				// frame's Update.
				if (nextID != INVALID_ID)
				{
					SetNextState(nextID);
				}
			}
		}

		/// <summary>シーン終了時の破棄処理.</summary>
		public virtual void Destroy()
		{
		}

		public virtual bool IsCompleteDestroy()
		{
			return true;
		}
	}
}
