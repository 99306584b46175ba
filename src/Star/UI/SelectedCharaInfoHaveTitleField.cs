/*
 * An empty base field type and a text variant whose SetText writes straight to its Text component.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Star.UI
{
	/// <summary>
	/// 見出し付きのキャラ情報欄 (見出しは欄の絵が持つ).
	/// </summary>
	public class SelectedCharaInfoHaveTitleField : MonoBehaviour
	{
	}

	/// <summary>
	/// 見出し付きのテキスト欄.
	/// </summary>
	public class SelectedCharaInfoHaveTitleTextField : SelectedCharaInfoHaveTitleField
	{
		[SerializeField]
		private Text m_Text = null;

		public void SetText(string text)
		{
			m_Text.text = text;
		}
	}
}
