/*
 * Manages one background image per order ID, created on first Open as a child of this object. Open
 * starts an asynchronous Resources load. Update later assigns the sprite and clears the request,
 * and IsLoadingAny reports whether any request is still pending. Hide and Show only toggle
 * visibility. Close destroys the image, and a later Open for that order ID builds a new one.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Star.UI.BackGround
{
	/// <summary>
	/// 背景画像. 表示順ごとに1枚、Resources/Texture/BackGround/ から非同期で読む.
	/// </summary>
	public class UIBackGroundManager : MonoBehaviour
	{
		public enum eBackGroundOrderID
		{
			Low,
			OverlayUI,
		}

		public enum eBackGroundID
		{
			Menu,
			Edit,
			Common,
		}

		private class BackGround
		{
			public Image m_Image;
			public ResourceRequest m_Request;
		}

		private Dictionary<eBackGroundOrderID, BackGround> m_BackGrounds = new Dictionary<eBackGroundOrderID, BackGround>();

		// isOverlay : UIより前面に出す.
		public void Open(eBackGroundOrderID orderID, eBackGroundID backGroundID, bool isOverlay)
		{
			BackGround bg;
			// The Image is created once per order ID and reused by later Opens with the same order
			// ID.
			if (!m_BackGrounds.TryGetValue(orderID, out bg))
			{
				bg = new BackGround();
				GameObject go = new GameObject("BackGround_" + orderID);
				go.transform.SetParent(transform, false);
				bg.m_Image = go.AddComponent<Image>();
				m_BackGrounds.Add(orderID, bg);
			}
			if (isOverlay)
			{
				// Moving to the last sibling draws this image above the others under the manager.
				// Without the flag, its current position is kept.
				bg.m_Image.transform.SetAsLastSibling();
			}
			bg.m_Image.gameObject.SetActive(true);
			// The path comes from the enum name, for example "Texture/BackGround/Menu". A new
			// request replaces any pending one, and the old sprite stays visible until the new
			// load finishes.
			bg.m_Request = Resources.LoadAsync<Sprite>("Texture/BackGround/" + backGroundID);
		}

		public void Close(eBackGroundOrderID orderID)
		{
			BackGround bg;
			if (m_BackGrounds.TryGetValue(orderID, out bg))
			{
				// The entry is removed as well, so Update and IsLoadingAny no longer see it.
				Destroy(bg.m_Image.gameObject);
				m_BackGrounds.Remove(orderID);
			}
		}

		// 一時的に隠す/戻す (読み込んだ画像はそのまま).
		public void Hide(eBackGroundOrderID orderID)
		{
			BackGround bg;
			if (m_BackGrounds.TryGetValue(orderID, out bg))
			{
				bg.m_Image.gameObject.SetActive(false);
			}
		}

		public void Show(eBackGroundOrderID orderID)
		{
			BackGround bg;
			if (m_BackGrounds.TryGetValue(orderID, out bg))
			{
				bg.m_Image.gameObject.SetActive(true);
			}
		}

		public bool IsLoadingAny()
		{
			foreach (BackGround bg in m_BackGrounds.Values)
			{
				// m_Request stays set until Update sees it finish, including for hidden images.
				if (bg.m_Request != null)
				{
					return true;
				}
			}
			return false;
		}

		private void Update()
		{
			foreach (BackGround bg in m_BackGrounds.Values)
			{
				if (bg.m_Request != null && bg.m_Request.isDone)
				{
					// Loading continues while an image is hidden, so Show displays the new sprite.
					bg.m_Image.sprite = (Sprite)bg.m_Request.asset;
					bg.m_Request = null;
				}
			}
		}
	}
}
