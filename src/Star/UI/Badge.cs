/*
 * Writes an integer count as plain text on its Text component.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Star.UI
{
	// 件数バッジ.
	public class Badge : MonoBehaviour
	{
		[SerializeField]
		private Text m_Text = null;

		public void Apply(int value)
		{
			m_Text.text = value.ToString();
		}
	}
}
