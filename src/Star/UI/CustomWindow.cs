/*
 * Window frame whose only behavior is writing the title text.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Star.UI
{
	/// <summary>
	/// ウィンドウの枠. タイトルを出す.
	/// </summary>
	public class CustomWindow : MonoBehaviour
	{
		[SerializeField]
		private Text m_TitleText = null;

		public void SetTitle(string title)
		{
			m_TitleText.text = title;
		}
	}
}
