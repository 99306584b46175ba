/*
 * Shows a character's name, level and friendship. While open, it takes over the global back
 * button. Open saves the current back handler and installs its own. OnClickBackButton hides the
 * detail and restores the saved handler.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Star.UI.Edit;

namespace Star.UI
{
	/// <summary>
	/// キャラ詳細. 開いている間は戻るボタンで閉じ、閉じたら元の戻るボタンに戻す.
	/// </summary>
	public class CharaDetailPlayer : SingletonMonoBehaviour<CharaDetailPlayer>
	{
		[SerializeField]
		private Text m_NameText = null;
		[SerializeField]
		private SelectedCharaInfoFriendship m_Friendship = null;

		private bool m_IsOpen;
		private Action<bool> m_SavedBackButtonCallBack;

		protected override void Awake()
		{
			base.Awake();
			// The detail starts hidden until Open.
			SetVisible(false);
		}

		public bool IsOpen()
		{
			return m_IsOpen;
		}

		public void Open(EquipWeaponCharacterDataController cdc)
		{
			// A second Open is refused. Otherwise the saved back handler would be replaced by this
			// class's own handler and could never be restored.
			if (m_IsOpen)
			{
				Debug.LogWarning("CharaDetailPlayer.Open() is failed. already open.");
				return;
			}
			CharacterListDB_Param param = SingletonMonoBehaviour<GameSystem>.Inst.DbMng.CharaListDB.GetParam(cdc.GetCharaId());
			m_NameText.text = param.m_Name + " Lv." + cdc.GetLv() + "/" + cdc.GetMaxLv();
			m_Friendship.SetFriendship(cdc);
			SetVisible(true);
			m_IsOpen = true;
			// The previous handler must be saved before installing OnClickBackButton.
			m_SavedBackButtonCallBack = SingletonMonoBehaviour<GameSystem>.Inst.GlobalUI.GetBackButtonCallBack();
			SingletonMonoBehaviour<GameSystem>.Inst.GlobalUI.SetBackButtonCallBack(OnClickBackButton);
		}

		private void OnClickBackButton(bool isCallFromShortCut)
		{
			SetVisible(false);
			m_IsOpen = false;
			SingletonMonoBehaviour<GameSystem>.Inst.GlobalUI.SetBackButtonCallBack(m_SavedBackButtonCallBack);
			// Only a shortcut back press also runs the restored handler, so it closes the detail
			// and goes back on the underlying screen. A normal back click only closes the detail.
			if (isCallFromShortCut)
			{
				m_SavedBackButtonCallBack(true);
			}
		}

		private void SetVisible(bool isVisible)
		{
			m_NameText.gameObject.SetActive(isVisible);
			m_Friendship.gameObject.SetActive(isVisible);
		}
	}
}
