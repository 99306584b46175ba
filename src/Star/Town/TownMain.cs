/*
 * Runs the town scene as a state machine that starts in Home and has Home, Main and End states,
 * where End builds CommonState_Final. StartMode chooses HomeUI or TownUI as the current mode UI,
 * sets it up and plays it in; EndMode plays it out. Screen buttons call StartTransit, which
 * records the chosen eTransit and then calls the callback registered with SetTransitCallBack.
 */
using System;
using Star.UI;
using Star.UI.BackGround;
using UnityEngine;

namespace Star
{
	/// <summary>
	/// タウンシーンのメイン. ホーム(Home)とタウン(Main)のステートを行き来し、他シーンへは終了(End)から遷移する.
	/// </summary>
	public class TownMain : GameStateMain
	{
		public enum eStateStep
		{
			Home,
			Main,
			End,
		}

		public enum eMode
		{
			Home,
			Town,
		}

		// 画面のボタンで選ばれた遷移先.
		public enum eTransit
		{
			None,
			Home,
			Town,
			Quest,
			Edit,
			Gacha,
			Shop,
			Room,
			Training,
			ADV,
			Present,
		}

		[SerializeField]
		private HomeUI m_HomeUI = null;
		[SerializeField]
		private TownUI m_TownUI = null;

		private MenuUIBase m_ModeUI;
		private Action m_TransitCallBack;

		public eTransit Transit { get; set; }
		public bool IsDoneInfoAPI { get; set; }
		public HomeUI HomeUI { get { return m_HomeUI; } }
		public TownUI TownUI { get { return m_TownUI; } }

		private void Start()
		{
			// 画面はモードを始めるまで出さない.
			m_HomeUI.gameObject.SetActive(false);
			m_TownUI.gameObject.SetActive(false);
			SetNextState((int)eStateStep.Home);
		}

		public override GameStateBase ChangeState(int stateID)
		{
			switch (m_NextStateID)
			{
				case (int)eStateStep.Home:
					return new TownState_Home(this);
				case (int)eStateStep.Main:
					return new TownState_Main(this);
				case (int)eStateStep.End:
					return new CommonState_Final(this);
			}
			return null;
		}

		// モードの画面を出す.
		public void StartMode(eMode mode)
		{
			// Transit goes back to None each time a mode starts.
			Transit = eTransit.None;
			m_ModeUI = (mode == eMode.Home) ? m_HomeUI : m_TownUI;
			m_ModeUI.Setup();
			m_ModeUI.PlayIn();
		}

		// モードの画面を閉じる. モードの切り替えでなくシーンを出る時は、終わるまで入力を止める.
		public void EndMode(bool isJustBackMode)
		{
			if (!isJustBackMode)
			{
				// The block is keyed on this GameObject and lifted by ReleaseInputBlock, which
				// Destroy also calls.
				GameSystem.Inst.InputBlock.SetBlockObj(gameObject, true);
			}
			// StartMode must have set m_ModeUI first; after DestroyReq it is null.
			m_ModeUI.PlayOut();
		}

		// ステートを出る時にモードを終える.
		public void DestroyReq()
		{
			m_ModeUI = null;
			m_TransitCallBack = null;
		}

		public void SetTransitCallBack(Action callBack)
		{
			m_TransitCallBack = callBack;
		}

		// 画面のボタンからの遷移.
		public void StartTransit(eTransit transit)
		{
			Transit = transit;
			// Transit is set before the callback runs, so the callback can read the choice.
			m_TransitCallBack.Call();
		}

		// 編成(建物・キャラの配置)の更新. 編成の機能はまだ無い.
		public void UpdateEditing()
		{
		}

		public void ReleaseInputBlock()
		{
			GameSystem.Inst.InputBlock.SetBlockObj(gameObject, false);
		}

		/// <summary>
		/// Releases the input block and closes the Low background. Only when leaving for Title does
		/// it also call ReturnTitle.
		/// </summary>
		public override void Destroy()
		{
			ReleaseInputBlock();
			GameSystem.Inst.BackGroundManager.Close(UIBackGroundManager.eBackGroundOrderID.Low);
			if (NextTransitSceneID == SceneDefine.eSceneID.Title)
			{
				APIUtility.ReturnTitle(false);
			}
		}
	}
}
