/*
 * Estimates where the next character would go after a string. It counts visible characters per
 * line, with a fixed width per character and a fixed line height, wrapping at m_LineCharMax.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Star.UI.ADV
{
	/// <summary>
	/// 位置計算用テキスト. 文字列の最後の文字のすぐ後ろの位置を行数と文字数で出す (左上が原点, 下の行は -y).
	/// リッチテキストのタグ(<...>)は数えない.
	/// </summary>
	public class ADVCalcText : MonoBehaviour
	{
		[SerializeField]
		private Text m_Text;

		[SerializeField]
		private float m_FontSize = 32f;

		[SerializeField]
		private float m_LineSpace = 48f;

		[SerializeField]
		private int m_LineCharMax = 24;		// 1行の文字数 (超えたら折り返す)

		public Vector2 CalcLastPosition(string text, out Text textObj)
		{
			m_Text.text = text;
			textObj = m_Text;

			int line = 0;
			int column = 0;
			for (int i = 0; i < text.Length; i++)
			{
				// A '<' with no later '>' is counted as an ordinary character.
				int tagEnd = (text[i] == '<') ? text.IndexOf('>', i) : -1;
				if (tagEnd >= 0)
				{
					i = tagEnd;
					continue;
				}
				if (text[i] == '\n' || column >= m_LineCharMax)
				{
					line++;
					column = 0;
					if (text[i] == '\n')
					{
						continue;
					}
				}
				column++;
			}
			return new Vector2(column * m_FontSize, -line * m_LineSpace);
		}
	}
}
