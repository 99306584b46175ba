/*
 * Prepares and plays the gacha result animation. It waits for the game system and, in one tutorial
 * step, may fetch the latest gacha log first. It then builds a GachaPlayScene on the owner, whose
 * Update ticks it each frame. Next it closes the loading screen and plays, and once playback ends
 * it chooses the next scene.
 */
using UnityEngine;

namespace Star
{
	public class GachaPlayState_Main : GachaPlayState
	{
		private enum eStep
		{
			None = -1,          // 初期化.
			First = 0,          // 初回.
			GachaLogRequest,    // ガチャログ取得.
			GachaLogRequest_Wait,// ガチャログ取得待ち.
			Prepare,            // 準備.
			Prepare_Wait,       // 準備完了待ち.
			Play,				// ガチャ演出開始.
			Main,               // ガチャ演出待ち.
			Destory,			// 破棄.
			Destory_Wait,		// 破棄待ち.
			End,				// 終了.
		}

		private eStep m_Step = eStep.None;
		/// <summary>
		/// True once the latest log has been fetched; Prepare then shows GetGachaLog() instead of
		/// GetResults().
		/// </summary>
		bool m_IsStartResult = false;

		public GachaPlayState_Main( GachaPlayMain owner ) : base( owner ) { }

		public override int GetStateID()
		{
			return GachaPlayMain.STATE_MAIN;
		}

		public override void OnStateEnter()
		{
			this.m_Step = eStep.First;
		}

		public override void OnStateExit()
		{

		}

		public override void OnDispose()
		{
		}

		public override int OnStateUpdate()
		{
			switch( this.m_Step )
			{
				case eStep.First:
				{
					// Stays in First until the GameSystem singleton exists and reports itself
					// available.
					if( SingletonMonoBehaviour<GameSystem>.Inst == null
					|| !SingletonMonoBehaviour<GameSystem>.Inst.IsAvailable() )
					{
						break;
					}

					this.m_Step = eStep.Prepare;

					eTutorialSeq seq = SingletonMonoBehaviour<GameSystem>.Inst.TutorialMng.GetTutorialSeq();

					// If this tutorial step finds no stored results, the latest log is requested
					// first so the animation has data to show.
					if( seq == eTutorialSeq.GachaPlayed_NextIsGachaDecide )
					{
						System.Collections.Generic.List<Gacha.Result> list = SingletonMonoBehaviour<GameSystem>.Inst.Gacha.GetResults();

						if( list == null || list.Count == 0 )
						{
							this.m_Step = eStep.GachaLogRequest;
						}
					}
				}
				break;

				case eStep.GachaLogRequest:
				{
					SingletonMonoBehaviour<GameSystem>.Inst.Gacha.Request_GachaLogGetLatest( this.OnResponse_GachaLogGetLatest, false );

					this.m_Step = eStep.GachaLogRequest_Wait;
				}
				break;

				// Does nothing; OnResponse_GachaLogGetLatest moves the step on to Prepare.
				case eStep.GachaLogRequest_Wait:
				{

				}
				break;

				case eStep.Prepare:
				{
					System.Collections.Generic.List<Gacha.Result> list = null;

					if( this.m_IsStartResult )
					{
						list = SingletonMonoBehaviour<GameSystem>.Inst.Gacha.GetGachaLog();
					}
					else
					{
						list = SingletonMonoBehaviour<GameSystem>.Inst.Gacha.GetResults();
					}

					// Assigning the scene to the owner lets GachaPlayMain's Update drive it every
					// frame and its Destroy release it.
					this.m_Owner.GachaPlayScene = new GachaPlayScene();
					this.m_Owner.GachaPlayScene.Prepare( list, Camera.main, this.m_IsStartResult );

					this.m_Step = eStep.Prepare_Wait;
				}
				break;

				case eStep.Prepare_Wait:
				{
					if( this.m_Owner.GachaPlayScene.IsCompletePrepare() == false )
					{
						break;
					}

					// The loading screen is closed only after preparation finishes, and Play waits
					// for that close to complete before starting.
					GameSystem.Inst.LoadingUI.Close();

					this.m_Step = eStep.Play;
				}
				break;

				case eStep.Play:
				{
					// ローディング表示中は何もしない.
					if( GameSystem.Inst.LoadingUI.IsComplete() == false )
					{
						break;
					}

					this.m_Owner.GachaPlayScene.Play();

					this.m_Step = eStep.Main;
				}
				break;

				case eStep.Main:
				{
					if( this.m_Owner.GachaPlayScene.IsCompletePlay() == false )
					{
						break;
					}

					eTutorialSeq seq = SingletonMonoBehaviour<GameSystem>.Inst.TutorialMng.GetTutorialSeq();

					// In this tutorial step the flow continues into an ADV scene with fixed
					// parameters; otherwise it returns to the gacha selection scene.
					if( seq == eTutorialSeq.GachaDecided_NextIsADVGachaAfterPlay )
					{
						this.m_Owner.NextTransitSceneID = SceneDefine.eSceneID.ADV;
						SingletonMonoBehaviour<GameSystem>.Inst.GlobalParam.SetAdvParam(
							1000001,
							SceneDefine.eSceneID.ADV,
							false
							);
					}
					else
					{
						this.m_Owner.NextTransitSceneID = SceneDefine.eSceneID.Gacha;
					}

					return (int)eState.End;
				}

				default:
					break;
			}

			return -1;
		}

		private void OnResponse_GachaLogGetLatest()
		{
			this.m_IsStartResult = true;
			this.m_Step = eStep.Prepare;
		}
	}
}
