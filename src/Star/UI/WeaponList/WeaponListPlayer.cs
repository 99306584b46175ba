/*
 * Lists the weapons whose class matches the character in one party slot, and writes the chosen
 * weapon's management ID into that party's weapon array. Open builds one Text row per weapon,
 * marks the equipped one, and swaps the global back-button callback for its own. Close restores
 * the saved callback and fires OnClose once, clearing its subscribers. OnClickWeapon relies on the
 * array and slot stored by Open, so Open must come first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Star.UI.WeaponList
{
	/// <summary>
	/// 武器リスト. パーティのスロットのキャラのクラスの武器を並べ、選んだ武器をそのスロットに付ける.
	/// 開いている間は戻るボタンで閉じる.
	/// </summary>
	public class WeaponListPlayer : SingletonMonoBehaviour<WeaponListPlayer>
	{
		[SerializeField]
		private Transform m_Content = null;

		private long[] m_WeaponMngIDs;
		private int m_Slot;
		private List<UserWeaponData> m_Weapons;
		private bool m_IsOpen;
		private Action<bool> m_SavedBackButtonCallBack;

		public event Action OnClose;

		protected override void Awake()
		{
			base.Awake();
			m_Content.gameObject.SetActive(false);
		}

		public bool IsOpen()
		{
			return m_IsOpen;
		}

		public void Open(UserBattlePartyData party, int slot)
		{
			Open(party.WeaponMngIDs, party.GetMemberAt(slot), slot);
		}

		public void Open(UserSupportPartyData party, int slot)
		{
			Open(party.WeaponMngIDs, party.GetMemberAt(slot), slot);
		}

		private void Open(long[] weaponMngIDs, long charaMngID, int slot)
		{
			if (m_IsOpen)
			{
				Debug.LogWarning("WeaponListPlayer.Open() is failed. already open.");
				return;
			}
			GameSystem gameSystem = SingletonMonoBehaviour<GameSystem>.Inst;
			m_WeaponMngIDs = weaponMngIDs;
			m_Slot = slot;
			// The class is looked up in steps: slot character management ID, then user character
			// data, then CharaID, then the CharaListDB row, then m_Class.
			eClassType classType = (eClassType)gameSystem.DbMng.CharaListDB.GetParam(gameSystem.UserDataMng.GetUserCharaData(charaMngID).Param.CharaID).m_Class;
			m_Weapons = EditUtility.GetUserWeaponDataRefineClassFromUserData(classType);
			foreach (Transform child in m_Content)
			{
				Destroy(child.gameObject);
			}
			foreach (UserWeaponData weapon in m_Weapons)
			{
				GameObject item = new GameObject("Weapon" + weapon.MngID);
				item.transform.SetParent(m_Content, false);
				// A row is marked as equipped when its management ID equals the weapon ID
				// currently stored for this slot.
				item.AddComponent<Text>().text = gameSystem.DbMng.WeaponListDB.GetParam(weapon.WeaponID).m_WeaponName + " Lv." + weapon.Lv + (weapon.MngID == weaponMngIDs[slot] ? " (装備中)" : string.Empty);
			}
			m_Content.gameObject.SetActive(true);
			m_IsOpen = true;
			m_SavedBackButtonCallBack = gameSystem.GlobalUI.GetBackButtonCallBack();
			gameSystem.GlobalUI.SetBackButtonCallBack(OnClickBackButton);
		}

		// 武器を選んでスロットに付ける.
		public void OnClickWeapon(int index)
		{
			// index is a position in m_Weapons, which has the same order as the rows Open built.
			// Setting IsDirtyPartyEdit marks the party edit as changed.
			m_WeaponMngIDs[m_Slot] = m_Weapons[index].MngID;
			SingletonMonoBehaviour<GameSystem>.Inst.GlobalParam.IsDirtyPartyEdit = true;
			Close();
		}

		public void Close()
		{
			m_Content.gameObject.SetActive(false);
			m_IsOpen = false;
			SingletonMonoBehaviour<GameSystem>.Inst.GlobalUI.SetBackButtonCallBack(m_SavedBackButtonCallBack);
			// The handlers are copied and then cleared before the call. Any handler added during
			// the callback therefore waits for the next Close.
			Action onClose = OnClose;
			OnClose = null;
			onClose.Call();
		}

		private void OnClickBackButton(bool isCallFromShortCut)
		{
			Close();
			// For a shortcut press, the previously saved back handling also runs after the list
			// has closed.
			if (isCallFromShortCut)
			{
				m_SavedBackButtonCallBack(true);
			}
		}
	}
}
