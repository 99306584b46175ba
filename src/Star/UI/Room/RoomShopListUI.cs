/*
 * Runs the shop screen around one object list window. SetMode picks the mode that PlayIn opens the
 * window with, and PlayIn resets Transit to None. Once the screen is idle, Update watches for a
 * Buy selection in the window; on one it sets Transit to Room and plays the screen out, which
 * closes the window.
 */
using UnityEngine;

namespace Star.UI.Room
{
	/// <summary>
	/// 部屋オブジェクトのショップ画面. リストで購入を選ぶとルームへ.
	/// </summary>
	public class RoomShopListUI : MenuUIBase
	{
		public enum eTransit
		{
			None,
			Room,
		}

		[SerializeField]
		private RoomObjListWindow m_ObjListWindow = null;

		private RoomObjListWindow.eMode m_Mode;

		public eTransit Transit { get; private set; }
		public RoomObjListWindow ObjListWindow { get { return m_ObjListWindow; } }

		public void Setup(RoomObjShopList shopList)
		{
			base.Setup();
			m_ObjListWindow.Setup(shopList);
		}

		// PlayIn で開くリストのモード.
		public void SetMode(RoomObjListWindow.eMode mode)
		{
			m_Mode = mode;
		}

		public override void PlayIn()
		{
			base.PlayIn();
			Transit = eTransit.None;
			m_ObjListWindow.Open(m_Mode);
		}

		public override void PlayOut()
		{
			base.PlayOut();
			m_ObjListWindow.Close();
		}

		protected override void Update()
		{
			base.Update();
			if (m_Step == eStep.Idle && m_ObjListWindow.SelectButton == RoomObjListWindow.eButton.Buy)
			{
				Transit = eTransit.Room;
				PlayOut();
			}
		}
	}
}
