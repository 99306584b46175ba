/*
 * Shows the limit break count as text; for example, 3 becomes 限界突破 3.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Star.UI
{
	/// <summary>
	/// 限界突破の回数の表示.
	/// </summary>
	public class LimitBreakIcon : MonoBehaviour
	{
		[SerializeField]
		private Text m_ValueText = null;

		public void SetValue(int value)
		{
			m_ValueText.text = "限界突破 " + value;
		}
	}
}
