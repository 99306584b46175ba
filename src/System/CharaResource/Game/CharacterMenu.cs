/*
 * Menu-mode logic for one character, created and set up by CharacterHandler.PrepareMain once its
 * resources load. Setup turns the character to face left, moves its hierarchy to the UI layer,
 * reads the body ID from the character list DB and starts idle mode. Idle mode picks a looping
 * idle clip by facing and body ID, turns on blinking and sets a facial ID. Update passes control
 * on by mode.
 */
using UnityEngine;

namespace Star
{
	public class CharacterMenu
	{
		//---------------------------------------------
		// ◇内部クラス.
		//---------------------------------------------

		public enum eMode
		{
			None = -1,

			Idle,	//棒立ち.
		}
		
		private enum eUpdateIdleStep
		{
			None	= -1,

			ExecAnimation_Wait,	//アニメの実行待ち.

			End,	//終了.
		}

		public const float DEFAULT_IDLE_BLEND_SEC = 0.25f;

		//---------------------------------------------
		// ◇メンバー変数.
		//---------------------------------------------

		private CharacterHandler m_Owner;

		private float m_BlendSec;

		private int m_BodyID;

		//各モードのステップ.
		private eUpdateIdleStep	m_UpdateIdleStep	= eUpdateIdleStep.None;

		//モード.
		private eMode			m_Mode;
		public eMode			Mode{ get{ return m_Mode; } }

		//---------------------------------------------
		// ◆更新.
		//---------------------------------------------

		public void Update()
		{
			switch(m_Mode)
			{
				case eMode.Idle:	UpdateIdleMode();	break;
			}
		}

		public void Setup(CharacterHandler charaHndl)
		{
			m_Owner = charaHndl;

			//向きは左.
			m_Owner.CharaAnim.ChangeDir(CharacterDefine.eDir.L, false);

			// GetComponentsInChildren includes the owner's own transform, so the root moves from
			// the Character layer set in Awake to UI; children that are inactive at this moment
			// are not returned and keep their layer.
			Transform[] transformList = m_Owner.GetComponentsInChildren<Transform>();
			int layer = LayerMask.NameToLayer("UI");
			for(int i=0;i<transformList.Length;i++)
			{
				transformList[i].gameObject.layer = layer;
			}

			CharacterListDB_Param charaListDBParam = GameSystem.Inst.DbMng.CharaListDB.GetParam( m_Owner.CharaParam.CharaID );
			// The body ID must be read before RequestIdleMode, which uses it to choose the clip.
			m_BodyID = charaListDBParam.m_BodyID;

			RequestIdleMode();
		}

		public void Destroy()
		{
			m_Owner = null;
		}


		//---------------------------------------------
		// ◆共通モード処理.
		//---------------------------------------------

		/// <summary>
		/// 棒立ち時モードのリクエスト.
		/// </summary>
		/// <param name="blendSec"></param>
		/// <param name="delaySec"></param>
		public void RequestIdleMode(float blendSec = 0.0f, float delaySec = 0.0f)
		{
			m_Mode = eMode.Idle;
			m_UpdateIdleStep = eUpdateIdleStep.ExecAnimation_Wait;

			m_BlendSec = blendSec;

			//実行するアニメを決定.
			string idleAnim = null;
			if( m_Owner.CharaAnim.Dir == CharacterDefine.eDir.L )
			{
                // Body ID 1 selects the skirt clip; for example, facing right with body ID 1 plays
                // room_idle_skirt_R.
                if (m_BodyID == 1)
				{	//短いスカート用.
					idleAnim = "room_idle_skirt_L";
				}
				else
				{
					idleAnim = "room_idle_L";
				}
			}
			else
			{
                if (m_BodyID == 1)
				{	//短いスカート用.
					idleAnim = "room_idle_skirt_R";
				}
				else
				{
					idleAnim = "room_idle_R";
				}
			}

			// The clip is not started again if it is already playing, so a repeated idle request
			// does not restart the loop.
			if( m_Owner.CharaAnim.IsPlayingAnim(idleAnim) == false )
			{
				m_Owner.CharaAnim.PlayAnim(idleAnim, WrapMode.Loop, m_BlendSec);
			}

			m_Owner.CharaAnim.SetBlink(true);
			// Facing left uses row 0 of FACIAL_ID_BLINK_BATTLE and facing right uses row 1, always
			// taking column 0.
			int index = m_Owner.CharaAnim.Dir == CharacterDefine.eDir.L ? 0 : 1;
			m_Owner.CharaAnim.SetFacial(CharacterDefine.FACIAL_ID_BLINK_BATTLE[index, 0]);
		}
		
		//棒立ち時モードの更新.
		private void UpdateIdleMode()
		{
			switch(m_UpdateIdleStep)
			{
				case eUpdateIdleStep.ExecAnimation_Wait:
					break;

				case eUpdateIdleStep.End:
					break;
			}
		}
	}
}
