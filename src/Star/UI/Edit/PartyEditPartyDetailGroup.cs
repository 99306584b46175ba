/*
 * Holds the party detail panel assigned in the Inspector and hands it to other code through
 * GetPanel.
 */
using UnityEngine;

namespace Star.UI.Edit
{
	/// <summary>
	/// パーティ詳細の開閉部分.
	/// </summary>
	public class PartyEditPartyDetailGroup : UIGroup
	{
		[SerializeField]
		private PartyDetailPanel m_Panel = null;

		public PartyDetailPanel GetPanel()
		{
			return m_Panel;
		}
	}
}
