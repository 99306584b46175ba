/*
 * Shows one battle status icon made of a main image, an optional arrow overlay and a "next"
 * marker. Setup stores the owner that supplies each type's icon data and the shared arrow sprite,
 * so it must run before Apply. Apply then sets sprites, visibility, material and tint from that
 * data. Images are reset in every handled case because one icon object is reapplied with different
 * types. The static converter turns a battle UI status flag, its signed value and an up flag into
 * the icon type that Apply takes.
 */
using UnityEngine;
using UnityEngine.UI;
using Star;

namespace Star
{
	namespace UI
	{
		namespace Battle
		{
			/// <summary>
			/// ステータスに付与されたアイコン.
			/// </summary>
			public class StateIcon : MonoBehaviour
			{
				/// <summary>
				/// Icon type number given to the first abnormal-state flag by the converter below;
				/// the eight abnormal flags map onto 1 through 8, which matches the end index and
				/// count.
				/// </summary>
				public const int ABNORMAL_START_IDX = 1;
				public const int ABNORMAL_END_IDX = 8;
				public const int ABNORMAL_NUM = 8;

				/// <summary>
				/// Chooses the small overlay drawn on the main icon; the up and down arrows share
				/// one sprite and differ only in tint and vertical scale.
				/// </summary>
				public enum eSubIconType
				{
					None = 0,
					UpArrow		= 1,
					DownArrow	= 2,
					Next		= 3,
				};

				public enum eColorChange
				{
					None = 0,
					Up,
					Down,
				};

				[SerializeField]
				private Image m_MainImage;
				[SerializeField]
				private Image m_SubImage;
				[SerializeField]
				private Image m_NextImage;
				/// <summary>
				/// Tints used only together with the color screen material, on either the main or
				/// the sub image; they default to red and blue, and values set in the inspector
				/// replace them.
				/// </summary>
				[SerializeField]
				private Color m_ColorUp		= new Color(1.0f, 0.0f, 0.0f, 1.0f);
				[SerializeField]
				private Color m_ColorDown	= new Color(0.0f, 0.0f, 1.0f, 1.0f);
				[SerializeField]
				private Material m_ColorScreenMaterial;

				// オーナー.
				private StateIconOwner m_Owner;
				private GameObject m_GameObject;
				private RectTransform m_RectTransform;

				public GameObject GameObject
				{
					get{ return m_GameObject; }
				}

				public RectTransform RectTransform
				{
					get{ return m_RectTransform; }
				}

				// 初期化
				public void Setup(StateIconOwner owner)
				{
					// Apply reads both icon data and the arrow sprite through this owner, so
					// calling Apply before Setup dereferences a null owner.
					m_Owner = owner;
					m_GameObject = this.gameObject;
					m_RectTransform = this.GetComponent<RectTransform>();
				}

				public void Apply(eStateIconType type)
				{
					// All per-type appearance comes from the owner's data; this component keeps no
					// table of its own.
					StateIconOwner.StateIconData iconData = m_Owner.GetIconData(type);

					// A null sprite hides the main image rather than drawing it empty; the
					// color-change switch below still sets its material and tint.
					if(iconData.m_Sprite != null)
					{
						m_MainImage.enabled = true;
						m_MainImage.sprite = iconData.m_Sprite;
					}
					else
					{
						m_MainImage.enabled = false;
					}

					switch(iconData.m_SubIconType)
					{
						case eSubIconType.None:
						{
							// Clears material, tint and sprite so nothing left by an earlier arrow
							// survives when the icon is reused for another type.
							m_SubImage.enabled = false;
							m_SubImage.material = null;
							m_SubImage.color = Color.white;
							m_SubImage.sprite = null;
						}
						break;
						
						case eSubIconType.UpArrow:
						{
							m_SubImage.enabled = true;
							m_SubImage.material = m_ColorScreenMaterial;
							m_SubImage.color = m_ColorUp;
							m_SubImage.sprite = m_Owner.GetArrowSprite();
							
							// Passing 1 here and -1 in the down case mirrors the shared arrow
							// vertically; setting 1 explicitly also undoes a flip left by an
							// earlier down arrow.
							m_SubImage.GetComponent<RectTransform>().localScaleY(1.0f);
						}
						break;

						case eSubIconType.DownArrow:
						{
							m_SubImage.enabled = true;
							m_SubImage.material = m_ColorScreenMaterial;
							m_SubImage.color = m_ColorDown;
							m_SubImage.sprite = m_Owner.GetArrowSprite();
							
							m_SubImage.GetComponent<RectTransform>().localScaleY(-1.0f);
						}
						break;
					}
					
					// The next marker is driven only by its own flag, independent of the sub icon
					// type.
					m_NextImage.enabled = iconData.m_IsNextImage;

					switch(iconData.m_ColorChangeType)
					{
						case eColorChange.None:
						{
							// Restores the default material and white so a tint from a previous
							// Apply does not persist.
							m_MainImage.material = null;
							m_MainImage.color = Color.white;
						}break;

						case eColorChange.Up:
						{
							m_MainImage.material = m_ColorScreenMaterial;
							m_MainImage.color = m_ColorUp;
						}break;
						
						case eColorChange.Down:
						{
							m_MainImage.material = m_ColorScreenMaterial;
							m_MainImage.color = m_ColorDown;
						}break;
					}
				}

				#region 強化状態からアイコンの種類への変換
				// BattleDefine.eFlagForUIStatusIcon から eStateIconType への変換
				public static eStateIconType ConvertUIStatusIconToType(BattleDefine.eFlagForUIStatusIcon icon, sbyte value, bool up)
				{
					// Each directional flag picks its Up type when value is positive, or when
					// value is 0 and up is true; otherwise Down. For example, value -3 gives Down
					// whatever up is, value 0 with up false gives Down, and value 0 with up true
					// gives Up.
					switch(icon)
					{
						case BattleDefine.eFlagForUIStatusIcon.StateAbnormal_Confusion:
						case BattleDefine.eFlagForUIStatusIcon.StateAbnormal_Paralysis:
						case BattleDefine.eFlagForUIStatusIcon.StateAbnormal_Poison:
						case BattleDefine.eFlagForUIStatusIcon.StateAbnormal_Bearish:
						case BattleDefine.eFlagForUIStatusIcon.StateAbnormal_Sleep:
						case BattleDefine.eFlagForUIStatusIcon.StateAbnormal_Unhappy:
						case BattleDefine.eFlagForUIStatusIcon.StateAbnormal_Silence:
						case BattleDefine.eFlagForUIStatusIcon.StateAbnormal_Isolation:
						{
							// Offsets from Confusion: Confusion gives 1 + 0 = 1, and a flag
							// numbered five after Confusion gives 6; results stay in 1 to 8 only
							// while the eight abnormal flags are numbered consecutively from
							// Confusion.
							return (eStateIconType)(ABNORMAL_START_IDX + (int)icon - (int)BattleDefine.eFlagForUIStatusIcon.StateAbnormal_Confusion);
						}

						case BattleDefine.eFlagForUIStatusIcon.StatusChange_Atk:
						{
							if(value > 0 || (value == 0 && up))
							{
								return eStateIconType.StatusAtkUp;
							}
							else
							{
								return eStateIconType.StatusAtkDown;
							}
						}
						
						case BattleDefine.eFlagForUIStatusIcon.StatusChange_Mgc:
						{
							if(value > 0 || (value == 0 && up))
							{
								return eStateIconType.StatusMgcUp;
							}
							else
							{
								return eStateIconType.StatusMgcDown;
							}
						}

						case BattleDefine.eFlagForUIStatusIcon.StatusChange_Def:
						{
							if(value > 0 || (value == 0 && up))
							{
								return eStateIconType.StatusDefUp;
							}
							else
							{
								return eStateIconType.StatusDefDown;
							}
						}

						case BattleDefine.eFlagForUIStatusIcon.StatusChange_MDef:
						{
							if(value > 0 || (value == 0 && up))
							{
								return eStateIconType.StatusMDefUp;
							}
							else
							{
								return eStateIconType.StatusMDefDown;
							}
						}

						case BattleDefine.eFlagForUIStatusIcon.StatusChange_Spd:
						{
							if(value > 0 || (value == 0 && up))
							{
								return eStateIconType.StatusSpdUp;
							}
							else
							{
								return eStateIconType.StatusSpdDown;
							}
						}

						case BattleDefine.eFlagForUIStatusIcon.StatusChange_Luck:
						{
							if(value > 0 || (value == 0 && up))
							{
								return eStateIconType.StatusLuckUp;
							}
							else
							{
								return eStateIconType.StatusLuckDown;
							}
						}
						
						case BattleDefine.eFlagForUIStatusIcon.ResistElement_Fire:
						{
							if(value > 0 || (value == 0 && up))
							{
								return eStateIconType.ElementFireUp;
							}
							else
							{
								return eStateIconType.ElementFireDown;
							}
						}

						case BattleDefine.eFlagForUIStatusIcon.ResistElement_Water:
						{
							if(value > 0 || (value == 0 && up))
							{
								return eStateIconType.ElementWaterUp;
							}
							else
							{
								return eStateIconType.ElementWaterDown;
							}
						}

						case BattleDefine.eFlagForUIStatusIcon.ResistElement_Earth:
						{
							if(value > 0 || (value == 0 && up))
							{
								return eStateIconType.ElementEarthUp;
							}
							else
							{
								return eStateIconType.ElementEarthDown;
							}
						}

						case BattleDefine.eFlagForUIStatusIcon.ResistElement_Wind:
						{
							if(value > 0 || (value == 0 && up))
							{
								return eStateIconType.ElementWindUp;
							}
							else
							{
								return eStateIconType.ElementWindDown;
							}
						}

						case BattleDefine.eFlagForUIStatusIcon.ResistElement_Moon:
						{
							if(value > 0 || (value == 0 && up))
							{
								return eStateIconType.ElementMoonUp;
							}
							else
							{
								return eStateIconType.ElementMoonDown;
							}
						}

						case BattleDefine.eFlagForUIStatusIcon.ResistElement_Sun:
						{
							if(value > 0 || (value == 0 && up))
							{
								return eStateIconType.ElementSunUp;
							}
							else
							{
								return eStateIconType.ElementSunDown;
							}
						}
						
						// Flags with no direction, such as this one, ignore value and up entirely.
						case BattleDefine.eFlagForUIStatusIcon.StateAbnormalDisable:
						{
							return eStateIconType.StateAbnormalDisable;
						}
						
						case BattleDefine.eFlagForUIStatusIcon.StateAbnormalAdditionalProbability:
						{
							if(value > 0 || (value == 0 && up))
							{
								return eStateIconType.StateAbnormalAdditionalProbabilityUp;
							}
							else
							{
								return eStateIconType.StateAbnormalAdditionalProbabilityDown;
							}
						}

						case BattleDefine.eFlagForUIStatusIcon.WeakElementBonus:
						{
							return eStateIconType.WeakElementBonus;
						}

						case BattleDefine.eFlagForUIStatusIcon.NextAtkUp:
						{
							return eStateIconType.NextAtkUp;
						}
						
						case BattleDefine.eFlagForUIStatusIcon.NextMgcUp:
						{
							return eStateIconType.NextMgcUp;
						}
						
						case BattleDefine.eFlagForUIStatusIcon.NextCritical:
						{
							return eStateIconType.NextCritical;
						}

						case BattleDefine.eFlagForUIStatusIcon.Barrier:
						{
							return eStateIconType.Barrier;
						}

						case BattleDefine.eFlagForUIStatusIcon.HateChange:
						{
							if(value > 0 || (value == 0 && up))
							{
								return eStateIconType.HateUp;
							}
							else
							{
								return eStateIconType.HateDown;
							}
						}
						
						case BattleDefine.eFlagForUIStatusIcon.Regene:
						{
							return eStateIconType.Regene;
						}

						default:
						{
							// An unhandled flag yields None with a warning instead of throwing, so
							// callers always receive a value.
							Debug.LogWarning("Unknown Icon" + icon.ToString());
							return eStateIconType.None;
						}
					}
				}

				#endregion
			}
		}
	}
}
