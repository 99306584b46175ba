using UnityEngine;

namespace Star.UI
{
	/// <summary>
	/// 画面の中の開閉する部分. 開閉は即時で、閉じている間は非表示.
	/// </summary>
	public class UIGroup : MonoBehaviour
	{
		protected bool m_IsEnableInput = true;

		public bool IsPlayingInOut { get { return false; } }
		public bool IsDonePlayOut { get { return !gameObject.activeSelf; } }

		protected virtual void Awake()
		{
			gameObject.SetActive(false);
		}

		public virtual void Open()
		{
			gameObject.SetActive(true);
		}

		public virtual void Close()
		{
			gameObject.SetActive(false);
		}

		public void SetEnableInput(bool isEnable)
		{
			m_IsEnableInput = isEnable;
		}
	}
}
