/*
 * Shop panel that lists the store product IDs and the player's gems. A product click queues a
 * purchase request and shows the connecting icon. The response hides the icon, and on success it
 * copies the returned player data into UserData and refreshes the gem line. Open and OnClickClose
 * show and hide only the text and the list. The close callback passed to Open is called at most
 * once.
 */
using System;
using Galvitia;
using UnityEngine;
using UnityEngine.UI;

namespace Star.UI
{
	/// <summary>
	/// ジェムショップ. 商品と所持ジェムを出し、商品ボタンでサーバーに購入を頼む(支払いはストア側). 閉じると onClose を呼ぶ.
	/// </summary>
	public class GemShopPlayer : SingletonMonoBehaviour<GemShopPlayer>
	{
		[SerializeField]
		private Text m_GemText = null;
		[SerializeField]
		private Transform m_Content = null;

		// ストアに登録した商品.
		private static readonly string[] PRODUCT_IDS = { "gem100" };

		private Action m_OnClose;

		protected override void Awake()
		{
			base.Awake();
			SetVisible(false);
		}

		public void Open(int tabIdx, Action onClose)
		{
			m_OnClose = onClose;
			Refresh();
			SetVisible(true);
		}

		// 商品の購入.
		public void OnClickProduct(int productIdx)
		{
			StoreRequestTypes.Purchase param = new StoreRequestTypes.Purchase();
			// productIdx indexes PRODUCT_IDS, which Refresh lists in the same order.
			param.productId = PRODUCT_IDS[productIdx];
			NetworkQueueManager.Request(StoreRequest.Purchase(param, OnResponse_Purchase));
			SingletonMonoBehaviour<GameSystem>.Inst.ConnectingIcon.Open();
		}

		private void OnResponse_Purchase(MeigewwwParam wwwParam)
		{
			SingletonMonoBehaviour<GameSystem>.Inst.ConnectingIcon.Close();
			StoreResponseTypes.Purchase response = StoreResponse.Purchase(wwwParam, ResponseCommon.DialogType.None, null);
			// A null response stops here without showing an error window.
			if (response == null)
			{
				return;
			}
			WWWTypes.ResultCode resultCode = response.GetResult();
			if (resultCode != WWWTypes.ResultCode.SUCCESS)
			{
				APIUtility.ShowErrorWindowOk(resultCode.ToMessageString(), null);
				return;
			}
			APIUtility.wwwToUserData(response.player, SingletonMonoBehaviour<GameSystem>.Inst.UserDataMng.UserData);
			Refresh();
		}

		public void OnClickClose()
		{
			SetVisible(false);
			// Cleared before the call, so a callback that reopens the shop keeps its new onClose.
			Action onClose = m_OnClose;
			m_OnClose = null;
			onClose.Call();
		}

		private void Refresh()
		{
			UserData user = SingletonMonoBehaviour<GameSystem>.Inst.UserDataMng.UserData;
			m_GemText.text = "星彩石 " + (user.UnlimitedGem + user.LimitedGem) + " (有償 " + user.LimitedGem + ")";
			MenuUIBase.SetListTexts(m_Content, PRODUCT_IDS);
		}

		private void SetVisible(bool isVisible)
		{
			m_GemText.gameObject.SetActive(isVisible);
			m_Content.gameObject.SetActive(isVisible);
		}
	}
}
