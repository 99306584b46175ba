/*
 * Wraps the party name input field and its decide button, both assigned in the Inspector; the text
 * getter and setter read and write that field's text directly.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Star.UI.Edit
{
	/// <summary>
	/// パーティ名の変更ウィンドウ. 入力欄と決定ボタン.
	/// </summary>
	public class PartyEditPartyNameChangeGroup : UIGroup
	{
		[SerializeField]
		private InputField m_InputField = null;
		[SerializeField]
		private CustomButton m_DecideButton = null;

		public InputField GetInputField()
		{
			return m_InputField;
		}

		public string GetInputFieldText()
		{
			return m_InputField.text;
		}

		public void SetInputFieldText(string text)
		{
			m_InputField.text = text;
		}

		public CustomButton GetDecideButton()
		{
			return m_DecideButton;
		}
	}
}
