/*
 * Tips text holder: Play shows the category's enum name, while Setup and Stop clear the text.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Star.UI
{
	/// <summary>
	/// ローディング中の豆知識ウィンドウ.
	/// </summary>
	public class LoadingUITipsWindow : MonoBehaviour
	{
		[SerializeField]
		private Text m_Text = null;

		public void Setup()
		{
			m_Text.text = string.Empty;
		}

		public void Play(eTipsCategory tipsCategory)
		{
			m_Text.text = tipsCategory.ToString();
		}

		public void Stop()
		{
			m_Text.text = string.Empty;
		}
	}
}
