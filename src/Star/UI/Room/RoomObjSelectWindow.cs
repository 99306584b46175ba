/*
 * Shows the name of a selected room object together with one of three button sets (info, edit,
 * buy), or with none for OpenMission. It drives four AnimUIPlayer parts so that the requested set
 * plays in and the others play out. Button handlers only record the pressed button in
 * m_SelectButton; callers poll SelectButton and call ResetSelectButton after acting on it.
 * CheckInEnd and CheckOutEnd extend the base transition so it finishes only once none of the four
 * animations is still playing in or out.
 */
namespace Star
{
	namespace UI
	{
		namespace Room
		{
			using UnityEngine;
			using UnityEngine.UI;

			/// <summary>
			/// 部屋オブジェクト 選択時ウィンドウ
			/// </summary>
			public class RoomObjSelectWindow : UIGroup
			{
				/// <summary>
				/// Last button pressed. The handlers only store it and do not close the window.
				/// </summary>
				public enum eButton
				{
					None = 0,
					Info,       // 情報ボタン
					Move,       // 移動ボタン
					PutAway,    // しまうボタン
					Placement,	// 配置ボタン
					Buy,		// 購入ボタン
					Flip,		// 反転ボタン
					Cancel,		// 取消ボタン
				}

				public enum eMode
				{
					Info = 0,
					Edit,
					Buy
				}

				// Value
				private eButton m_SelectButton;

				// Component
				[SerializeField] private Text m_ObjName = null;
				[SerializeField] private CustomButton m_PlacementButton = null;  // 配置ボタン
				[SerializeField] private CustomButton m_BuyButton = null;  // 購入ボタン
				[SerializeField] private CustomButton m_FlipButton = null;
				[SerializeField] private CustomButton m_EditCancelButton = null;
				/// <summary>
				/// Flip and cancel buttons that belong to the buy button set, separate from the
				/// edit set's flip and cancel buttons.
				/// </summary>
				[SerializeField] private CustomButton m_BuyFlipButton = null;
				[SerializeField] private CustomButton m_BuyCancelButton = null;
				[SerializeField] private AnimUIPlayer m_TextAnim = null;
				[SerializeField] private AnimUIPlayer m_InfoButtonsAnim = null;
				[SerializeField] private AnimUIPlayer m_EditButtonsAnim = null;
				[SerializeField] private AnimUIPlayer m_BuyButtonsAnim = null;
				/// <summary>
				/// SetFriendmode(true) makes these buttons non-interactable, and
				/// SetFriendmode(false) makes them interactable again.
				/// </summary>
				[SerializeField, Tooltip("フレンドの場合無効になるボタン")]
				private CustomButton[] m_FriendInvalidButtons = null;

				/// <summary>
				/// 選ばれたボタンを取得
				/// </summary>
				public eButton SelectButton { get { return m_SelectButton; } }

				/// <summary>
				/// 編集時のキャンセルボタンを取得
				/// </summary>
				public CustomButton GetEditCancelButton() { return m_EditCancelButton; }

				public CustomButton GetBuyCancelButton() { return m_BuyCancelButton; }

				/// <summary>
				/// The opening transition counts as finished only when the base check passes and
				/// none of the four parts is still in its IN state.
				/// </summary>
				protected override bool CheckInEnd()
				{
					return base.CheckInEnd() 
						&& m_TextAnim.State != AnimUIPlayer.eState.IN
						&& m_InfoButtonsAnim.State != AnimUIPlayer.eState.IN
						&& m_EditButtonsAnim.State != AnimUIPlayer.eState.IN
						&& m_BuyButtonsAnim.State != AnimUIPlayer.eState.IN;
				}

				/// <summary>
				/// Closing likewise waits until no part is still in its OUT state.
				/// </summary>
				protected override bool CheckOutEnd()
				{
					return base.CheckOutEnd()
						&& m_TextAnim.State != AnimUIPlayer.eState.OUT
						&& m_InfoButtonsAnim.State != AnimUIPlayer.eState.OUT
						&& m_EditButtonsAnim.State != AnimUIPlayer.eState.OUT
						&& m_BuyButtonsAnim.State != AnimUIPlayer.eState.OUT;
				}

				/// <summary>
				/// ウィンドウを開く
				/// </summary>
				public void OpenInfo(eRoomObjectCategory category, int objID)
				{
					// In info mode the name text and info buttons play in while the edit and buy
					// sets play out. Each call is skipped when the part is already in its target
					// state, so a part that is already showing is not restarted.
					base.Open();

					// The name comes from the object list data, looked up by category and ID.
					RoomObjectListDB_Param param = RoomObjectListUtil.GetObjectParam(category, objID);
					m_ObjName.text = param.m_Name;

					// アニメを操作
					if (m_TextAnim.State != AnimUIPlayer.eState.SHOW)
					{
						m_TextAnim.PlayIn();
					}
					if (m_InfoButtonsAnim.State != AnimUIPlayer.eState.SHOW)
					{
						m_InfoButtonsAnim.PlayIn();
					}
					if (m_EditButtonsAnim.State != AnimUIPlayer.eState.HIDE)
					{
						m_EditButtonsAnim.PlayOut();
					}
					if (m_BuyButtonsAnim.State != AnimUIPlayer.eState.HIDE)
					{
						m_BuyButtonsAnim.PlayOut();
					}
				}

				/// <summary>
				/// ウィンドウを開く
				/// </summary>
				public void OpenEdit(eRoomObjectCategory category, int objID, bool canFlip = true)
				{
					base.Open();

					// Flip is set again on every call; canFlip defaults to true.
					m_FlipButton.Interactable = canFlip;

					RoomObjectListDB_Param param = RoomObjectListUtil.GetObjectParam(category, objID);
					m_ObjName.text = param.m_Name;

					// アニメを操作
					if (m_TextAnim.State != AnimUIPlayer.eState.SHOW)
					{
						m_TextAnim.PlayIn();
					}
					if (m_InfoButtonsAnim.State != AnimUIPlayer.eState.HIDE)
					{
						m_InfoButtonsAnim.PlayOut();
					}
					if (m_EditButtonsAnim.State != AnimUIPlayer.eState.SHOW)
					{
						m_EditButtonsAnim.PlayIn();
					}
					if (m_BuyButtonsAnim.State != AnimUIPlayer.eState.HIDE)
					{
						m_BuyButtonsAnim.PlayOut();
					}
				}

				/// <summary>
				/// ウィンドウを開く
				/// </summary>
				public void OpenBuy(eRoomObjectCategory category, int objID, bool canFlip = true)
				{
					base.Open();

					RoomObjectListDB_Param param = RoomObjectListUtil.GetObjectParam(category, objID);

					// The buy set's flip button follows canFlip, which defaults to true.
					m_BuyFlipButton.Interactable = canFlip;
					m_BuyCancelButton.Interactable = !GameSystem.Inst.TutorialMng.IsRoomTutorial();	// チュートリアルが終わるまではキャンセルボタンは使わせない
					m_ObjName.text = param.m_Name;

					// アニメを操作
					if (m_TextAnim.State != AnimUIPlayer.eState.SHOW)
					{
						m_TextAnim.PlayIn();
					}
					if (m_InfoButtonsAnim.State != AnimUIPlayer.eState.HIDE)
					{
						m_InfoButtonsAnim.PlayOut();
					}
					if (m_EditButtonsAnim.State != AnimUIPlayer.eState.HIDE)
					{
						m_EditButtonsAnim.PlayOut();
					}
					if (m_BuyButtonsAnim.State != AnimUIPlayer.eState.SHOW)
					{
						m_BuyButtonsAnim.PlayIn();
					}
				}

				/// <summary>
				/// ウィンドウを開く
				/// </summary>
				public void OpenMission()
				{
					base.Open();

					// Uses a fixed literal name instead of a lookup, and hides all three button
					// sets so only the name is shown.
					m_ObjName.text = "メッセージボード";

					// アニメを操作
					if (m_TextAnim.State != AnimUIPlayer.eState.SHOW)
					{
						m_TextAnim.PlayIn();
					}
					if (m_InfoButtonsAnim.State != AnimUIPlayer.eState.HIDE)
					{
						m_InfoButtonsAnim.PlayOut();
					}
					if (m_EditButtonsAnim.State != AnimUIPlayer.eState.HIDE)
					{
						m_EditButtonsAnim.PlayOut();
					}
					if (m_BuyButtonsAnim.State != AnimUIPlayer.eState.HIDE)
					{
						m_BuyButtonsAnim.PlayOut();
					}
				}

				/// <summary>
				/// 閉じる
				/// </summary>
				public override void Close()
				{
					// Plays out every part not already hidden, whichever open method showed the
					// window.
					base.Close();

					// アニメを操作
					if (m_TextAnim.State != AnimUIPlayer.eState.HIDE)
					{
						m_TextAnim.PlayOut();
					}
					if (m_InfoButtonsAnim.State != AnimUIPlayer.eState.HIDE)
					{
						m_InfoButtonsAnim.PlayOut();
					}
					if (m_EditButtonsAnim.State != AnimUIPlayer.eState.HIDE)
					{
						m_EditButtonsAnim.PlayOut();
					}
					if (m_BuyButtonsAnim.State != AnimUIPlayer.eState.HIDE)
					{
						m_BuyButtonsAnim.PlayOut();
					}
				}

				/// <summary>
				/// 配置ボタンの有効状態を変更
				/// </summary>
				/// <param name="flg"></param>
				public void SetPlaceButtonEnable(bool flg)
				{
					// One flag controls both the placement and the buy button.
					m_PlacementButton.Interactable = flg;
					m_BuyButton.Interactable = flg;
				}

				/// <summary>
				/// フレンドの部屋モードの時、ボタンをタップ不可にする
				/// </summary>
				/// <param name="flg"></param>
				public void SetFriendmode(bool flg)
				{
					// With flg true every listed button is disabled; with false they are all
					// enabled again.
					for (int i = 0; i < m_FriendInvalidButtons.Length; i++)
					{
						m_FriendInvalidButtons[i].Interactable = !flg;
					}
				}

				/// <summary>
				/// 選択ボタンをリセット
				/// </summary>
				public void ResetSelectButton()
				{
					// SelectButton keeps returning the last pressed button until this is called.
					m_SelectButton = eButton.None;
				}
				
				/// <summary>
				/// 情報ボタン
				/// </summary>
				public void OnClickInfoButton()
				{
					m_SelectButton = eButton.Info;
				}

				/// <summary>
				/// 移動ボタン
				/// </summary>
				public void OnClickMoveButton()
				{
					m_SelectButton = eButton.Move;
				}

				/// <summary>
				/// しまうボタン
				/// </summary>
				public void OnClickPutAwayButton()
				{
					m_SelectButton = eButton.PutAway;
				}

				/// <summary>
				/// 配置ボタンを押した際の処理
				/// </summary>
				public void OnClickPlacementButton()
				{
					m_SelectButton = eButton.Placement;
				}

				/// <summary>
				/// 購入ボタンを押した際の処理
				/// </summary>
				public void OnClickBuyButton()
				{
					m_SelectButton = eButton.Buy;
				}

				/// <summary>
				/// 反転ボタンを押した際の処理
				/// </summary>
				public void OnClickFlipButton()
				{
					m_SelectButton = eButton.Flip;
				}

				/// <summary>
				/// キャンセルボタンを押した際の処理
				/// </summary>
				public void OnClickCancelButton()
				{
					m_SelectButton = eButton.Cancel;
				}
			}
		}
	}
}
