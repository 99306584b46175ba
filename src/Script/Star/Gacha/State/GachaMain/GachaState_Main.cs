/*
 * Runs the gacha selection screen as a per-frame step machine. It additively loads the selection
 * UI and the NPC display child scenes, waits for both, hooks up the decide events and plays the
 * intro. A decide click runs a local check and then opens a dialog, whose answer can send a play
 * request to the server. The response sets flags. Every exit (back button, successful play,
 * out-of-period error) goes through GoToMenuEnd, and then the Main step picks the next scene,
 * unloads the selection child scene and returns m_NextState.
 */
using UnityEngine;
using Star.UI.Global;

namespace Star
{
	/// <summary>
	/// ドラゴンガチャのメインステート.
	/// </summary>
	public class GachaState_Main : GachaState
	{
		/// <summary>
		/// Steps advance in declaration order, and OnStateUpdate returns -1, keeping this state
		/// active, until UnloadChildSceneWait finishes.
		/// </summary>
		private enum eStep
		{
			None = -1,

			First = 0,
			LoadWait,		// ロード待ち.
			PlayIn,			// トップ画面イン.
			Main,			// メイン.
			UnloadChildSceneWait,	// シーンアンロード待ち.
		}

		private Star.UI.GachaSelect.GachaSelectUI m_UI = null;
		private Star.UI.NPCCharaDisplayUI m_NpcUI = null;

		/// 現在のステップ.
		private eStep m_Step = eStep.None;

		/// 子シーンID.
		private SceneDefine.eChildSceneID m_ChildSceneID = SceneDefine.eChildSceneID.GachaSelectUI;
		private SceneDefine.eChildSceneID m_NpcSceneID = SceneDefine.eChildSceneID.NPCCharaDisplayUI;

		/// <summary>
		/// Set when the server reports the gacha as out of period, so the Main step reloads the
		/// Gacha scene instead of going to Town.
		/// </summary>
		private bool		m_IsOutOfPeriod = false;
		/// <summary>
		/// Set only by a successful play response and cleared at each decide click; it outranks
		/// m_IsOutOfPeriod when the next scene is chosen.
		/// </summary>
		private bool		m_IsSuccessGachaPlay = false;

		//ドラゴンガチャ確認template用の方
		private int			m_WorkGachaID = -1;
		/// <summary>
		/// The dialog callbacks receive only the button index, so the chosen gacha and play type
		/// are kept here between the decide click and the confirmation.
		/// </summary>
		private GachaDefine.ePlayType	m_WorkGachaPlayType = GachaDefine.ePlayType.Gem1;

		public GachaState_Main(GachaMain owner) : base(owner)
		{

		}

		/// <summary>
		/// 本クラスを実行しているゲームステートのIDを返す純粋仮想関数.
		/// </summary>
		/// <returns>The state I.</returns>
		public override int GetStateID()
		{
			return GachaMain.STATE_MAIN;
		}

		/// <summary>
		/// ステート開始時.
		/// </summary>
		public override void OnStateEnter()
		{
			m_Step = eStep.First;
		}

		/// <summary>
		/// ステートの終了.
		/// </summary>
		public override void OnStateExit()
		{

		}

		/// <summary>
		/// ステートの破棄時.
		/// </summary>
		public override void OnDispose()
		{
			m_UI = null;
			m_NpcUI = null;
		}

		/// <summary>
		/// ステート更新.
		/// </summary>
		public override int OnStateUpdate()
		{
			switch (m_Step) {
				case eStep.First:
					SceneLoader.Inst.AdditiveChildSceneAsync(m_ChildSceneID, true);
					SceneLoader.Inst.AdditiveChildSceneAsync(m_NpcSceneID, true);
					m_Step = eStep.LoadWait;
					break;

				case eStep.LoadWait:
					{
						SceneLoader loader = SceneLoader.Inst;
						if (loader.IsCompleteAdditiveChildScene(m_ChildSceneID)
							&& loader.IsCompleteAdditiveChildScene(m_NpcSceneID)) {
							loader.ActivationChildScene(m_ChildSceneID);
							loader.ActivationChildScene(m_NpcSceneID);

							m_Step = eStep.PlayIn;
						}
					}
					break;

				case eStep.PlayIn:
					{
						// Returns false while either UI component cannot be found yet; the step
						// then stays at PlayIn and setup is retried on the next frame.
						bool isSetupSuccess = this.SetupAndPlayUI();
						if (isSetupSuccess == false){
							break;
						}
						m_Step = eStep.Main;
					}
					break;

				case eStep.Main:
					{
						// Branches are checked in priority order: a pressed shortcut, then a
						// successful play (GachaPlay), then out of period (Gacha again), else
						// Town. The shortcut branch leaves NextTransitSceneID unchanged.
						if (m_UI.IsMenuEnd()) {
							if (GameSystem.Inst.GlobalUI.IsSelectedShortCut) {
								m_NextState = GameStateMain.STATE_FINAL;
							} else if (m_IsSuccessGachaPlay) {
								m_Owner.NextTransitSceneID = SceneDefine.eSceneID.GachaPlay;
								m_NextState = GameStateMain.STATE_FINAL;
							} else if (m_IsOutOfPeriod) {
								m_Owner.NextTransitSceneID = SceneDefine.eSceneID.Gacha;
								m_NextState = GameStateMain.STATE_FINAL;
							} else {
								m_Owner.NextTransitSceneID = SceneDefine.eSceneID.Town;
								m_NextState = GameStateMain.STATE_FINAL;
							}

							//終了要請.
							m_UI.Destroy();

							SceneLoader.Inst.UnloadChildSceneAsync(m_ChildSceneID);
							m_Step = eStep.UnloadChildSceneWait;

						}
					}
					break;

				case eStep.UnloadChildSceneWait: 
					{
						if(SceneLoader.Inst.IsCompleteUnloadChildScene(m_ChildSceneID)){
							m_Step = eStep.None;
							return m_NextState;
						}
					}
					break;
			}

			return -1;
		}

		//-----------------------------------------------
		// UIを設定して、演出を再生する.
		//-----------------------------------------------
		public bool SetupAndPlayUI() {
			this.m_UI = UIUtility.GetMenuComponent<Star.UI.GachaSelect.GachaSelectUI>(
				SceneDefine.CHILD_SCENE_INFOS[m_ChildSceneID].m_SceneName);
			if (this.m_UI == null) {
				return false;
			}

			// The decide handlers are attached only after both lookups succeed, so retries from
			// PlayIn never register them twice.
			this.m_NpcUI = UIUtility.GetMenuComponent<Star.UI.NPCCharaDisplayUI>(
				SceneDefine.CHILD_SCENE_INFOS[m_NpcSceneID].m_SceneName);
			if (this.m_NpcUI == null) {
				return false;
			}

			m_UI.Setup(SingletonMonoBehaviour<GameSystem>.Inst.Gacha);
			m_UI.OnClickDecideButton += OnClickDecideButtonCallBack;
			m_UI.OnClickDecideStepButton += OnClickDecideStepButtonCallBack;

			//----------
			GameSystem gameSystem = SingletonMonoBehaviour<GameSystem>.Inst;
			eTutorialSeq tutorialSeq = gameSystem.TutorialMng.GetTutorialSeq();
			// During this tutorial step the global UI is not opened and no back-button callback is
			// registered.
			if (tutorialSeq == eTutorialSeq.ADVGachaPrevPlayed_NextIsGachaPlay) {
				//ガチャチュートリアル中はグローバルUIを隠す
			} else {
				// 共通UI
			gameSystem.GlobalUI.Open();
			gameSystem.GlobalUI.SetSceneInfo(GlobalSceneInfoWindow.eBackButtonIconType.Home, eSceneInfo.Gacha);
			gameSystem.GlobalUI.SetBackButtonCallBack(OnClickBackButton);
			}

			 
			//----------
			m_UI.PlayIn();
			m_NpcUI.PlayInVoice(eSoundVoiceControllListDB.Claire_in);
			m_NpcUI.PlayInNpc(Star.UI.NpcIllust.eNpc.Summon);
			return true;
		}

		/// <summary>
		/// バックボタン選択コールバック.
		/// </summary>
		protected override void OnClickBackButton(bool isCallFromShortCut)
		{
			// Pressing the Gacha shortcut while already on this screen only clears the selection
			// and keeps the screen; any other request goes to the base handling and ends the menu.
			if (isCallFromShortCut 
				&& GameSystem.Inst.GlobalUI.SelectedShortCutButton == Star.UI.Global.GlobalUI.eShortCutButton.Gacha) {
				GameSystem.Inst.GlobalUI.ResetSelectedShortCut();
				return;
			}

			base.OnClickBackButton(isCallFromShortCut);

			//強制オフ
			GameSystem.Inst.GlobalUI.CloseSceneInfo();
			this.GoToMenuEnd();
		}
		/// <summary>
		/// ガチャ確定ボタン選択コールバック.
		/// </summary>
		public void OnClickDecideButtonCallBack(int gachaID, GachaDefine.ePlayType playType)
		{
			this.m_IsSuccessGachaPlay = false;

			this.m_WorkGachaID = gachaID;
			this.m_WorkGachaPlayType = playType;

			GameSystem gameSys = GameSystem.Inst;

			Star.UI.CommonMessageWindow.eType type;
			string title;
			string message;
			// CheckPlay fills the dialog type and texts and classifies the request: too few gems
			// offers the gem shop, too few items shows a notice with no callback, anything else
			// asks to confirm the play.
			switch (GachaUtility.CheckPlay(gameSys.Gacha.GetGachaData(gachaID), playType, out type, out title, out message)) {
				case GachaDefine.eCheckPlay.GemIsShort:
					gameSys.CmnMsgWindow.Open(type, title, message, null, OnConfirmPurchaseGem);
					break;

				case GachaDefine.eCheckPlay.ItemIsShort:
					gameSys.CmnMsgWindow.Open(type, title, message, null);
					break;

				default:
					gameSys.CmnMsgWindow.Open(type, title, message, null, OnConfirmGachaPlay);
					break;
			}
		}
		/// <summary>
		/// ドラゴンガチャ確定ボタン選択コールバック.
		/// </summary>
		public void OnClickDecideStepButtonCallBack(int gachaID, GachaDefine.ePlayType playType)
		{
			this.m_IsSuccessGachaPlay = false;

			this.m_WorkGachaID = gachaID;
			this.m_WorkGachaPlayType = playType;

			GameSystem gameSys = GameSystem.Inst;
			Star.UI.CommonMessageWindow.eType type;
			string title;
			string message;

			// Same flow as OnClickDecideButtonCallBack, but step gachas are checked from their
			// step data without a play type, and confirmation leads to OnConfirmStepGachaPlay.
			GachaDefine.eCheckPlay checkPlay = GachaUtility.CheckStepPlay(gameSys.Gacha.GetStepGachaData(gachaID), out type, out title, out message);
			switch (checkPlay) {
				case GachaDefine.eCheckPlay.GemIsShort:
					gameSys.CmnMsgWindow.Open(type, title, message, null, OnConfirmPurchaseGem);
					break;
				case GachaDefine.eCheckPlay.ItemIsShort:
					gameSys.CmnMsgWindow.Open(type, title, message, null);
					break;
				default:
					gameSys.CmnMsgWindow.Open(type, title, message, null, OnConfirmStepGachaPlay);
					break;
			}
		}

		private void OnConfirmPurchaseGem(int answer) {
			// Only answer 0 opens the gem shop; RefreshUI is passed as its callback so the
			// selection UI is refreshed afterwards.
			if(answer == 0) {
				Star.UI.GemShopPlayer.Inst.Open(0, RefreshUI);
			}
		}

		private void OnConfirmGachaPlay(int answer) {
			// Only answer 0 sends the request, using the gacha and play type saved at the decide
			// click; the result arrives in OnResponse_GachaPlay.
			if(answer == 0) {
				SingletonMonoBehaviour<GameSystem>.Inst.Gacha.Request_GachaPlay(this.m_WorkGachaID,
																				this.m_WorkGachaPlayType,
																				OnResponse_GachaPlay);
			}
		}
		/// <summary>
		/// ステップガチャ確定確認のコールバック.
		/// </summary>
		private void OnConfirmStepGachaPlay(int answer) {
			if (answer == 0) {
				SingletonMonoBehaviour<GameSystem>.Inst.Gacha.Request_StepGachaPlay(this.m_WorkGachaID, OnResponse_GachaPlay);
			}
		}

		/// <summary>
		/// ガチャプレイ処理リクエストのコールバック
		/// </summary>
		private void OnResponse_GachaPlay(GachaDefine.eReturnGachaPlay ret, string errorMessage) {
			// Success ends the menu at once; out of period ends it after its error dialog closes.
			// Every other listed result falls through to default and only shows the error, keeping
			// the player on the selection screen.
			switch(ret) {
				case GachaDefine.eReturnGachaPlay.Success:
					this.m_IsSuccessGachaPlay = true;
					GoToMenuEnd();
					break;

				case GachaDefine.eReturnGachaPlay.GachaOutOfPeriod:
					this.m_IsOutOfPeriod = true;
					APIUtility.ShowErrorWindowOk(errorMessage, OnConfirmOutOfPeriod);
					break;

				case GachaDefine.eReturnGachaPlay.GachaDrawLimit:
				case GachaDefine.eReturnGachaPlay.GemIsShort:
				case GachaDefine.eReturnGachaPlay.UnlimitedGemIsShort:
				case GachaDefine.eReturnGachaPlay.ItemIsShort:
				case GachaDefine.eReturnGachaPlay.GachaStepDrawLimit:

				default:
					APIUtility.ShowErrorWindowOk(errorMessage, null);
					break;
			}
		}

		/// <summary>
		/// 期間外ダイアログが閉じられたときのコールバック.
		/// </summary>
		private void OnConfirmOutOfPeriod() {
			this.GoToMenuEnd();
		}

		private void GoToMenuEnd() {
			// Both UIs start their exit animation, and the Main step then polls m_UI.IsMenuEnd()
			// to continue.
			m_NpcUI.PlayOut();
			m_UI.PlayOut();
		}

		private void RefreshUI() {
			this.m_UI.Refresh();
		}
	}
}
