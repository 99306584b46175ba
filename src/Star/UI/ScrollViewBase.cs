/*
 * Scrolling list that clones a hidden template row for each data item; AddItem only stores data,
 * and new rows appear at the next Refresh.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Star.UI
{
	// スクロールの1行のデータ.
	public class ScrollItemData
	{
	}

	// スクロールの1行の表示.
	public class ScrollItemIcon : MonoBehaviour
	{
		public virtual void Apply(ScrollItemData data)
		{
		}
	}

	/// <summary>
	/// スクロールするリスト. 追加したデータごとに行の雛形を複製して表示する.
	/// </summary>
	[RequireComponent(typeof(ScrollRect))]
	public class ScrollViewBase : MonoBehaviour
	{
		[SerializeField]
		private ScrollItemIcon m_ItemIconPrefab = null;

		private List<ScrollItemData> m_ItemDatas = new List<ScrollItemData>();
		private List<ScrollItemIcon> m_ItemIcons = new List<ScrollItemIcon>();

		public void Setup()
		{
			// The template itself stays hidden, so it never shows as a row.
			m_ItemIconPrefab.gameObject.SetActive(false);
		}

		public void AddItem(ScrollItemData data)
		{
			m_ItemDatas.Add(data);
		}

		public void RemoveAll()
		{
			m_ItemDatas.Clear();
			Refresh();
		}

		// 表示をデータに合わせて作り直す.
		public void Refresh()
		{
			for (int i = 0; i < m_ItemIcons.Count; i++)
			{
				// Hidden first because Destroy is deferred to the end of the frame, so old rows
				// would otherwise still show during this frame.
				m_ItemIcons[i].gameObject.SetActive(false);
				Destroy(m_ItemIcons[i].gameObject);
			}
			m_ItemIcons.Clear();
			for (int i = 0; i < m_ItemDatas.Count; i++)
			{
				ScrollItemIcon icon = Instantiate(m_ItemIconPrefab, m_ItemIconPrefab.transform.parent);
				icon.name = "Item" + i;
				// Clones copy the template's inactive state, so each one is activated; three items
				// become Item0 to Item2.
				icon.gameObject.SetActive(true);
				icon.Apply(m_ItemDatas[i]);
				m_ItemIcons.Add(icon);
			}
		}
	}
}
