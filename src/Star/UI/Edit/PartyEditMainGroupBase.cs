/*
 * Main area of the party edit screen. Setup stores the parties controller and sets up the scroll
 * with the party count. Resetup destroys and re-clones one panel per member slot from a hidden
 * prefab for the party the scroll has selected, and ChangePage does the same and then notifies the
 * owning UI. The slot buttons go through Select, which records the member and its managed ID, then
 * raise one of three events so the subscriber can read SelectPartyChara and SelectCharaMngID.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Star.UI.Edit
{
	/// <summary>
	/// パーティ編成画面のメイン部分. 選んでいるパーティのメンバーをスロットごとのパネルで出す.
	/// スロットのボタン(タップ/長押し/武器)で選んだメンバーを記録してイベントで知らせる.
	/// </summary>
	public class PartyEditMainGroupBase : UIGroup
	{
		public enum eMode
		{
			Edit,
			Quest,
			QuestStart,
			View,
		}

		[SerializeField]
		private PartyScroll m_Scroll = null;
		[SerializeField]
		private Text m_PartyNameText = null;
		[SerializeField]
		private CustomButton m_OpenNameChangeButton = null;
		[SerializeField]
		private PartyEditCharaPanelBase m_CharaPanelPrefab = null;

		protected PartyEditUIBase m_UI;
		protected eMode m_Mode;
		private EquipWeaponPartiesController m_Parties;
		private List<PartyEditCharaPanelBase> m_Panels = new List<PartyEditCharaPanelBase>();

		public event Action OnClickChara;
		public event Action OnHoldChara;
		public event Action OnClickWeapon;

		public int SelectPartyIndex { get { return m_Scroll.SelectPartyIdx; } }
		/// <summary>
		/// The party managed ID follows the scroll's current selection.
		/// </summary>
		public long SelectPartyMngID { get { return m_Parties.GetPartyMngId(SelectPartyIndex); } }
		public long SelectCharaMngID { get; private set; } = -1;
		public EquipWeaponPartyMemberController SelectPartyChara { get; private set; }

		/// <summary>
		/// parties must be supplied; it is used at once for the scroll and for every member lookup
		/// afterwards.
		/// </summary>
		public virtual void Setup(PartyEditUIBase ui, eMode mode = eMode.Edit, int startPartyIndex = -1, EquipWeaponPartiesController parties = null)
		{
			m_UI = ui;
			m_Mode = mode;
			m_Parties = parties;
			m_Scroll.Setup(this, parties.HowManyParties(), startPartyIndex);
			// The prefab stays hidden and only serves as the template that Resetup clones beside
			// it.
			m_CharaPanelPrefab.gameObject.SetActive(false);
			Resetup();
		}

		public PartyScroll GetScroll()
		{
			return m_Scroll;
		}

		public void SetOpenNameChangeButtonInteractive(bool isInteractive)
		{
			m_OpenNameChangeButton.Interactable = isInteractive;
		}

		public void SetPartyScrollEditMode(eMode mode)
		{
			m_Mode = mode;
		}

		public PartyPanelData GetPartyData(int partyIdx)
		{
			PartyPanelData data = new PartyPanelData();
			data.m_PartyName = m_Parties.GetPartyName(partyIdx);
			// Every party is read with the same slot count, HowManyPartyMemberAll.
			for (int i = 0; i < m_Parties.HowManyPartyMemberAll(); i++)
			{
				data.m_Members.Add(m_Parties.GetMember(partyIdx, i));
			}
			return data;
		}

		public string GetPartyName(int partyIdx)
		{
			return m_Parties.GetPartyName(partyIdx);
		}

		public string GetSelectedPartyName()
		{
			return GetPartyName(SelectPartyIndex);
		}

		// ページの名前表示.
		public void SetPartyName(string partyName)
		{
			m_PartyNameText.text = partyName;
		}

		// 選んでいるパーティのデータに名前を付ける.
		public void SetSelectedPartyDataName(string partyName)
		{
			// Updates the data first, then the visible label.
			m_Parties.SetPartyName(SelectPartyIndex, partyName);
			SetPartyName(partyName);
		}

		public int HowManyChildPanelAllChildren()
		{
			return m_Parties.HowManyPartyMemberAll();
		}

		public void ScrollRemoveAll()
		{
			foreach (PartyEditCharaPanelBase panel in m_Panels)
			{
				Destroy(panel.gameObject);
			}
			m_Panels.Clear();
		}

		// 選んでいるページを作り直す.
		public virtual void Resetup()
		{
			// Old panels are destroyed first, so the panel count always equals the member count of
			// the selected party.
			ScrollRemoveAll();
			PartyPanelData data = GetPartyData(SelectPartyIndex);
			SetPartyName(data.m_PartyName);
			for (int i = 0; i < data.m_Members.Count; i++)
			{
				PartyEditCharaPanelBase panel = Instantiate(m_CharaPanelPrefab, m_CharaPanelPrefab.transform.parent);
				panel.name = "Chara" + i;
				panel.gameObject.SetActive(true);
				panel.Apply(data.m_Members[i]);
				m_Panels.Add(panel);
			}
		}

		/// <summary>
		/// Updates existing panels in place without re-creating them. The panel count must still
		/// match the selected party's slot count.
		/// </summary>
		public void RefreshScroll()
		{
			for (int i = 0; i < m_Panels.Count; i++)
			{
				m_Panels[i].Apply(m_Parties.GetMember(SelectPartyIndex, i));
			}
		}

		public void Destroy()
		{
			ScrollRemoveAll();
		}

		public void ChangePage()
		{
			Resetup();
			// The page must be rebuilt before the owning UI is told, so it reads the new party.
			m_UI.OnChangePage();
		}

		public virtual void OnChangePage()
		{
		}

		public void OnClickCharaButton(int slot)
		{
			if (Select(slot))
			{
				OnClickChara.Call();
			}
		}

		public void OnHoldCharaButton(int slot)
		{
			if (Select(slot))
			{
				OnHoldChara.Call();
			}
		}

		public void OnClickWeaponButton(int slot)
		{
			if (Select(slot))
			{
				OnClickWeapon.Call();
			}
		}

		private bool Select(int slot)
		{
			// While input is disabled, nothing is selected and no event fires.
			if (!m_IsEnableInput)
			{
				return false;
			}
			SelectPartyChara = m_Parties.GetMember(SelectPartyIndex, slot);
			eCharacterDataType type = SelectPartyChara.GetCharacterDataType();
			// Empty and locked slots report -1, so subscribers can tell that no character is in
			// the slot.
			SelectCharaMngID = (type == eCharacterDataType.Empty || type == eCharacterDataType.Lock) ? -1 : SelectPartyChara.GetCharaMngId();
			return true;
		}
	}
}
