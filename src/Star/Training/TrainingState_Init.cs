/*
 * Prepares the training scene one step per update. It waits for the game system, loads the NPC
 * display child scene additively, activates it, and opens the common background. After the
 * background finishes loading, it finds and sets up the NPC UI, opens the global UI and closes the
 * loading screen. Once the loading screen has finished closing it returns STATE_MAIN; every other
 * update returns -1 to stay.
 */
using Star.UI.BackGround;

namespace Star
{
	/// <summary>
	/// トレーニングの初期化. NPCと背景を読み込み、グローバルUIを開いてローディングを閉じる.
	/// </summary>
	public class TrainingState_Init : TrainingState
	{
		private enum eStep
		{
			None = -1,
			First = 0,
			Load_Wait,
			Load_WaitBG,		// BG読み込み待ち.
			SetupUI,
			End,
		}

		private eStep m_Step = eStep.None;
		/// <summary>
		/// SetupUI looks up this child scene's name in CHILD_SCENE_INFOS.
		/// </summary>
		private SceneDefine.eChildSceneID m_ChildSceneID = SceneDefine.eChildSceneID.NPCCharaDisplayUI;

		public TrainingState_Init(TrainingMain owner) : base(owner) { }

		public override int GetStateID()
		{
			return TrainingMain.STATE_INIT;
		}

		public override void OnStateEnter()
		{
			this.m_Step = eStep.First;
		}

		public override int OnStateUpdate()
		{
			switch (this.m_Step)
			{
				case eStep.First:
					if (SingletonMonoBehaviour<GameSystem>.Inst == null || !SingletonMonoBehaviour<GameSystem>.Inst.IsAvailable())
					{
						break;
					}
					SingletonMonoBehaviour<SceneLoader>.Inst.AdditiveChildSceneAsync(this.m_ChildSceneID, true);
					// The step advances right after the load starts; Load_Wait polls until it
					// completes.
					this.m_Step = eStep.Load_Wait;
					break;

				case eStep.Load_Wait:
					if (SingletonMonoBehaviour<SceneLoader>.Inst.IsCompleteAdditiveChildScene(this.m_ChildSceneID) == true)
					{
						// The child scene is activated before the background opens, and the NPC UI
						// is looked up only in SetupUI.
						SingletonMonoBehaviour<SceneLoader>.Inst.ActivationChildScene(this.m_ChildSceneID);

						// 背景画像表示.
						SingletonMonoBehaviour<GameSystem>.Inst.BackGroundManager.Open(UIBackGroundManager.eBackGroundOrderID.Low, UIBackGroundManager.eBackGroundID.Common, false);
						this.m_Step = eStep.Load_WaitBG;
					}
					break;

				case eStep.Load_WaitBG:
					if (SingletonMonoBehaviour<GameSystem>.Inst.BackGroundManager.IsLoadingAny() == false)
					{
						this.m_Step = eStep.SetupUI;
					}
					break;

				case eStep.SetupUI:
					this.m_Owner.m_NpcUI = UIUtility.GetMenuComponent<Star.UI.NPCCharaDisplayUI>(SceneDefine.CHILD_SCENE_INFOS[this.m_ChildSceneID].m_SceneName);
					// While the component is not found, the step stays at SetupUI and tries again
					// on the next update.
					if (this.m_Owner.m_NpcUI == null)
					{
						break;
					}
					this.m_Owner.m_NpcUI.Setup();
					SingletonMonoBehaviour<GameSystem>.Inst.GlobalUI.Open();
					SingletonMonoBehaviour<GameSystem>.Inst.LoadingUI.Close();
					this.m_Step = eStep.End;
					break;

				case eStep.End:
					// ローディング表示中は何もしない.
					if (SingletonMonoBehaviour<GameSystem>.Inst.LoadingUI.IsComplete() == true)
					{
						// None matches no case, so later updates return -1.
						this.m_Step = eStep.None;
						return TrainingMain.STATE_MAIN;
					}
					break;
			}
			return -1;
		}
	}
}
