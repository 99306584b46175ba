/*
 * Keeps a row of status icons for each character key and rebuilds that row from the character's
 * battle state whenever Apply is called. GetLiveIcons scans the parameter object for abnormal
 * states, stat buffs, element resistances and other buffs, and turns each nonzero value into a
 * flag with its sign. Apply converts those flags into icon types and grows a per-key pool of
 * StateIcon clones made from a hidden prefab. It then activates and lays out one icon per type and
 * hides the rest. m_Icons and m_Types use the same keys. Remove destroys a key's icons and drops
 * both entries.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Star
{
	namespace UI
	{
		namespace Battle
		{
			// アイコンの種類. 状態異常は ABNORMAL_START_IDX から eStateAbnormal 順.
			public enum eStateIconType
			{
				None = 0,
				StateAbnormalConfusion, StateAbnormalParalysis, StateAbnormalPoison, StateAbnormalBearish,
				StateAbnormalSleep, StateAbnormalUnhappy, StateAbnormalSilence, StateAbnormalIsolation,
				StatusAtkUp, StatusAtkDown, StatusMgcUp, StatusMgcDown, StatusDefUp, StatusDefDown,
				StatusMDefUp, StatusMDefDown, StatusSpdUp, StatusSpdDown, StatusLuckUp, StatusLuckDown,
				ElementFireUp, ElementFireDown, ElementWaterUp, ElementWaterDown, ElementEarthUp, ElementEarthDown,
				ElementWindUp, ElementWindDown, ElementMoonUp, ElementMoonDown, ElementSunUp, ElementSunDown,
				StateAbnormalDisable, StateAbnormalAdditionalProbabilityUp, StateAbnormalAdditionalProbabilityDown,
				WeakElementBonus, NextAtkUp, NextMgcUp, NextCritical, Barrier, HateUp, HateDown, Regene,
				/// <summary>
				/// Num is not an icon; its value equals the number of members before it, None
				/// included.
				/// </summary>
				Num,
			}

			/// <summary>
			/// キャラ毎のステータスアイコン列. アイコンの見た目はテーブル(シーンJSON)から.
			/// </summary>
			public class StateIconOwner : MonoBehaviour
			{
				[Serializable]
				public class StateIconData
				{
					public eStateIconType				m_Type;
					public Sprite						m_Sprite;
					public StateIcon.eSubIconType		m_SubIconType;
					public bool							m_IsNextImage;
					public StateIcon.eColorChange		m_ColorChangeType;
				}

				[SerializeField] private StateIconData[]	m_IconDatas;
				[SerializeField] private Sprite				m_ArrowSprite;
				[SerializeField] private StateIcon			m_IconPrefab;
				[SerializeField] private float				m_IconInterval = 32f;

				/// <summary>
				/// Returned by GetIconData when no table row matches, so callers get an object with
				/// default fields (None type, null sprite) instead of null.
				/// </summary>
				private readonly StateIconData m_EmptyData = new StateIconData();
				private readonly Dictionary<int, List<StateIcon>> m_Icons = new Dictionary<int, List<StateIcon>>();
				private readonly Dictionary<int, List<eStateIconType>> m_Types = new Dictionary<int, List<eStateIconType>>();

				private void Awake()
				{
					// The prefab itself stays inactive; Apply clones it and sets each clone's
					// active state.
					m_IconPrefab.gameObject.SetActive(false);	// 複製元.
				}

				public StateIconData GetIconData(eStateIconType type)
				{
					// Array.Find returns the first match, so if one type has several rows, the
					// earliest row wins.
					return Array.Find(m_IconDatas, d => d.m_Type == type) ?? m_EmptyData;
				}

				public Sprite GetArrowSprite()
				{
					return m_ArrowSprite;
				}

				// そのキャラに今出ているアイコン.
				public List<eStateIconType> GetIconTypes(int key)
				{
					// An unknown key gets a new empty list that is not stored, so changing it does
					// not touch the owner's state.
					return m_Types.TryGetValue(key, out List<eStateIconType> types) ? types : new List<eStateIconType>();
				}

				// キャラ(key)のアイコンを今の状態で作り直す. 位置は uiPos から横に並べる.
				public void Apply(int key, CharacterBattleParam param, Vector3 uiPos)
				{
					List<eStateIconType> types = new List<eStateIconType>();
					// A null or dead character gets an empty type list. This hides all of its
					// existing icons without destroying them.
					if (param != null && !param.IsDead()) {
						foreach (KeyValuePair<BattleDefine.eFlagForUIStatusIcon, sbyte> f in GetLiveIcons(param)) {
							types.Add(StateIcon.ConvertUIStatusIconToType(f.Key, f.Value, true));
						}
					}
					// A key's pool only grows. Icons beyond the current count are deactivated by
					// the loop below and reused on later calls.
					if (!m_Icons.TryGetValue(key, out List<StateIcon> icons)) m_Icons[key] = icons = new List<StateIcon>();
					while (icons.Count < types.Count) {
						StateIcon icon = Instantiate(m_IconPrefab, transform);
						icon.Setup(this);
						icons.Add(icon);
					}
					for (int i = 0; i < icons.Count; ++i) {
						bool live = i < types.Count;
						icons[i].GameObject.SetActive(live);
						if (!live) continue;
						icons[i].Apply(types[i]);
						// Example: with interval 32, the third icon (i = 2) sits 64 UI units to
						// the right of uiPos.
						icons[i].RectTransform.localPosition = uiPos + new Vector3(m_IconInterval * i, 0f, 0f);
					}
					// The stored list is the new one from this call, so GetIconTypes reflects the
					// latest Apply.
					m_Types[key] = types;
				}

				// キャラから外す.
				public void Remove(int key)
				{
					if (m_Icons.TryGetValue(key, out List<StateIcon> icons)) {
						foreach (StateIcon icon in icons) Destroy(icon.GameObject);
					}
					// Removing a key that was never applied does nothing, because
					// Dictionary.Remove just returns false.
					m_Icons.Remove(key);
					m_Types.Remove(key);
				}

				// 有効な eFlagForUIStatusIcon と値(+/-).
				public static List<KeyValuePair<BattleDefine.eFlagForUIStatusIcon, sbyte>> GetLiveIcons(CharacterBattleParam param)
				{
					var list = new List<KeyValuePair<BattleDefine.eFlagForUIStatusIcon, sbyte>>();
					// Zero values are skipped and any other value collapses to its sign. A buff of
					// 3 and one of 0.5 both become +1, and -2 becomes -1.
					void Add(BattleDefine.eFlagForUIStatusIcon f, float v) { if (v != 0f) list.Add(new KeyValuePair<BattleDefine.eFlagForUIStatusIcon, sbyte>(f, (sbyte)Math.Sign(v))); }

					bool[] abnmls = param.GetStateAbnormalFlags();
					// Each array index is added to the first flag of its group. The flag enum must
					// therefore list each group contiguously, in the same order as the arrays.
					for (int i = 0; i < abnmls.Length; ++i) Add(BattleDefine.eFlagForUIStatusIcon.StateAbnormal_Confusion + i, abnmls[i] ? 1 : 0);
					int[] stses = param.GetStatusBuffFlags();
					for (int i = 0; i < stses.Length; ++i) Add(BattleDefine.eFlagForUIStatusIcon.StatusChange_Atk + i, stses[i]);
					int[] elems = param.GetResistElementFlags();
					for (int i = 0; i < elems.Length; ++i) Add(BattleDefine.eFlagForUIStatusIcon.ResistElement_Fire + i, elems[i]);
					Add(BattleDefine.eFlagForUIStatusIcon.StateAbnormalDisable, param.GetStateAbnormalDisableBuffValue() ? 1 : 0);
					Add(BattleDefine.eFlagForUIStatusIcon.StateAbnormalAdditionalProbability, param.GetStateAbnormalAddProbabilityBuffValue());
					Add(BattleDefine.eFlagForUIStatusIcon.WeakElementBonus, param.GetWeakElementBonusBuffValue());
					for (int i = 0; i < (int)BattleDefine.eNextBuff.Num; ++i) {
						// A next-turn buff counts as present only when its step is Ready; every
						// other step adds nothing.
						Add(BattleDefine.eFlagForUIStatusIcon.NextAtkUp + i, param.GetNextBuff((BattleDefine.eNextBuff)i).Step == BattleDefine.NextBuff.eStep.Ready ? 1 : 0);
					}
					// A barrier count above zero adds +1. Hate change and regeneration power add
					// by sign, the same way.
					Add(BattleDefine.eFlagForUIStatusIcon.Barrier, param.GetBarrierCount());
					Add(BattleDefine.eFlagForUIStatusIcon.HateChange, param.GetHateChangeValue());
					Add(BattleDefine.eFlagForUIStatusIcon.Regene, param.GetRegenePower());
					return list;
				}
			}
		}
	}
}
