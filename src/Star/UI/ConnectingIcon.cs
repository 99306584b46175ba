/*
 * Shows a connecting indicator through Open. Update hides it again once NetworkQueueManager.IsIdle
 * returns true, and it starts hidden.
 */
using UnityEngine;

namespace Star.UI
{
	/// <summary>
	/// 通信中アイコン. 通信が終わると閉じる.
	/// </summary>
	public class ConnectingIcon : MonoBehaviour
	{
		private void Awake()
		{
			gameObject.SetActive(false);
		}

		public void Open()
		{
			gameObject.SetActive(true);
		}

		public void Close()
		{
			gameObject.SetActive(false);
		}

		private void Update()
		{
			if (Galvitia.NetworkQueueManager.IsIdle())
			{
				Close();
			}
		}
	}
}
