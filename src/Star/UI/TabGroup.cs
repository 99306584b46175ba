/*
 * Keeps which tab is selected and reports changes. Setup adds a Text label under each button by
 * index, so tabNames must be at least as long as the button array. It then selects tab 0 without
 * raising OnChangeIdx. OnClickButton ignores a non-interactable tab; otherwise it selects the tab
 * and raises the event.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Star.UI
{
	/// <summary>
	/// タブ. 押されたタブを選び、OnChangeIdx で知らせる.
	/// </summary>
	public class TabGroup : MonoBehaviour
	{
		[SerializeField]
		private CustomButton[] m_Buttons = null;

		public event Action<int> OnChangeIdx;

		public int SelectIdx { get; private set; }

		// タブ名のラベルを付ける.
		public void Setup(string[] tabNames)
		{
			for (int i = 0; i < m_Buttons.Length; i++)
			{
				GameObject label = new GameObject("Text");
				label.transform.SetParent(m_Buttons[i].transform, false);
				label.AddComponent<Text>().text = tabNames[i];
			}
			ChangeIdx(0);
		}

		public int GetButtonNum()
		{
			return m_Buttons.Length;
		}

		public void SetInteractable(bool flg, int idx)
		{
			m_Buttons[idx].Interactable = flg;
		}

		public void ChangeIdx(int idx)
		{
			SelectIdx = idx;
		}

		// タブのボタン. 押せないタブは何もしない.
		public void OnClickButton(int idx)
		{
			if (!m_Buttons[idx].Interactable)
			{
				return;
			}
			ChangeIdx(idx);
			OnChangeIdx.Call(idx);
		}
	}
}
