/*
 * Shows the room-object list window in one of three modes: owned objects, owned objects restricted
 * to bedding, or the shop. Open refreshes the counters and decides whether list data must be
 * reloaded. If it must, m_IsDonePrepare stays false and Update keeps calling UpdateOpen on the
 * relevant list until it reports IsAvailable, then fills the tabs and scroll view and opens the
 * group. Tab clicks refilter the list through ChangeCategory and rebuild the rows with
 * ApplyScroll. A row button records its choice, object ID and category, closes the window, and the
 * caller reads them through the public properties.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace Star
{
	namespace UI
	{
		namespace Room
		{
			/// <summary>
			/// 部屋オブジェクト リスト
			/// </summary>
			public class RoomObjListWindow : UIGroup
			{
				/// <summary>
				/// Which row button closed the window; set to None by each Open until a row is
				/// pressed.
				/// </summary>
				public enum eButton
				{
					None = 0,
					Placement,
					Sell,
					Buy
				}

				/// <summary>
				/// Selects the data source and tab rules; HaveBedding shares the owned list with
				/// Have but locks the tabs to bedding.
				/// </summary>
				public enum eMode
				{
					Have = 0,	// 所持リスト
					HaveBedding,// ベッドリスト
					Shop		// ショップリスト
				}

				// Value
				private eMode m_Mode;
				/// <summary>
				/// Object ID from the last row button; -1 until one is pressed, and Open does not
				/// reset it.
				/// </summary>
				private int m_SelectObjID = -1;
				private eButton m_SelectButton;
				private eRoomObjectCategory m_SelectObjCategory;

				/// <summary>
				/// Owned-object list, created here; the shop list instead comes in through Setup
				/// and can stay loaded between opens.
				/// </summary>
				private RoomObjHaveList m_HaveList = new RoomObjHaveList();
				private RoomObjShopList m_ShopList;

				// Component
				[SerializeField] private Text m_PlacementNumText = null;
				[SerializeField] private Text m_StoreNumText = null;
				[SerializeField] private Text m_HaveGoldText = null;
				[SerializeField] private ScrollViewBase m_Scroll = null;
				[SerializeField] private TabGroup m_TabGroup = null;
				[SerializeField] private CustomButton m_CloseButton = null;

				/// <summary>
				/// True once the current mode's list reports IsAvailable and has been applied;
				/// while false, Update polls the list every frame.
				/// </summary>
				private bool m_IsDonePrepare;
				private GameObject m_GameObject;
				/// <summary>
				/// Set once the tutorial canvas has been attached to a list row, so that step runs
				/// at most once; nothing in this class clears it.
				/// </summary>
				private bool m_IsOpenTutorial;

				/// <summary>
				/// 選ばれたボタンを取得
				/// </summary>
				public eButton SelectButton { get { return m_SelectButton; } }
				public int SelectObjID { get { return m_SelectObjID; } }
				public eRoomObjectCategory SelectObjCategory { get { return m_SelectObjCategory; } }

				/// <summary>
				/// セットアップ
				/// </summary>
				public void Setup(RoomObjShopList shopList)
				{
					// Setup must run before Open, since Open and Update rely on m_ShopList,
					// m_GameObject, the scroll view and the tab group prepared here.
					m_ShopList = shopList;

					m_GameObject = gameObject;
					// Hidden until Open activates it.
					m_GameObject.SetActive(false);

					m_Scroll.Setup();

					// タブを作成
					string[] tabNames = new string[14];
					// Tab 0 is the "all" tab; tab i for i of 1 or more takes the category text i -
					// 1 entries after the desk entry, giving 13 category tabs.
					for(int i = 0; i < tabNames.Length; i++)
					{
						if (i == 0)
						{
							tabNames[i] = GameSystem.Inst.DbMng.GetTextCommon(eText_CommonDB.CommonAll);
						}
						else
						{
							tabNames[i] = GameSystem.Inst.DbMng.GetTextCommon(eText_CommonDB.RoomObjCategoryDesk + i - 1);
						}
					}
					m_TabGroup.Setup(tabNames);
					m_TabGroup.OnChangeIdx += OnClickTabCallBack;
				}

				/// <summary>
				/// Matches the mapping in Setup and ChangeCategory: category 0 maps to tab 1,
				/// because tab 0 is the unfiltered "all" tab.
				/// </summary>
				public int CategoryToTabIdx(eRoomObjectCategory category)
				{
					return (int)category + 1;
				}

				/// <summary>
				/// 開く
				/// </summary>
				public void Open(eMode mode)
				{
					// 数表示
					StringBuilder str = new StringBuilder();
					// Placed-object count shown against the literal 50, e.g. "12 / 50".
					str.Append(UserRoomUtil.GetUserRoomObjPlacementNum().ToString());
					str.Append(" / ");
					str.Append(50.ToString());
					m_PlacementNumText.text = str.ToString();

					// Empties the builder so it can be reused for the stored count against the
					// user's RoomObjectLimit.
					str.Length = 0;
					str.Append(UserRoomUtil.GetUserRoomObjRemainNum().ToString());
					str.Append(" / ");
					str.Append(GameSystem.Inst.UserDataMng.UserData.RoomObjectLimit.ToString());
					m_StoreNumText.text = str.ToString();

					m_HaveGoldText.text = UIUtility.GoldValueToString(GameSystem.Inst.UserDataMng.UserData.Gold);

					// Clears the previous choice so a caller checking SelectButton after close
					// does not see a stale button.
					m_SelectButton = eButton.None;

					// 前回とモードが違う場合はデータ取得からやり直し
					if (m_Mode != mode)
					{
						// A mode change forces a reload; the switch below also forces it for both
						// owned modes, so only the Shop path can keep a finished preparation.
						m_IsDonePrepare = false;
					}
					m_Mode = mode;

					// モード別のオープン準備
					switch (mode)
					{
						case eMode.Have:
							{
								m_CustomWindow.SetTitle(GameSystem.Inst.DbMng.GetTextCommon(eText_CommonDB.RoomStore));
								m_HaveList.Open();
								m_IsDonePrepare = false;
							}
							break;

						case eMode.HaveBedding:
							{
								m_CustomWindow.SetTitle(GameSystem.Inst.DbMng.GetTextCommon(eText_CommonDB.RoomStore));
								m_HaveList.Open();
								m_IsDonePrepare = false;
							}
							break;

						case eMode.Shop:
							{
								m_CustomWindow.SetTitle(GameSystem.Inst.DbMng.GetTextCommon(eText_CommonDB.RoomShop));
								if (!m_ShopList.IsAvailable)	// 前回と別のショップアイテムをセットしたくないため
								{
									// A shop list that is still available is reused unchanged;
									// only an unavailable one is reopened and then polled in
									// Update.
									m_ShopList.Open();
									m_IsDonePrepare = false;
								}
							}
							break;
					}

					// 共通の準備
					PrepareStart();

					// 準備が済んでいる場合はすぐに開く
					if (m_IsDonePrepare)
					{
						// Runs only in Shop mode, with the same mode as before, an available list
						// and an earlier finished preparation; in every other case Update makes
						// these two calls once loading completes.
						Apply();
						base.Open();
					}

					// UI表示する
					m_GameObject.SetActive(true);

					// During the room tutorial the dark overlay is enabled and vertical scrolling
					// is turned off; otherwise both are restored.
					if (GameSystem.Inst.TutorialMng.IsRoomTutorial())
					{
						GameSystem.Inst.TutorialMessage.SetEnableDark(
							true,
							1f,
							true);
						m_Scroll.GetComponent<ScrollRect>().vertical = false;
					}
					else
					{
						GameSystem.Inst.TutorialMessage.SetEnableDark(false, 1f, true);
						m_Scroll.GetComponent<ScrollRect>().vertical = true;
					}
				}

				/// <summary>
				/// 毎フレーム
				/// </summary>
				public override void Update()
				{
					base.Update();

					if(!m_IsDonePrepare)
					{
						switch (m_Mode)
						{
							case eMode.Have:
							case eMode.HaveBedding:
								{
									if (m_HaveList != null)
									{
										// On each frame this either marks preparation done, once
										// the list is available, or advances its loading through
										// UpdateOpen.
										if (m_HaveList.IsAvailable)
										{
											m_IsDonePrepare = true;
										}
										else
										{
											m_HaveList.UpdateOpen();
										}
									}
								}
								break;

							case eMode.Shop:
								{
									if (m_ShopList != null)
									{
										if (m_ShopList.IsAvailable)
										{
											m_IsDonePrepare = true;
										}
										else
										{
											m_ShopList.UpdateOpen();
										}
									}
								}
								break;
						}
						
						// Applies and opens once per preparation, on the first frame the list
						// reports available.
						if (m_IsDonePrepare)
						{
							Apply();
							base.Open();
						}
					}

					// Waits until the group is idle during the room tutorial, then attaches the
					// canvas of the first RoomObjListItem found among the children.
					if(!m_IsOpenTutorial && GameSystem.Inst.TutorialMng.IsRoomTutorial() && IsIdle())
					{
						m_IsOpenTutorial = true;
						RoomObjListItem item = GetComponentInChildren<RoomObjListItem>();
						item.SetAttachCanvas();
					}
				}

				/// <summary>
				/// データの反映
				/// </summary>
				private void Apply()
				{
					// Bedding mode disables every tab except the bedding one, selects it and
					// filters to bedding here, because ChangeCategory has no HaveBedding case.
					if(m_Mode == eMode.HaveBedding)
					{
						// ベッド以外のタブは選択不可
						for (int i = 0; i < m_TabGroup.GetButtonNum(); i++)
						{
							m_TabGroup.SetInteractable((i == CategoryToTabIdx(eRoomObjectCategory.Bedding)), i);
						}

						// ベッド専用リストなので、ベッドのリストを出す。
						m_TabGroup.ChangeIdx(CategoryToTabIdx(eRoomObjectCategory.Bedding));
						m_HaveList.DoFilter(eRoomObjectCategory.Bedding);
						ApplyScroll();
					}
					else
					{
						for (int i = 0; i < m_TabGroup.GetButtonNum(); i++)
						{
							m_TabGroup.SetInteractable(true, i);
						}

						// Other modes unlock every tab and refilter by whichever tab is currently
						// selected, so the last chosen category carries over to the next open.
						ChangeCategory(m_TabGroup.SelectIdx);
					}
				}

				/// <summary>
				/// 表示データの反映
				/// </summary>
				private void ApplyScroll()
				{
					// Rebuilds all rows from the current filtered list, dropping rows left from an
					// earlier mode or filter.
					m_Scroll.RemoveAll();

					switch(m_Mode)
					{
						case eMode.Have:
							{
								// Listの生成
								for (int i = 0; i < m_HaveList.GetFilteredItemNum(); i++)
								{
									RoomObjHaveList.RoomObj roomObj = m_HaveList.GetFilteredItem(i);

									RoomObjectItemData scrollItemData = new RoomObjectItemData();

									// Owned rows carry no cost and are never marked as sale or
									// pickup.
									scrollItemData.m_Mode = RoomObjectItemData.eMode.Have;
									scrollItemData.m_ObjCategory = roomObj.category;
									scrollItemData.m_ObjID = roomObj.id;

									scrollItemData.m_IsSale = false;
									scrollItemData.m_IsPickup = false;

									// コールバックセット
									scrollItemData.OnPlacement += OnPlacementButtonCallBack;
									// All three handlers are attached in every mode; any of them
									// records the choice and closes the window.
									scrollItemData.OnSell += OnSellButtonCallBack;
									scrollItemData.OnBuy += OnBuyButtonCallBack;

									m_Scroll.AddItem(scrollItemData);
								}
							}
							break;

						case eMode.HaveBedding:
							{
								// Listの生成
								for (int i = 0; i < m_HaveList.GetFilteredItemNum(); i++)
								{
									RoomObjHaveList.RoomObj roomObj = m_HaveList.GetFilteredItem(i);

									RoomObjectItemData scrollItemData = new RoomObjectItemData();

									scrollItemData.m_Mode = RoomObjectItemData.eMode.Have;
									scrollItemData.m_ObjCategory = roomObj.category;
									scrollItemData.m_ObjID = roomObj.id;

									scrollItemData.m_IsSale = false;
									scrollItemData.m_IsPickup = false;

									// コールバックセット
									scrollItemData.OnPlacement += OnPlacementButtonCallBack;
									scrollItemData.OnSell += OnSellButtonCallBack;
									scrollItemData.OnBuy += OnBuyButtonCallBack;

									m_Scroll.AddItem(scrollItemData);
								}
							}
							break;

						case eMode.Shop:
							{
								// Listの生成
								for (int i = 0; i < m_ShopList.GetFilteredItemNum(); i++)
								{
									RoomObjShopList.RoomShopObjData shopObj = m_ShopList.GetFilteredItem(i);

									RoomObjectItemData scrollItemData = new RoomObjectItemData();

									scrollItemData.m_Mode = RoomObjectItemData.eMode.Shop;
									scrollItemData.m_ObjCategory = shopObj.category;
									scrollItemData.m_ObjID = shopObj.id;

									// Shop rows also carry the price plus the sale and pickup
									// flags from the shop data.
									scrollItemData.m_Cost = shopObj.cost;
									scrollItemData.m_IsSale = shopObj.sale;
									scrollItemData.m_IsPickup = shopObj.isPickup;

									// コールバックセット
									scrollItemData.OnPlacement += OnPlacementButtonCallBack;
									scrollItemData.OnSell += OnSellButtonCallBack;
									scrollItemData.OnBuy += OnBuyButtonCallBack;

									m_Scroll.AddItem(scrollItemData);
								}
							}
							break;
					}

					m_Scroll.Refresh();
				}

				/// <summary>
				/// Each row handler records which button was pressed, the object ID and the
				/// category, then calls Close.
				/// </summary>
				public void OnPlacementButtonCallBack(eRoomObjectCategory category, int roomObjID)
				{
					m_SelectButton = eButton.Placement;
					m_SelectObjID = roomObjID;
					m_SelectObjCategory = category;

					Close();
				}

				public void OnSellButtonCallBack(eRoomObjectCategory category, int roomObjID)
				{
					m_SelectButton = eButton.Sell;
					m_SelectObjID = roomObjID;
					m_SelectObjCategory = category;

					Close();
				}

				public void OnBuyButtonCallBack(eRoomObjectCategory category, int roomObjID)
				{
					m_SelectButton = eButton.Buy;
					m_SelectObjID = roomObjID;
					m_SelectObjCategory = category;

					Close();
				}

				public void OnClickTabCallBack(int tabIdx)
				{
					ChangeCategory(tabIdx);
				}

				/// <summary>
				/// Tab 0 clears the filter, and any other tab filters by category tabIdx - 1; for
				/// example, tab 3 filters category 2. In HaveBedding mode no case matches, so the
				/// bedding filter set by Apply is kept and only the rows are rebuilt.
				/// </summary>
				private void ChangeCategory(int tabIdx)
				{
					m_Scroll.RemoveAll();

					switch (m_Mode)
					{
						case eMode.Have:
							{
								if (tabIdx == 0)
								{
									m_HaveList.ClearFilter();
								}
								else
								{
									m_HaveList.DoFilter((eRoomObjectCategory)tabIdx - 1);
								}
							}
							break;

						case eMode.Shop:
							{
								if (tabIdx == 0)
								{
									m_ShopList.ClearFilter();
								}
								else
								{
									m_ShopList.DoFilter((eRoomObjectCategory)tabIdx - 1);
								}
							}
							break;
					}

					ApplyScroll();
				}
			}
		}
	}
}
