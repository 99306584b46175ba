/*
 * Runs the ADV playback step: it waits for the ADV to end, fades out, reports the result to the
 * server, shows a reward window and then picks the next scene. Progress is a per-frame step
 * machine in OnStateUpdate. Server calls park it in a wait step, and their callbacks move m_Step
 * forward. OnStateUpdate returns -1 to stay in this state and ADVMain.STATE_DESTROY to leave it,
 * with the scene to load stored in the owner's NextTransitSceneID. Tutorial sequences can override
 * that scene, or route through a tutorial quest request before heading to battle.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Star
{
	/// <summary>
	/// プレイ
	/// </summary>
	public class ADVState_Play : ADVState
	{
		//============================================================
		// Enum / Struct / Class
		//============================================================
		private enum eStep
		{
			None = -1,
			Play = 0,					// ADV再生
			FadeOut_Wait,               // フェードアウト待ち
			Request_Wait,				// リクエスト待ち
			Reward,             		// 報酬
			Reward_Wait,                // 報酬
			ToBattleOnTutorial_0,
			ToBattleOnTutorial_1,
			ToBattleOnTutorial_2,
			End,
		};

		//============================================================
		// メンバー変数
		//============================================================


		private eStep m_Step = eStep.None;
		/// <summary>
		/// Reward shown after the ADV; null means the reward window is opened with the quest
		/// manager's result instead.
		/// </summary>
		private UI.RewardPlayer.ADVReward m_ADVReward;
		private ADVAPI m_AdvAPI = new ADVAPI();
		//============================================================
		// 継承する関数
		//============================================================
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public ADVState_Play( ADVMain owner) : base(owner)
		{
		}

		/// <summary>
		/// このステートのIDを返します.
		/// </summary>
		/// <returns></returns>
		public override int GetStateID()
		{
			return ADVMain.STATE_PLAY;
		}

		/// <summary>
		/// ステートに入ったときに呼ばれる関数.
		/// </summary>
		public override void OnStateEnter()
		{
			m_Step = eStep.Play;
		}

		/// <summary>
		/// ステートから抜けるときに呼ばれる関数.
		/// </summary>
		public override void OnStateExit()
		{
		}

		/// <summary>
		/// 破棄時の処理
		/// </summary>
		public override void OnDispose()
		{
		}

		/// <summary>
		/// ステート毎の更新
		/// </summary>
		public override int OnStateUpdate()
		{
			switch ( m_Step)
			{
				case eStep.Play:
					if( m_Owner.Player.IsEnd)
					{
						SingletonMonoBehaviour<GameSystem>.Inst.FadeMng.FadeOut();
						m_Step = eStep.FadeOut_Wait;
					}
					break;

				case eStep.FadeOut_Wait:	
					if( SingletonMonoBehaviour<GameSystem>.Inst.FadeMng.IsComplete() )
					{
						SingletonMonoBehaviour<GameSystem>.Inst.SoundMng.StopBGM();

						if (SingletonMonoBehaviour<GameSystem>.Inst.GlobalParam.AdvOnlyQuest)
						{
							// ADV-only quests report a quest success instead of an ADV add; the
							// reward window is reserved to open, and
							// OnResponse_QuestSuccessAdvOnly advances the step.
							this.Request_QuestSuccessAdvOnly(m_Owner.Player.AdvID);
							SingletonMonoBehaviour<UI.RewardPlayer>.Inst.SetReserveOpen(true);
							m_Step = eStep.Request_Wait;
						}
						else
						{
							// 発生済みか
							if(SingletonMonoBehaviour<GameSystem>.Inst.UserDataMng.UserAdvData.IsOccurredAdv(m_Owner.Player.AdvID))
							{
								// すでに発生しているのでリクエスト不要
								m_ADVReward = null;
								// An ADV already recorded for the user needs no server request and
								// goes straight to the reward step.
								m_Step = eStep.Reward;
							}
							else
							{
								m_ADVReward = null;
								// ADVListDBの「プレゼントジェム」パラメータが設定されているものならADV報酬をサーバーにリクエスト
								var advParam = ADVListDB_Ext.GetParam(SingletonMonoBehaviour<GameSystem>.Inst.DbMng.ADVListDB, m_Owner.Player.AdvID);
								// The gem reward window is prepared only when m_PresentGemNum is
								// positive; the ADV add request is sent either way.
								if (advParam.m_PresentGemNum > 0)
								{
									m_ADVReward = new UI.RewardPlayer.ADVReward();
									List<eCharaNamedType> namedList = new List<eCharaNamedType>();
									// Entries of -1 in m_NamedType are skipped, so e.g. {3, -1, 5}
									// yields a named list of 3 and 5.
									for (int i = 0; i < advParam.m_NamedType.Length; i++)
									{
										if (advParam.m_NamedType[i] != -1)
										{
											namedList.Add((eCharaNamedType)advParam.m_NamedType[i]);
										}
									}
									m_ADVReward.m_NamedList = namedList;
									m_ADVReward.m_AdvGem = advParam.m_PresentGemNum;
									SingletonMonoBehaviour<UI.RewardPlayer>.Inst.SetReserveOpen(true);
								}
								m_AdvAPI.Request_AdvAdd(m_Owner.Player.AdvID, OnResponse_AdvAdd);
								m_Step = eStep.Request_Wait;
							}
						}

					}
					break;

				case eStep.Request_Wait:
					// Nothing happens here; the response callbacks set m_Step to Reward or End.
					break;

				case eStep.Reward:
					if (this.m_ADVReward != null)
					{
						SingletonMonoBehaviour<UI.RewardPlayer>.Inst.Open(null, this.m_ADVReward);
					}
					else
					{
						SingletonMonoBehaviour<UI.RewardPlayer>.Inst.Open(SingletonMonoBehaviour<GameSystem>.Inst.QuestMng.GetResult());
					}
					m_Step = eStep.Reward_Wait;
					break;

				case eStep.Reward_Wait:
					// Waits for the player to close the reward window before finishing.
					if( !SingletonMonoBehaviour<UI.RewardPlayer>.Inst.IsOpen())
					{
						m_Step = eStep.End;
					}
					break;

				case eStep.End:
					// Leaving to the destroy state is the default; the tutorial branches below may
					// change the target scene or cancel the exit.
					m_NextState = ADVMain.STATE_DESTROY;
					m_Step = eStep.None;

					// デフォルトのシーンIDを取得
					if (SingletonMonoBehaviour<GameSystem>.Inst.GlobalParam.AdvToNextSceneID != SceneDefine.eSceneID.None)
					{
						m_Owner.NextTransitSceneID = SingletonMonoBehaviour<GameSystem>.Inst.GlobalParam.AdvToNextSceneID;
					}

					// チュートリアルなど
					var tutorialSeq = SingletonMonoBehaviour<GameSystem>.Inst.TutorialMng.GetTutorialSeq();
					// Each tutorial branch fires only when both the tutorial sequence and the ADV
					// just played match.
					if (tutorialSeq == eTutorialSeq.ADVGachaPrevPlayed_NextIsGachaPlay && m_Owner.Player.AdvID == (int)eTutorialADVId.Prev_InGacha)
					{
						m_Owner.NextTransitSceneID = SceneDefine.eSceneID.Gacha;
					}
					else if (tutorialSeq == eTutorialSeq.ADVGachaAfterPlayed_NextIsADVPrologueIntro1Play && m_Owner.Player.AdvID == (int)eTutorialADVId.After_InGacha)
					{
						// 次シーンはダウンロードです
						m_Owner.NextTransitSceneID = SceneDefine.eSceneID.Download;
					}
					else if (tutorialSeq == eTutorialSeq.ADVPrologueIntro1Played_NextIsADVPrologueIntro2Play && m_Owner.Player.AdvID == (int)eTutorialADVId.PrologueIntro1)
					{
						// 次シーンの情報をセットしておく
						SingletonMonoBehaviour<GameSystem>.Inst.GlobalParam.SetAdvParam((int)eTutorialADVId.PrologueIntro2, SceneDefine.eSceneID.Battle);
					}
					else if (tutorialSeq == eTutorialSeq.ADVPrologueIntro2Played_NextIsQuestLogSet && m_Owner.Player.AdvID == (int)eTutorialADVId.PrologueIntro2)
					{
						// Setting -1 keeps this state alive so the tutorial quest request can run
						// before the move to battle.
						m_NextState = -1;
						m_Step = eStep.ToBattleOnTutorial_0;
					}
					else if (tutorialSeq == eTutorialSeq.ADVPrologueEndPlayed && m_Owner.Player.AdvID == (int)eTutorialADVId.PrologueEnd)
					{
						// OP映像再生参照情報を設定
						SingletonMonoBehaviour<GameSystem>.Inst.GlobalParam.SetMoviePlayParam("mv_op", SceneDefine.eSceneID.Town);
						m_Owner.NextTransitSceneID = SceneDefine.eSceneID.MoviePlay;
					}
					return m_NextState;

				case eStep.ToBattleOnTutorial_0:
					// The step moves to the wait step before the request, so a callback that runs
					// right away is not overwritten by this line.
					m_Step = eStep.ToBattleOnTutorial_1;
					SingletonMonoBehaviour<GameSystem>.Inst.TutorialMng.Request_TutorialQuest(OnCompleteTutorialQuest);
					break;

				case eStep.ToBattleOnTutorial_1:
					break;
				
				case eStep.ToBattleOnTutorial_2:
					m_NextState = ADVMain.STATE_DESTROY;
					m_Step = eStep.None;
					m_Owner.NextTransitSceneID = SceneDefine.eSceneID.Battle;
					// Leaves through the destroy state with Battle as the next scene once the
					// tutorial quest request has completed.
					return m_NextState;
			}


			// Returning -1 keeps the current state, including after End, when m_Step is None and
			// no case matches.
			return -1;
		}

		/// <summary>
		/// バックボタン操作時のコールバック
		/// </summary>
		/// <param name="isCallFromShortCut">ショートカットから実行されたか</param>
		protected override void OnClickBackButton(bool isCallFromShortCut)
		{
			base.OnClickBackButton(isCallFromShortCut);
		}

		/// <summary>
		/// ADVのみのクエスト成功リクエスト
		/// </summary>
		public void Request_QuestSuccessAdvOnly(int advID)
		{
			SingletonMonoBehaviour<GameSystem>.Inst.QuestMng.Request_QuestSuccessAdvOnly(OnResponse_QuestSuccessAdvOnly);
		}

		/// <summary>
		/// ADVのみのクエスト成功レスポンス
		/// </summary>
		/// <param name="wwwParam"></param>
		/// <param name="param"></param>
		private void OnResponse_QuestSuccessAdvOnly(Galvitia.MeigewwwParam wwwParam, PlayerResponseTypes.Questlogset param)
		{
			// A null response returns without touching m_Step, so the machine stays in
			// Request_Wait.
			if (param == null)
			{
				return;
			}

			WWWTypes.ResultCode res = param.GetResult();
			if (res != WWWTypes.ResultCode.SUCCESS)
			{
				// On a server error the reserved reward window is cancelled and the flow skips the
				// reward, going to End after the error window is closed.
				APIUtility.ShowErrorWindowOk(res.ToMessageString(), () => { SingletonMonoBehaviour<UI.RewardPlayer>.Inst.SetReserveOpen(false); m_Step = eStep.End; });
				return;
			}

			GameGlobalParameter globalParam = SingletonMonoBehaviour<GameSystem>.Inst.GlobalParam;
			// These settings make the quest scene request its data on entry and open in list mode,
			// with the first-clear flag copied from the quest result.
			globalParam.IsRequestAPIWhenEnterQuestScene = true;

			// 初回のみのお話し設定を参照できるようにリザルトに戻るまでの間、参照用のステートを反映
			globalParam.QuestFirstCleared = SingletonMonoBehaviour<GameSystem>.Inst.QuestMng.GetResult().m_IsFirstClear;
			globalParam.QuestStartMode = GameGlobalParameter.eQuestStartMode.List;
			m_Step = eStep.Reward;
		}

		/// <summary>
		/// ADV追加完了
		/// </summary>
		private void OnResponse_AdvAdd()
		{
			m_Step = eStep.Reward;
		}

		/// <summary>
		/// チュートリアル仮想バトルが正常終了
		/// </summary>
		private void OnCompleteTutorialQuest()
		{
			this.m_Step = eStep.ToBattleOnTutorial_2;
		}
	}
}
