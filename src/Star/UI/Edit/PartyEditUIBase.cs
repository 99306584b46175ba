/*
 * Base for the party edit screens. Subclasses supply setup, animation and the main group. This
 * class raises OnClickButton and forwards selection, party naming and input toggling to that
 * group. Its static helpers translate the screen mode for other components and tell whether
 * weapons can be changed.
 */
using System;
using UnityEngine;

namespace Star.UI.Edit
{
	/// <summary>
	/// パーティ編成画面(バトル/サポート)の基底. 押されたボタンを記録して OnClickButton で知らせる.
	/// </summary>
	public abstract class PartyEditUIBase : MonoBehaviour
	{
		public enum eMode
		{
			Edit,
			Quest,
			QuestStart,
			View,
			PartyDetail,
		}

		public enum eButton
		{
			None = -1,
			Chara,
		}

		protected enum eStep
		{
			Hide,
			In,
			Idle,
			Out,
			End,
			CharaDetail,
			Weapon,
			NameChange,
			NameChangeClose,
		}

		protected eMode m_Mode = eMode.Edit;
		protected eButton m_SelectButton = eButton.None;

		public event Action OnClickButton;

		public eButton SelectButton { get { return m_SelectButton; } }
		/// <summary>
		/// Read from the main group on each access, so it always reflects that group's current
		/// selection.
		/// </summary>
		public EquipWeaponPartyMemberController SelectPartyChara { get { return GetMainGroupBase().SelectPartyChara; } }

		public abstract void Setup(eMode mode = eMode.Edit, int startPartyIndex = -1, EquipWeaponPartiesController parties = null);
		public abstract void PlayIn();
		public abstract void PlayOut();
		public abstract bool IsMenuEnd();
		protected abstract PartyEditMainGroupBase GetMainGroupBase();

		public virtual void OnClickCharaCallBack() { }
		public virtual void OnHoldCharaCallBack() { }
		public virtual void OnClickWeaponCallBack() { }
		public virtual void OnChangePage() { }

		protected void ExecuteOnClickButton()
		{
			OnClickButton.Call();
		}

		/// <summary>
		/// 決めた名前を選んでいるパーティに付け、名前変更ウィンドウを閉じる.
		/// </summary>
		protected void ExecuteOnDecideNameChange(string partyName)
		{
			// The name is stored on the selected party before the window closes, and passing true
			// lets GetComponentInChildren find the window even while it is inactive.
			GetMainGroupBase().SetSelectedPartyDataName(partyName);
			GetComponentInChildren<PartyEditPartyNameChangeGroup>(true).Close();
		}

		public void SetEnableInput(bool isEnable)
		{
			GetMainGroupBase().SetEnableInput(isEnable);
		}

		// 武器を付け替えられるモードか.
		public static bool ModeToWeaponActive(eMode mode)
		{
			return mode == eMode.Edit || mode == eMode.Quest;
		}

		public static PartyEditMainGroupBase.eMode ConvertPartyEditUIBaseeModeToPartyEditMainGroupeMode(eMode mode)
		{
			// PartyDetail has no counterpart and becomes View; the other modes are cast by value,
			// so Quest (1) becomes the main group member whose value is 1.
			return mode == eMode.PartyDetail ? PartyEditMainGroupBase.eMode.View : (PartyEditMainGroupBase.eMode)mode;
		}

		public static EnumerationPanelCoreBase.eMode ConvertPartyEditUIBaseeModeToEnumerationPanelCoreBaseeMode(eMode mode)
		{
			return (EnumerationPanelCoreBase.eMode)mode;
		}
	}
}
