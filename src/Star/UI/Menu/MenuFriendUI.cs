/*
 * Friend list screen. Setup queues a friend list request, shows the connecting icon and plays in
 * at once. On a successful response, the friends replace the stored array and one text row is
 * added per friend. The room and support buttons act on the friend at the given index of that
 * array.
 */
using System;
using System.Collections.Generic;
using Galvitia;
using Star.UI.Edit;
using UnityEngine;
using UnityEngine.UI;

namespace Star.UI.Menu
{
	/// <summary>
	/// フレンド画面. サーバーからフレンド一覧を取得して並べる. ルームボタンでそのフレンドのルームへ.
	/// サポートボタンでそのフレンドのサポートパーティを見る.
	/// </summary>
	public class MenuFriendUI : MenuUIBase
	{
		[SerializeField]
		private Transform m_Content = null;

		private WWWTypes.Friend[] m_Friends = new WWWTypes.Friend[0];

		public event Action OnFriendRoom;

		public override void Setup()
		{
			base.Setup();
			FriendRequestTypes.Getall param = new FriendRequestTypes.Getall();
			param.type = (int)FriendDefine.eGetAllType.Friend;
			NetworkQueueManager.Request(FriendRequest.Getall(param, OnResponse_Getall));
			SingletonMonoBehaviour<GameSystem>.Inst.ConnectingIcon.Open();
			PlayIn();
		}

		private void OnResponse_Getall(MeigewwwParam wwwParam)
		{
			FriendResponseTypes.Getall response = FriendResponse.Getall(wwwParam);
			if (response == null)
			{
				return;
			}
			if (response.GetResult() != WWWTypes.ResultCode.SUCCESS)
			{
				APIUtility.ShowErrorWindowOk(response.GetResult().ToMessageString(), null);
				return;
			}
			m_Friends = response.friends;
			for (int i = 0; i < m_Friends.Length; i++)
			{
				GameObject item = new GameObject("Friend" + i);
				item.transform.SetParent(m_Content, false);
				// Each row shows the name and then the level, for example Lv.20.
				item.AddComponent<Text>().text = m_Friends[i].name + " Lv." + m_Friends[i].level;
			}
		}

		// フレンドのルームへ.
		public void OnClickRoomButton(int index)
		{
			// Stored before OnFriendRoom fires, so its handlers can read the target player.
			SingletonMonoBehaviour<GameSystem>.Inst.GlobalParam.RoomPlayerID = m_Friends[index].playerId;
			OnFriendRoom.Call();
		}

		// フレンドのサポートパーティを見る. 戻るとこの画面へ.
		public void OnClickSupportButton(int index)
		{
			List<UserSupportData> datas = new List<UserSupportData>();
			// The friend's support characters are converted into UserSupportData, then opened in
			// the support editor in View mode with the friend's support name and limit.
			APIUtility.wwwToUserData(m_Friends[index].supportCharacters, datas);
			SingletonMonoBehaviour<SupportEditPlayer>.Inst.Open(datas, m_Friends[index].supportName, m_Friends[index].supportLimit, PartyEditUIBase.eMode.View);
		}
	}
}
