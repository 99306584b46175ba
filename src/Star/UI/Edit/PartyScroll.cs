/*
 * Tracks the selected party page and shows it as current/total; clicking a page mark reruns Setup
 * with that index before asking the owner to change page.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Star.UI.Edit
{
	/// <summary>
	/// パーティのページ送り. ページ送りの印を押すとそのパーティのページへ.
	/// </summary>
	public class PartyScroll : MonoBehaviour
	{
		[SerializeField]
		private Text m_PageSignalText = null;

		private PartyEditMainGroupBase m_Owner;
		private int m_PageNum;

		public int SelectPartyIdx { get; private set; }

		public void Setup(PartyEditMainGroupBase owner, int pageNum, int selectPartyIdx)
		{
			m_Owner = owner;
			m_PageNum = pageNum;
			// Clamped into 0..pageNum-1: with 3 pages, index 5 becomes 2 and shows 3/3, and
			// Math.Max keeps the upper bound at 0 when there are no pages.
			SelectPartyIdx = Mathf.Clamp(selectPartyIdx, 0, Math.Max(pageNum - 1, 0));
			m_PageSignalText.text = (SelectPartyIdx + 1) + "/" + m_PageNum;
		}

		public void SetPageSignalActive(bool isActive)
		{
			m_PageSignalText.gameObject.SetActive(isActive);
		}

		public void OnClickPageSignal(int partyIdx)
		{
			if (!m_PageSignalText.gameObject.activeSelf || partyIdx < 0 || partyIdx >= m_PageNum)
			{
				return;
			}
			Setup(m_Owner, m_PageNum, partyIdx);
			m_Owner.ChangePage();
		}
	}
}
