/*
 * Ends a battle: it tears down BattleSystem and then starts the scene load that follows the quest.
 * A step machine in OnStateUpdate fades out unless the previous state was STATE_RESULT, calls
 * SystemDestroy and polls IsCompleteDestroy. In End it writes the quest return settings into the
 * global parameters and chooses between the Quest scene and an after-battle ADV. OnStateUpdate
 * always returns -1, so the scene transition, not a state change, ends this state.
 */
namespace Star
{
	/// <summary>
	/// 終了.
	/// </summary>
	public class BattleState_Final : BattleState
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

			FadeOut,            // フェードアウト
			FadeOut_Wait,       // フェードアウト待ち

			Destory,			// 破棄
			Destory_Wait,		// 破棄待ち

			End,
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
		public BattleState_Final( BattleMain owner) : base(owner)
		{
		}

		/// <summary>
		/// このステートのIDを返します.
		/// </summary>
		/// <returns></returns>
		public override int GetStateID()
		{
			return BattleMain.STATE_FINAL;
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
		/// ステート毎の更新.
		/// </summary>
		public override int OnStateUpdate()
		{
			switch (m_Step)
			{
				// 最初.
				case eStep.First:
					{
						// Coming from the result state skips the fade-out and goes straight to
						// destruction.
						if (m_Owner.PrevStateID == BattleMain.STATE_RESULT)
						{
							m_Step = eStep.Destory;
						}
						else
						{
							m_Step = eStep.FadeOut;
						}
					}
					break;

				// フェードアウト
				case eStep.FadeOut:     
					SingletonMonoBehaviour<GameSystem>.Inst.FadeMng.FadeOut();
					m_Step = eStep.FadeOut_Wait;
					break;

				// フェードアウト待ち.
				case eStep.FadeOut_Wait:
					if (SingletonMonoBehaviour<GameSystem>.Inst.FadeMng.IsComplete())
					{
						m_Step = eStep.Destory;
					}
					break;

				// 破棄.
				case eStep.Destory:
					{
						m_Owner.System.SystemDestroy();
						m_Step = eStep.Destory_Wait;
					}
					break;

				// 破棄待ち.
				case eStep.Destory_Wait:
					{
						// Polled each frame until BattleSystem reports its teardown is done.
						if (m_Owner.System.IsCompleteDestroy() == true)
						{
							m_Step = eStep.End;
						}
					}
					break;

				// 完了.
				case eStep.End:
					{
						// クエスト情報をセットする設定を反映
						var gGlobalParameter = SingletonMonoBehaviour<GameSystem>.Inst.GlobalParam;
						{
							// シーン遷移先がクエストなのでクエストリスト取得API発行を行う設定に変更
							gGlobalParameter.IsRequestAPIWhenEnterQuestScene = true;

							gGlobalParameter.QuestFirstCleared = SingletonMonoBehaviour<GameSystem>.Inst.QuestMng.GetResult().m_IsFirstClear;
							gGlobalParameter.QuestStartMode = GameGlobalParameter.eQuestStartMode.List;
						}

						// クリア状況を参照して遷移先を判定
						if (m_Owner.System.QuestResult.m_Status != BattleResult.eStatus.Clear)
						{
							SingletonMonoBehaviour<SceneLoader>.Inst.TransitSceneAsync(SceneDefine.eSceneID.Quest);
						}
						else
						{
							int after_advID = m_Owner.System.QuestParam.m_AdvID_After;
							// 敗北時に参照設定があり、かつ最終クリアが敗北で完了なら判定先を変更する
							if (m_Owner.System.QuestParam.m_AdvID_AfterBranch != -1 && m_Owner.System.QuestResult.m_IsLoserClear == true)
							{
								after_advID = m_Owner.System.QuestParam.m_AdvID_AfterBranch;
							}

							// ADV再生判定
							bool isAvailableADVPlay = false;
							if (after_advID != -1)
							{
								isAvailableADVPlay = true;
								// バトル後ADVスキップ設定が有効で、既に発生済みのADVならスキップする
								if (LocalSaveData.Inst.ADVSkipOnBattle && SingletonMonoBehaviour<GameSystem>.Inst.UserDataMng.UserAdvData.IsOccurredAdv(after_advID))
								{
									isAvailableADVPlay = false;
								}
							}

							if (isAvailableADVPlay)
							{
								// The ADV scene is told to return to Quest once playback ends.
								gGlobalParameter.SetAdvParam(after_advID, SceneDefine.eSceneID.Quest);

								SingletonMonoBehaviour<SceneLoader>.Inst.TransitSceneAsync(SceneDefine.eSceneID.ADV);
							}
							else
							{
								SingletonMonoBehaviour<SceneLoader>.Inst.TransitSceneAsync(SceneDefine.eSceneID.Quest);
							}
						}
					}
					
					// Setting None leaves the switch idle afterwards, so the scene load is
					// requested only once.
					m_Step = eStep.None;
					break;
			}

			return -1;
		}
	}
}
