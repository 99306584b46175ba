/*
 * Runs the room screen's list and select windows and its friend mode. SetFriendmode makes the
 * configured buttons non-interactable while in a friend's room and passes the flag on to the
 * select window. OnClickObjListButton opens the list window only when friend mode is off, so the
 * list stays shut even if a button still calls it.
 */
using UnityEngine;

namespace Star.UI.Room
{
	/// <summary>
	/// ルームの画面. 部屋オブジェクトのリストと選択ウィンドウを持つ. フレンドの部屋では編集のボタンを押せない.
	/// </summary>
	public class RoomUI : MenuUIBase
	{
		[SerializeField]
		private RoomObjListWindow m_ObjListWindow = null;
		[SerializeField]
		private RoomObjSelectWindow m_SelectWindow = null;
		[SerializeField, Tooltip("フレンドの場合無効になるボタン")]
		private CustomButton[] m_FriendInvalidButtons = null;

		private bool m_IsFriendMode;

		public RoomObjListWindow ObjListWindow { get { return m_ObjListWindow; } }
		public RoomObjSelectWindow SelectWindow { get { return m_SelectWindow; } }

		public void Setup(RoomObjShopList shopList)
		{
			base.Setup();
			m_ObjListWindow.Setup(shopList);
		}

		public void SetFriendmode(bool flg)
		{
			m_IsFriendMode = flg;
			for (int i = 0; i < m_FriendInvalidButtons.Length; i++)
			{
				m_FriendInvalidButtons[i].Interactable = !flg;
			}
			m_SelectWindow.SetFriendmode(flg);
		}

		// 所持品(Have)・ショップ(Shop)のボタン. リストを開く.
		public void OnClickObjListButton(RoomObjListWindow.eMode mode)
		{
			if (!m_IsFriendMode)
			{
				m_ObjListWindow.Open(mode);
			}
		}
	}
}
