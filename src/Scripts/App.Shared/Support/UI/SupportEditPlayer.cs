/*
 * Singleton that shows the support-edit screen as a child scene loaded on demand. Open stores its
 * arguments, takes over the background and the back button, and starts the step sequence. Update
 * then loads and activates the scene, finds and sets up the SupportEditUI, waits for IsMenuEnd,
 * and unloads the scene. After unloading it restores the previous back-button callback and returns
 * to Hide. Close only starts the out animation; the unload follows through Update.
 */
using System.Collections.Generic;
using UnityEngine;
using UI = UnityEngine.UI;
using System;
using Star.UI.Edit;

namespace Star
{
	namespace UI
	{
		/// <summary>
		/// Reached through its single instance; IsOpen stays true from Open until the child scene
		/// has finished unloading.
		/// </summary>
		public class SupportEditPlayer : SingletonMonoBehaviour<SupportEditPlayer>
		{
			#region private define
			/// <summary>
			/// 管理対象の子シーン定義.
			/// </summary>
			private const SceneDefine.eChildSceneID SCENE_ID = SceneDefine.eChildSceneID.SupportEditUI;

			/// <summary>
			/// ステップ定義.
			/// </summary>
			private enum eStep
			{
				Hide = 0,			//!< 起動中.
				UILoad,				//!< UIロード.
				LoadWait,			//!< UIのロード終了待ち.
				SetupAndPlayIn,		//!< UIのセットアップ + 表示アニメ再生.
				Main,				//!< 表示中.
				UnloadWait			//!< UIのアンロード終了待ち.
			};
			#endregion

			#region private members
			eStep                   m_Step			= eStep.Hide;
			SupportEditUI           m_UI     		= null;
			/// <summary>
			/// Kept from Open until the UI is set up, because scene loading takes several frames.
			/// </summary>
			List<UserSupportData>	m_SupportDatas	= null;
			string					m_PartyName		= null;
			int						m_SupportLimit	= -1;
			PartyEditUIBase.eMode   m_Mode			= PartyEditUIBase.eMode.View;
			Action<bool>			m_SavedBackButtonCallBack;
			Star.UI.Global.GlobalUI.SceneInfoStack	m_SceneInfoStack;

			#endregion

			#region public
			/// <summary>
			/// 閉じた時に呼ばれるイベントハンドラ.
			/// </summary>
			public event System.Action	OnClose;
			#endregion

			#region public
			protected override void Awake(){
				base.Awake();
			}
			#endregion

			public bool IsOpen()
			{
				return (m_Step != eStep.Hide);
			}
			
			public void Open(List<UserSupportData> supportDatas, string partyName, int supportLimit, PartyEditUIBase.eMode mode = PartyEditUIBase.eMode.View)
			{
				// Open is refused unless fully hidden, so a second call made while loading or
				// closing is ignored.
				if(m_Step != eStep.Hide)
				{
					Debug.LogWarningFormat("CharaDetailPlayer.Open() is failed. step:{0}", m_Step);
					return;
				}
				
				m_SupportDatas		= supportDatas;
				m_PartyName			= partyName;
				m_SupportLimit		= supportLimit;
				m_Mode				= mode;
				 
				SingletonMonoBehaviour<GameSystem>.Inst.BackGroundManager.Open(
					Star.UI.BackGround.UIBackGroundManager.eBackGroundOrderID.OverlayUI,
					Star.UI.BackGround.UIBackGroundManager.eBackGroundID.Common, true);

				// The previous back-button handler is saved so that it can be restored once the
				// scene has unloaded.
				m_SavedBackButtonCallBack = SingletonMonoBehaviour<GameSystem>.Inst.GlobalUI.GetBackButtonCallBack();
				SingletonMonoBehaviour<GameSystem>.Inst.GlobalUI.SetBackButtonCallBack(OnClickBackButton);

				m_SceneInfoStack = SingletonMonoBehaviour<GameSystem>.Inst.GlobalUI.AddSceneInfoStack(Global.GlobalSceneInfoWindow.eBackButtonIconType.Back, eSceneInfo.Friend);
				
				// Earlier subscribers are dropped, so OnClose handlers must be attached after
				// Open.
				OnClose	= null;
				
				m_Step = eStep.UILoad;
			}
			
			public void Close()
			{
				// Close works only in Main; the step stays Main until the UI's out animation ends
				// and IsMenuEnd turns true.
				if(m_Step != eStep.Main)
				{
					Debug.LogWarningFormat("CharaDetailPlayer.Close() is failed. step:{0}", m_Step);
					return;
				}

				SingletonMonoBehaviour<GameSystem>.Inst.BackGroundManager.Close(
					Star.UI.BackGround.UIBackGroundManager.eBackGroundOrderID.OverlayUI);

				if(m_UI != null)
				{
					m_UI.PlayOut();
				}
				
				SingletonMonoBehaviour<GameSystem>.Inst.GlobalUI.RemoveSceneInfoStack(m_SceneInfoStack);
				 
				Action_Ext.Call(OnClose);
				// OnClose fires once per Close and is then cleared.
				OnClose = null;
			}
			
			void Update()
			{
				switch(m_Step)
				{
				case eStep.Hide:					// 処理なし.
					break;
					
				case eStep.UILoad:
					// リソースをロード開始.
					SingletonMonoBehaviour<SceneLoader>.Inst.AdditiveChildSceneAsync(SCENE_ID, true);
					m_Step = eStep.LoadWait;
					break;
				case eStep.LoadWait:				// リソースのロードを待つ.
					if(SingletonMonoBehaviour<SceneLoader>.Inst.IsCompleteAdditiveChildScene(SCENE_ID) == true)
					{
						SingletonMonoBehaviour<SceneLoader>.Inst.ActivationChildScene(SCENE_ID);
						m_Step = eStep.SetupAndPlayIn;
					}
					break;
				case eStep.SetupAndPlayIn:			// セットアップ + UI表示演出開始.
					
					// UIを検索.
					m_UI = UIUtility.GetMenuComponent<SupportEditUI>(SceneDefine.CHILD_SCENE_INFOS[SCENE_ID].m_SceneName);
					// If the UI is not yet found in the scene, the step is kept and the search is
					// retried on the next Update.
					if(m_UI == null)
					{
						break;
					}
					m_UI.Setup(m_SupportDatas, m_PartyName, m_SupportLimit, m_Mode);
					
					// 表示演出開始.
					m_UI.PlayIn();
					
					m_Step = eStep.Main;
					break;
				case eStep.Main:					// 表示中.
				{
					// UIが閉じるのを待つ.
					if (m_UI.IsMenuEnd())
					{
						// The reference is dropped before unloading, because the UI belongs to the
						// scene that is being removed.
						m_UI = null;
						SingletonMonoBehaviour<SceneLoader>.Inst.UnloadChildSceneAsync(SCENE_ID);
						m_Step = eStep.UnloadWait;
					}
				}
				break;
				case eStep.UnloadWait:
					if(SingletonMonoBehaviour<SceneLoader>.Inst.IsCompleteUnloadChildScene(SCENE_ID))
					{
						SingletonMonoBehaviour<GameSystem>.Inst.GlobalUI.SetBackButtonCallBack(m_SavedBackButtonCallBack);
						
						if (SingletonMonoBehaviour<GameSystem>.Inst.GlobalUI.IsSelectedShortCut)
						{
							// When a shortcut was selected, the restored handler is called
							// straight away with true, passing that navigation on.
							m_SavedBackButtonCallBack(true);
						}
						
						m_Step = eStep.Hide;
					}
					break;
				}
			}

			#region Callback.
			private void OnClickBackButton(bool isCallFromShortCut)
			{
				this.Close();
			}

			/// <summary>
			/// 画鑑起動開始時に呼ばれます.
			/// </summary>
			private void OnStartIllustView()
			{
				SingletonMonoBehaviour<GameSystem>.Inst.GlobalUI.Close();
			}

			/// <summary>
			/// 画鑑から戻った時に呼ばれます.
			/// </summary>
			private void OnEndIllustView()
			{
				// Reopening the global UI also reinstalls this player's back handler, so Back
				// again leads to Close.
				SingletonMonoBehaviour<GameSystem>.Inst.GlobalUI.Open();
				SingletonMonoBehaviour<GameSystem>.Inst.GlobalUI.SetBackButtonCallBack(this.OnClickBackButton);
			}
			#endregion
		}
	}
}
