/*
 * Keeps a battle target marker on screen at a world point and styles it for normal, weak or resist
 * targets. Setup caches the owning BattleUI, its own RectTransform and the child Images under the
 * target parent. SetTransform records a reference transform and offset and places the marker at
 * once; Update then repositions it every frame while it is active. SetMode restarts the
 * animations, swaps every cached Image's sprite and shows at most one label.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Star
{
	namespace UI
	{
		namespace Battle
		{
			/// <summary>
			/// ターゲットマーク.
			/// </summary>
			public class TargetMarker : MonoBehaviour
			{
				public enum eMode
				{
					Normal = 0,
					Weak,
					Resist,
				};

				[SerializeField]
				private Animation[] m_Animations;

				/// <summary>
				/// Filled only in Setup, so SetMode before Setup fails on a null array.
				/// </summary>
				private Image[] m_Images;

				[SerializeField] private GameObject m_TargetParent;
				[SerializeField] private Sprite m_NormalSprite;
				[SerializeField] private Sprite m_WeakSprite;
				[SerializeField] private Sprite m_ResistSprite;
				[SerializeField] private Image m_WeakLabelImage;
				[SerializeField] private Image m_ResistLabelImage;
				
				private BattleUI		m_Owner;
				private Transform		m_RefTransform;			// 参照する座標を持っているオブジェクトのTransform
				private Vector3			m_OffsetFromRefTransform;	// 参照する座標を持っているオブジェクトからのオフセット
				
				private GameObject   m_GameObject;
				private RectTransform		m_Transform;

				public void Setup(BattleUI owner)
				{
					m_Owner = owner;
					m_GameObject = this.gameObject;

					m_Transform =m_GameObject.GetComponent<RectTransform>();
					m_Images = m_TargetParent.GetComponentsInChildren<Image>();
				}

				private void Update()
				{
					if(IsEnableRender() == true)
					{
						UpdatePosition();
					}
				}

				public void SetMode(eMode mode)
				{
					// Every mode change restarts all marker animations, even when the mode is
					// unchanged.
					for(int i = 0; i < m_Animations.Length; ++i)
					{
						m_Animations[i].Play();
					}
					
					switch(mode)
					{
						case eMode.Normal:
						{
							m_WeakLabelImage.enabled   = false;
							m_ResistLabelImage.enabled = false;
							
							for(int i = 0; i < m_Images.Length; ++i)
							{
								m_Images[i].sprite = m_NormalSprite;
							}
						}break;
						
						case eMode.Weak:
						{
							m_WeakLabelImage.enabled = true;
							m_ResistLabelImage.enabled = false;
							
							for(int i = 0; i < m_Images.Length; ++i)
							{
								m_Images[i].sprite = m_WeakSprite;
							}
						}break;
						
						case eMode.Resist:
						{
							m_WeakLabelImage.enabled   = false;
							m_ResistLabelImage.enabled = true;
							
							for(int i = 0; i < m_Images.Length; ++i)
							{
								m_Images[i].sprite = m_ResistSprite;
							}
						}break;
					}
				}

				public void SetTransform(Transform refTransform, Vector3 offsetFromRefTransform)
				{
					m_RefTransform = refTransform;
					m_OffsetFromRefTransform = offsetFromRefTransform;

					UpdatePosition();
				}

				private void UpdatePosition()
				{
					// Positioning is skipped until both the owner and a reference transform exist;
					// the offset is added in world space before the owner converts the point to UI
					// local coordinates.
					if(m_Owner != null && m_RefTransform != null)
					{
						m_Transform.localPosition = m_Owner.WorldToUIPosition(m_RefTransform.position + m_OffsetFromRefTransform);
					}
				}

				public void SetEnableRender(bool flg)
				{
					// Falls back to gameObject so visibility can be toggled or read before Setup
					// has cached it.
					if(m_GameObject != null)
					{
						m_GameObject.SetActive(flg);
					}
					else
					{
						gameObject.SetActive(flg);
					}
				}

				public bool IsEnableRender()
				{
					if(m_GameObject != null)
					{
						return m_GameObject.activeSelf;
					}
					else
					{
						return gameObject.activeSelf;
					}
				}
			}
		}
	}
}
