/*
 * Base for list panels. It holds the display mode, the index of the data it shows and its scroll,
 * with empty Setup and Destroy hooks for subclasses.
 */
using UnityEngine;

namespace Star.UI.Edit
{
	/// <summary>
	/// 一覧の1パネルの基底. 表示モードと、データの位置を持つ.
	/// </summary>
	public class EnumerationPanelCoreBase : MonoBehaviour
	{
		public enum eMode
		{
			Edit,
			Quest,
			QuestStart,
			View,
			PartyDetail,
		}

		protected eMode m_Mode;

		/// <summary>
		/// -1 means no data position has been assigned yet.
		/// </summary>
		public int DataIdx { get; set; } = -1;
		public PartyScroll Scroll { get; set; }
		public GameObject GameObject { get { return gameObject; } }

		public virtual void Setup()
		{
		}

		public void SetEditMode(eMode mode)
		{
			m_Mode = mode;
		}

		public virtual void Destroy()
		{
		}
	}
}
