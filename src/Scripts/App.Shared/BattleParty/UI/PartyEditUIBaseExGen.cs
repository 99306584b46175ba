/*
 * Generic party-edit screen that drives an extended main group of type MainGroupType, plus
 * optional name-change and party-detail groups, through the step held in m_Step. Setup wires the
 * main group's click, hold and weapon events back into this class. Update then advances the step:
 * In waits for the show animations, Idle accepts input, CharaDetail and Weapon wait for their
 * external players to close, and Out tears the groups down and reaches End, which IsMenuEnd
 * reports. Subclasses supply member removal, the character detail opener and the stored party name
 * through virtual hooks.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Star
{
	namespace UI
	{
		namespace Edit
		{
			/// <summary>
			/// MainGroupType fixes the concrete main group, so a subclass can call that group's own
			/// members through m_MainGroupEx without casting.
			/// </summary>
			public abstract class PartyEditUIBaseExGen<MainGroupType> : PartyEditUIBase
				where MainGroupType : PartyEditMainGroupBase
			{
				/// <summary>
				/// Extra animated elements whose IN and OUT states are polled together with the
				/// main group before the In and Out steps may finish.
				/// </summary>
				[SerializeField][Tooltip("非推奨.")]
				AnimUIPlayer[] m_AnimUIPlayerArray;

				[SerializeField][Tooltip("拡張メインUIGroup.現状バトル編成のみ.こちらがnullなら従来のフローを使う.")]
				protected MainGroupType m_MainGroupEx;

				[SerializeField][Tooltip("拡張名前変更UIGroup.現状バトル編成のみ.こちらがnullなら従来のフローを使う.")]
				PartyEditPartyNameChangeGroup m_PartyNameChangeGroupEx;

				[SerializeField][Tooltip("拡張パーティ詳細パネル.現状バトル編成のみ.こちらがnullなら従来のフローを使う.")]
				PartyEditPartyDetailGroup m_PartyDetailGroupEx;
				
				protected bool m_AddScrollCallback;

				/// <summary>
				/// Only ChangeStep writes this, and it applies the input enabling that belongs to
				/// the new step at the same time.
				/// </summary>
				eStep m_Step;
				
				void Start()
				{
				}

				public override void Setup(eMode mode = eMode.Edit, int startPartyIndex = -1, EquipWeaponPartiesController parties = null)
				{
					// Handlers are removed before they are added, so calling Setup again, as
					// Dissolution does, leaves one subscription each; removing a handler that is
					// not attached does nothing.
					m_MainGroupEx.OnClickChara	-= OnClickCharaCallBack;
					m_MainGroupEx.OnHoldChara  -= OnHoldCharaCallBack;
					m_MainGroupEx.OnClickWeapon -= OnClickWeaponCallBack;
					m_MainGroupEx.OnClickChara	+= OnClickCharaCallBack;
					m_MainGroupEx.OnHoldChara  += OnHoldCharaCallBack;
					m_MainGroupEx.OnClickWeapon += OnClickWeaponCallBack;

					// The UI-level mode is converted to the main group's own mode enum before it
					// is passed on.
					m_MainGroupEx.Setup(this, ConvertPartyEditUIBaseeModeToPartyEditMainGroupeMode(mode), startPartyIndex, parties);

					m_Mode		= mode;
					
					SetupPartyDetailPanel();
				}
				
				protected void SetupPartyDetailPanel()
				{
					// The detail group is optional; without m_PartyDetailGroupEx this setup is
					// skipped entirely.
					if(GetPartyDetailPanel() != null)
					{
						// The panel starts with DataIdx -1 and receives real party data only
						// later, through Apply in OnClickOpenPartyDetailButton.
						GetPartyDetailPanel().DataIdx = -1;
						
						GetPartyDetailPanel().Setup();
						
						GetPartyDetailPanel().GameObject.SetActive(true);
						
						GetPartyDetailPanel().Scroll = null;							// OnClickPageSignalでページを戻すための設定.
						
						GetPartyDetailPanel().SetEditMode(PartyEditUIBase.ConvertPartyEditUIBaseeModeToEnumerationPanelCoreBaseeMode(PartyEditUIBase.eMode.PartyDetail));
					}
				}
				
				public PartyPanelData GetPartyData(int idx)
				{
					return m_MainGroupEx.GetPartyData(idx);
				}

				void Update()
				{
					UpdateStep();
				}

				void UpdateStep()
				{
					switch(m_Step)
					{
						case eStep.Hide:
							// 処理なし.
							break;
						case eStep.In:
							{
								bool isDone = true;
								// The In step ends only when no animated element is still in the
								// IN state and the main group is no longer playing in or out.
								for(int i=0; i<m_AnimUIPlayerArray.Length; ++i)
								{
									if(m_AnimUIPlayerArray[i].State == AnimUIPlayer.eState.IN)
									{
										isDone = false;
										break;
									}
								}

								if (m_MainGroupEx.IsPlayingInOut)
								{
									isDone = false;
								}

								if(isDone == true)
								{
									ChangeStep(eStep.Idle);
								}
							}
							break;
						case eStep.Idle:
							// 処理なし.
							break;
						case eStep.Out:
							{
								bool isDone = true;
								for(int i=0; i<m_AnimUIPlayerArray.Length; ++i)
								{
									if(m_AnimUIPlayerArray[i].State == AnimUIPlayer.eState.OUT)
									{
										isDone = false;
										break;
									}
								}

								// Out also requires the main group to report its out play done;
								// both groups are then destroyed before End, so neither may be
								// used after this point.
								if (!m_MainGroupEx.IsDonePlayOut)
								{
									isDone = false;
								}

								if(isDone == true)
								{
									m_MainGroupEx.Destroy();
									if(GetPartyDetailPanel() != null)
									{
										GetPartyDetailPanel().Destroy();
									}
									ChangeStep(eStep.End);
								}
							}
							break;
						case eStep.End:
							// Hook for subclasses; it runs on every UpdateStep call while the step
							// stays at End.
							UpdateStepEnd();
							break;
						case eStep.CharaDetail:
							//<キャラ詳細から戻ったらスクロールがおかしくなるバグ修正>
							if(!SingletonMonoBehaviour<CharaDetailPlayer>.Inst.IsOpen())
							{
								// Refreshing the scroll after the detail player closes restores
								// the list before Idle re-enables input.
								m_MainGroupEx.RefreshScroll();
								ChangeStep(eStep.Idle);
							}
							break;
						case eStep.Weapon:
							if(!Star.UI.WeaponList.WeaponListPlayer.Inst.IsOpen())
							{
								// Resetup reloads the main group so that weapon changes made in
								// the list are shown.
								m_MainGroupEx.Resetup();
								ChangeStep(eStep.Idle);
							}
							break;
					}
				}

				protected virtual void UpdateStepEnd()
				{
				}

				protected void ChangeStep(eStep step)
				{
					// The field is set before the switch, so the nested ChangeStep in
					// NameChangeClose can overwrite it with Idle.
					m_Step = step;
					switch(m_Step)
					{
						case eStep.Hide:
							SetEnableInput(false);
							break;
						case eStep.In:
							SetEnableInput(false);
							break;
						case eStep.Out:
							SetEnableInput(false);
							break;
						case eStep.Idle:
							SetEnableInput(true);
							// Idle is the only step that turns input back on, both for this UI and
							// for the main group.
							GetMainGroup().SetEnableInput(true);
							break;
						case eStep.NameChange:
							{
								GetPartyNameChangeGroup().Open();
								SetPartyNameChangeInputFieldText(m_MainGroupEx.GetSelectedPartyName());
							}
							break;
						case eStep.NameChangeClose:
							{
								GetPartyNameChangeGroup().Close();
								// NameChangeClose is transient: it closes the group and switches
								// to Idle within the same call.
								ChangeStep(eStep.Idle);
							}
							break;
						case eStep.CharaDetail:
							GetMainGroup().SetEnableInput(false);

							EquipWeaponPartyMemberController selectPartyChara = null;
							// A character chosen by management ID goes to the subclass opener.
							// Otherwise a party slot character opens the detail player directly
							// unless its slot is Empty or Lock. If nothing opens, UpdateStep
							// returns to Idle as soon as the detail player reports it is not open.
							if(0 <= m_MainGroupEx.SelectCharaMngID)
							{
								OpenCharaDetailPlayer();
							}
							else if((selectPartyChara = m_MainGroupEx.SelectPartyChara) != null)
							{
								var characterDataType = selectPartyChara.GetCharacterDataType();

								if(characterDataType != eCharacterDataType.Empty && characterDataType != eCharacterDataType.Lock)
								{
									SingletonMonoBehaviour<CharaDetailPlayer>.Inst.Open(selectPartyChara);
								}
								else
								{
									// 空などの場合は何もしない
								}
							}
							break;
						case eStep.Weapon:
							SetEnableInput(false);
							break;
					}
				}

				public override void PlayIn()
				{
					ChangeStep(eStep.In);
					SetEnableInput(false);

					for(int i=0; i<m_AnimUIPlayerArray.Length; ++i)
					{
						m_AnimUIPlayerArray[i].PlayIn();
					}

					// メイングループを開く.
					GetMainGroup().Open();
				}

				public override void PlayOut()
				{
					ChangeStep(eStep.Out);
					SetEnableInput(false);

					for(int i=0; i<m_AnimUIPlayerArray.Length; ++i)
					{
						m_AnimUIPlayerArray[i].PlayOut();
					}

					// メイングループを閉じる.
					GetMainGroup().Close();
				}

				public void Dissolution()
				{
					// The index is read before the loop, because the Setup call at the end
					// rebuilds the main group.
					int partyIdx = m_MainGroupEx.SelectPartyIndex;

					// Each child slot of the selected party is removed through the subclass hook;
					// the child count is read again on every pass of the loop.
					for(int i=0; i<m_MainGroupEx.HowManyChildPanelAllChildren(); ++i)
					{
						RemoveMember(partyIdx, i);
					}

					m_MainGroupEx.ScrollRemoveAll();
					// Setup runs again with the same mode and party index, so the emptied party is
					// reloaded into the view.
					Setup(m_Mode, partyIdx);

					// 拠点のアバターが着替わるよう補正.
					SingletonMonoBehaviour<GameSystem>.Inst.GlobalParam.IsDirtyPartyEdit = true;
				}
				
				protected virtual void RemoveMember(int partyIndex, int memberIndex)
				{
				}

				public virtual void OpenCharaDetailPlayer()
				{
				}

				public override bool IsMenuEnd()
				{
					// Becomes true only after the Out step has destroyed the groups; an outer
					// player polls this to know when it can unload the screen.
					return m_Step == eStep.End;
				}

				#region Get
				protected override PartyEditMainGroupBase GetMainGroupBase()
				{
					return m_MainGroupEx;
				}

				public UIGroup GetMainGroup()
				{
					if(m_MainGroupEx == null)
					{
						return null;
					}
					else
					{
						return m_MainGroupEx;
					}
				}

				public UIGroup GetPartyNameChangeGroup()
				{
					if(m_PartyNameChangeGroupEx == null)
					{
						return null;
					}
					return m_PartyNameChangeGroupEx;
				}

				public InputField GetPartyNameChangeInputField()
				{
					if(m_PartyNameChangeGroupEx == null)
					{
						return null;
					}
					return m_PartyNameChangeGroupEx.GetInputField();
				}

				public string GetPartyNameChangeInputFieldText()
				{
					if(m_PartyNameChangeGroupEx)
					{
						return m_PartyNameChangeGroupEx.GetInputFieldText();
					}

					return GetPartyNameChangeInputField().text;
				}

				public void SetPartyNameChangeInputFieldText(string partyName)
				{
					if(m_PartyNameChangeGroupEx)
					{
						m_PartyNameChangeGroupEx.SetInputFieldText(partyName);
					}
					else
					{
						GetPartyNameChangeInputField().text = partyName;
					}
				}

				public CustomButton GetPartyNameChangeDecideButton()
				{
					if(m_PartyNameChangeGroupEx == null)
					{
						return null;
					}
					return m_PartyNameChangeGroupEx.GetDecideButton();
				}

				public UIGroup GetPartyDetailGroup()
				{
					if(m_PartyDetailGroupEx == null)
					{
						return null;
					}
					return m_PartyDetailGroupEx;
				}

				public PartyDetailPanel GetPartyDetailPanel()
				{
					if(m_PartyDetailGroupEx == null)
					{
						return null;
					}
					return m_PartyDetailGroupEx.GetPanel();
				}
				#endregion
				
				#region CallBack
				public void CloseNameChangeWindow()
				{
					// Cancelling discards the typed text by writing the stored name back to the
					// main group before the window closes.
					m_MainGroupEx.SetPartyName(GetGlobalParamPartyName(m_MainGroupEx.SelectPartyMngID));
					ChangeStep(eStep.NameChangeClose);
				}
				
				public string GetPartyName(int partyIndex)
				{
					return m_MainGroupEx.GetPartyName(partyIndex);
				}

				public virtual string GetGlobalParamPartyName(long partyMngId)
				{
					return SingletonMonoBehaviour<GameSystem>.Inst.UserDataMng.GetUserBattlePartyData(m_MainGroupEx.SelectPartyMngID).PartyName;
				}


				public override void OnClickCharaCallBack()
				{
					// Records which button fired, then lets the base class dispatch the click.
					m_SelectButton = eButton.Chara;
					ExecuteOnClickButton();
				}

				public override void OnHoldCharaCallBack()
				{
					// Holding a character opens its details in every mode except QuestStart.
					if(m_Mode != eMode.QuestStart)
					{
						ChangeStep(eStep.CharaDetail);
					}
				}

				public override void OnClickWeaponCallBack()
				{
					// 武器が付けられる場所じゃないと。
					if(ModeToWeaponActive(m_Mode))
					{
						// A value of -1 means no character is selected, and the click is ignored.
						if(m_MainGroupEx.SelectCharaMngID != -1)
						{
							EquipWeaponCharacterDataController controller = m_MainGroupEx.SelectPartyChara;
							EquipWeaponManagedPartyMemberController managedController = null;
							// Only managed battle-party or support-party members carry the party
							// and slot indexes needed to open the weapon list.
							if(controller.GetCharacterDataControllerType() == eCharacterDataControllerType.ManagedBattleParty || controller.GetCharacterDataControllerType() == eCharacterDataControllerType.ManagedSupportParty)
							{
								managedController  = (EquipWeaponManagedPartyMemberController)controller;
							}
							
							if(managedController != null)
							{
								// The list opens only if the user owns at least one weapon of the
								// character's class; otherwise a message window reports that none
								// is owned.
								if(EditUtility.GetUserWeaponDataRefineClassFromUserData(managedController.GetClassType()).Count > 0){
									if(managedController.GetCharacterDataControllerType() == eCharacterDataControllerType.ManagedBattleParty)
									{
										Star.UI.WeaponList.WeaponListPlayer.Inst.Open(EditUtility.GetBattlePartyUserBattlePartyData(managedController.GetPartyIndex()), managedController.GetPartySlotIndex());
									}
									else if(managedController.GetCharacterDataControllerType() == eCharacterDataControllerType.ManagedSupportParty)
									{
										Star.UI.WeaponList.WeaponListPlayer.Inst.Open(EditUtility.GetSupportPartyUserSupportPartyData(managedController.GetPartyIndex()), managedController.GetPartySlotIndex());
									}
									// When the list closes, OnCloseWeaponList refreshes the
									// scroll.
									Star.UI.WeaponList.WeaponListPlayer.Inst.OnClose += OnCloseWeaponList;
								}
								else
								{
									SingletonMonoBehaviour<GameSystem>.Inst.CmnMsgWindow.Open(CommonMessageWindow.eType.OK,
																SingletonMonoBehaviour<GameSystem>.Inst.DbMng.GetTextCommon(eText_CommonDB.PartyEditNotHaveClassWeaponTitle),
																SingletonMonoBehaviour<GameSystem>.Inst.DbMng.GetTextCommon(eText_CommonDB.PartyEditNotHaveClassWeaponMessage)
																);
								}
							}
							else
							{
								Debug.LogError("不正なステートのため武器リストを開けません.");
							}

							// The Weapon step is entered even when only the message window was
							// shown; UpdateStep leaves it once the weapon list reports it is not
							// open.
							ChangeStep(eStep.Weapon);
						}
					}
				}

				void OnCloseWeaponList()
				{
					m_MainGroupEx.RefreshScroll();
				}
				
				public void OnNameChangeButton()
				{
					ChangeStep(eStep.NameChange);
				}

				public void OnClickDecideNameChangeButton()
				{
					OnPartyNameInputFieldValueChanged();

					// A rename is sent only when the text differs from the stored name; an
					// unchanged name just closes the window.
					if(GetPartyNameChangeInputFieldText() != GetGlobalParamPartyName(m_MainGroupEx.SelectPartyMngID))
					{
						ExecuteOnDecideNameChange(GetPartyNameChangeInputFieldText());
					}
					else
					{
						ChangeStep(eStep.NameChangeClose);
					}
				}

				public void OnCancelNameChangeButton()
				{
					CloseNameChangeWindow();
				}

				public void OnClickResetButton()
				{
					var gs	= SingletonMonoBehaviour<GameSystem>.Inst;
					var db	= gs.DbMng;
					gs.CmnMsgWindow.Open(
						CommonMessageWindow.eType.YES_NO,
						db.GetTextCommon(eText_CommonDB.PartyEditCheckResetWindowTitle),
						db.GetTextCommon(eText_CommonDB.PartyEditCheckResetWindowMessage),
						onClose:OnClickCheckResetWindowButton
						);
				}

				public void OnClickCheckResetWindowButton(int index)
				{
					// Convert.ToBoolean returns false only for 0, so the reset runs only when the
					// confirmation window closes with index 0.
					if(!System.Convert.ToBoolean(index))
					{
						Dissolution();
					}
				}

				public void OnClickOpenPartyDetailButton()
				{
					if(GetPartyDetailGroup() != null)
					{
						PartyDetailPanel panel = GetPartyDetailPanel();
						if(panel != null)
						{
							// The panel is filled with the currently selected party before the
							// detail group opens.
							panel.Apply(GetPartyData(m_MainGroupEx.SelectPartyIndex));
						}
						GetPartyDetailGroup().Open();
					}
				}

				public void OnClickClosePartyDetailButton()
				{
					if(GetPartyDetailGroup() != null)
					{
						GetPartyDetailGroup().Close();
					}
				}

				public void OnPartyNameInputFieldValueChanged()
				{
				}



				public override void OnChangePage()
				{
				}
				#endregion


			}
		}
	}
}
