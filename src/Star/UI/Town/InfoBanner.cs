/*
 * Asks the server for all notices through NetworkQueueManager. When the response parses, it
 * replaces every child of m_Content with one Text object per notice, showing that notice's title.
 * The callback given to RequestGetAndPrepare runs only after the list is rebuilt. When the
 * response does not parse, the callback is not called at all.
 */
using System;
using Galvitia;
using UnityEngine;
using UnityEngine.UI;

namespace Star.UI
{
	/// <summary>
	/// ホームのお知らせ(ホームのバナー、お知らせ画面). サーバーから期間中のお知らせを取得して並べる.
	/// </summary>
	public class InfoBanner : MonoBehaviour
	{
		[SerializeField]
		private Transform m_Content = null;

		private Action m_OnResponse;

		public void RequestGetAndPrepare(Action onResponse)
		{
			m_OnResponse = onResponse;
			NetworkQueueManager.Request(InformationRequest.Getall(new InformationRequestTypes.Getall(), OnResponse_Getall));
		}

		private void OnResponse_Getall(MeigewwwParam wwwParam)
		{
			InformationResponseTypes.Getall response = InformationResponse.Getall(wwwParam);
			if (response == null)
			{
				return;
			}
			foreach (Transform child in m_Content)
			{
				Destroy(child.gameObject);
			}
			foreach (WWWTypes.Information info in response.informations)
			{
				GameObject banner = new GameObject("Banner" + info.id);
				banner.transform.SetParent(m_Content, false);
				banner.AddComponent<Text>().text = info.title;
			}
			m_OnResponse.Call();
		}
	}
}
