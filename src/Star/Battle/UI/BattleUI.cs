/*
 * Battle screen UI that records player input and places a target marker and per-character status
 * icons. The button handlers set IsClickAttack or TargetIndex and raise OnAttack or OnTarget.
 * IsClickAttack stays true until whoever reads it calls ResetClickAttack. To place the marker and
 * icons, world positions are turned into UI coordinates by scaling x and y by m_WorldToUIScale and
 * dropping z. The work is then handed to the TargetMarker and StateIconOwner held in serialized
 * fields.
 */
using System;
using UnityEngine;

namespace Star
{
	namespace UI
	{
		namespace Battle
		{
			/// <summary>
			/// バトルのUI. ボタンは要求を記録し(BattleSystem が読む)、ターゲットマークとステータスアイコンを出す.
			/// </summary>
			[RequireComponent(typeof(RectTransform))]
			public class BattleUI : MonoBehaviour
			{
				[SerializeField] private float			m_WorldToUIScale = 100f;		// ワールド1あたりのUI座標.
				[SerializeField] private Vector3		m_TargetMarkerOffset;
				[SerializeField] private Vector3		m_StateIconOffset;
				[SerializeField] private TargetMarker	m_TargetMarker;
				[SerializeField] private StateIconOwner	m_StateIconOwner;

				// 攻撃ボタンが押された(読んだ側が ResetClickAttack).
				public bool IsClickAttack { get; private set; }
				// 選ばれた敵の番号(未選択は -1).
				public int TargetIndex { get; private set; } = -1;
				public TargetMarker.eMode TargetMode { get; private set; }

				public event Action OnAttack;
				public event Action<int> OnTarget;

				public TargetMarker TargetMarker { get { return m_TargetMarker; } }
				public StateIconOwner StateIconOwner { get { return m_StateIconOwner; } }

				private void Awake()
				{
					// The marker starts hidden. Only SetTargetMarker, given a target during the
					// player's turn, shows it.
					m_TargetMarker.Setup(this);
					m_TargetMarker.SetEnableRender(false);
				}

				public Vector3 WorldToUIPosition(Vector3 worldPos)
				{
					// Example: with the default scale 100, world (1.5, -0.2, 3) becomes UI (150,
					// -20, 0); z is always 0.
					return new Vector3(worldPos.x * m_WorldToUIScale, worldPos.y * m_WorldToUIScale, 0f);
				}

				public void OnClickAttack()
				{
					IsClickAttack = true;
					OnAttack?.Invoke();
				}

				public void OnClickTarget(int i)
				{
					// TargetIndex is stored before the event fires, so handlers that read it see
					// the new index.
					TargetIndex = i;
					OnTarget?.Invoke(i);
				}

				public void ResetClickAttack()
				{
					IsClickAttack = false;
				}

				// ターゲットマーク. 属性補正 >1 で弱点、<1 で耐性. 敵ターン(isPlayerTurn=false)や対象無しは隠す.
				public void SetTargetMarker(Transform target, float elementCoef, bool isPlayerTurn)
				{
					if (target == null || !isPlayerTurn) {
						m_TargetMarker.SetEnableRender(false);
						return;
					}
					// A coefficient of exactly 1.0 gives Normal. TargetMode keeps its last value
					// while the marker is hidden, because the early return skips this line.
					TargetMode = elementCoef > 1f ? TargetMarker.eMode.Weak : elementCoef < 1f ? TargetMarker.eMode.Resist : TargetMarker.eMode.Normal;
					m_TargetMarker.SetEnableRender(true);
					m_TargetMarker.SetMode(TargetMode);
					m_TargetMarker.SetTransform(target, m_TargetMarkerOffset);
				}

				public bool IsTargetMarkerVisible()
				{
					return m_TargetMarker.IsEnableRender();
				}

				// キャラ(key)のステータスアイコンを今の状態で出し直す(毎ターン).
				public void UpdateStateIcons(int key, CharacterBattleParam param, Transform chara)
				{
					// The offset is added in world space before scaling, so it is in world units,
					// not UI units.
					m_StateIconOwner.Apply(key, param, WorldToUIPosition(chara.position + m_StateIconOffset));
				}

				public void RemoveStateIcons(int key)
				{
					m_StateIconOwner.Remove(key);
				}
			}
		}
	}
}
