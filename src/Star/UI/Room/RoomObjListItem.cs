/*
 * Shows one row of a room object list and forwards its button presses. Apply keeps the row data as
 * RoomObjectItemData and looks up the name by category and ID. It shows the cost and the buy
 * button only in Shop mode, and the placement and sell buttons otherwise. The click handlers then
 * call the kept data's Placement, Sell or Buy, which raise its events.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Star.UI.Room
{
	/// <summary>
	/// 部屋オブジェクトのリストの1行. 名前 (ショップなら値段とセール/ピックアップ) と、配置/売却か購入のボタン.
	/// </summary>
	public class RoomObjListItem : ScrollItemIcon
	{
		[SerializeField]
		private Text m_NameText = null;
		[SerializeField]
		private Text m_CostText = null;
		[SerializeField]
		private GameObject m_SaleIcon = null;
		[SerializeField]
		private GameObject m_PickupIcon = null;
		[SerializeField]
		private CustomButton m_PlacementButton = null;
		[SerializeField]
		private CustomButton m_SellButton = null;
		[SerializeField]
		private CustomButton m_BuyButton = null;

		private RoomObjectItemData m_Data;

		public override void Apply(ScrollItemData data)
		{
			// The cast throws if the list hands over another data type. The click handlers use the
			// kept m_Data, so Apply must run before any button is pressed.
			m_Data = (RoomObjectItemData)data;
			bool isShop = m_Data.m_Mode == RoomObjectItemData.eMode.Shop;
			m_NameText.text = RoomObjectListUtil.GetObjectParam(m_Data.m_ObjCategory, m_Data.m_ObjID).m_Name;
			m_CostText.text = isShop ? UIUtility.GoldValueToString(m_Data.m_Cost) : string.Empty;
			m_SaleIcon.SetActive(m_Data.m_IsSale);
			m_PickupIcon.SetActive(m_Data.m_IsPickup);
			m_PlacementButton.gameObject.SetActive(!isShop);
			m_SellButton.gameObject.SetActive(!isShop);
			m_BuyButton.gameObject.SetActive(isShop);
		}

		// チュートリアルの暗幕の上に出す.
		public void SetAttachCanvas()
		{
			gameObject.AddComponent<Canvas>().overrideSorting = true;
		}

		public void OnClickPlacementButton()
		{
			m_Data.Placement();
		}

		public void OnClickSellButton()
		{
			m_Data.Sell();
		}

		public void OnClickBuyButton()
		{
			m_Data.Buy();
		}
	}
}
