/*
 * Drives one skill projectile. The constructor creates an object under the given parent and
 * attaches an unmanaged effect to it. A Move call installs a movement that positions that object,
 * and the owner calls Update each frame to advance it. When the movement reports a hit index,
 * OnArrival gets the callback key, the arrival position and the matching target; Destroy returns
 * the effect to the cache and removes the object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Star
{
	/// <summary>
	/// 弾
	/// </summary>
	public class SkillActionProjectile
	{
		/// <summary>
		/// アリビジョンに着弾した後、フェードアウトに掛かるセカンド
		/// </summary>
		private const float FADE_OUT_TIME_ON_ARRIVAL = 0.15f;

		private GameObject			m_Obj;
		private Transform			m_Transform;
		private EffectHandler		m_EffectHndl;

		private SkillActionMovementBase			m_Movement;
		/// <summary>
		/// Indexed by the hit index the movement reports; when this list is null, OnArrival
		/// receives a null character.
		/// </summary>
		private List<CharacterHandler>			m_DamageTargetCharaHndls;
		private string 							m_CallbackKey;

		public Action<string, Vector3, CharacterHandler>	OnArrival;

		public SkillActionProjectile( string callbackKey, string effectID, int sortingOrder, Transform parent, List<CharacterHandler> damageTargetCharaHndls )
		{
			CommonConstruct(callbackKey, effectID, sortingOrder, parent);
			m_DamageTargetCharaHndls = damageTargetCharaHndls;
		}

		/// <summary>
		/// 移動クラスへの参照（ただし、移動系の命令を使用していないと null が返る）
		/// </summary>
		/// <value>The movement.</value>
		public SkillActionMovementBase Movement
		{
			get
			{
				return m_Movement;
			}
		}

		private void CommonConstruct( string callbackKey, string effectID, int sortingOrder, Transform parent )
		{
			m_CallbackKey = callbackKey;
			m_Obj = new GameObject("Projectile");

			m_Transform = m_Obj.transform;
			m_Transform.SetParent(parent, false);

			// The effect sits at the object's local origin, turned 180 degrees about Y, and once
			// parented follows every move of m_Transform.
			m_EffectHndl = SingletonMonoBehaviour<EffectManager>.Inst.PlayUnManaged(effectID, Vector3.zero, Quaternion.Euler(0.0f, 180.0f, 0.0f), null, false, UnityEngine.WrapMode.ClampForever, sortingOrder, 1.0f, false);
			if (m_EffectHndl != null)
			{
				m_EffectHndl.CacheTransform.SetParent(m_Transform, false);
			}
		}

		/// <summary>
		/// 破棄
		/// </summary>
		public void Destroy()
		{
			if (m_EffectHndl != null)
			{
				SingletonMonoBehaviour<EffectManager>.Inst.DestroyToCache(m_EffectHndl);
				m_EffectHndl = null;
			}

			if (m_Obj != null)
			{
				UnityEngine.GameObject.Destroy(m_Obj);
				m_Obj = null;
			}

			m_Movement = null;

			// With m_Movement cleared, any later Update call does nothing.
			OnArrival = null;
		}

		/// <summary>
		/// Update
		/// </summary>
		public void Update()
		{
			if(m_Movement != null && m_Movement.IsMoving)
			{
				int			damageTargetListIdx = -1;
				Vector3		projectilePosAtArrival = Vector3.zero;
				// When the movement's Update returns false, the non-particle parts of the effect
				// fade over 0.15 seconds.
				if( !m_Movement.Update(out damageTargetListIdx, out projectilePosAtArrival) && m_EffectHndl != null )
				{
					//	アリビジョン時にエフェクトを消し始める
					m_EffectHndl.DisableOtherThanParticles( FADE_OUT_TIME_ON_ARRIVAL );
				}

				// -1 means no hit this frame; an index past the end of the list is ignored and no
				// callback fires.
				if( damageTargetListIdx != -1 )
				{
					if( m_DamageTargetCharaHndls != null )
					{
						if( m_DamageTargetCharaHndls != null && damageTargetListIdx < m_DamageTargetCharaHndls.Count )
						{
							OnArrival.Call(m_CallbackKey, projectilePosAtArrival, m_DamageTargetCharaHndls[damageTargetListIdx] );
						}
					}
					else
					{
						OnArrival.Call(m_CallbackKey, projectilePosAtArrival, null );
					}
				}
			}
		}

		/// <summary>
		/// 直線上に移動
		/// </summary>
		public void MoveStraight(bool isLocalPosition, Vector3 startPos, Vector3 targetPos, float speed)
		{
			// Each Move call replaces any earlier movement, so only the latest one is advanced by
			// Update.
			m_Movement = new SkillActionMovementStraight(m_Transform, isLocalPosition, startPos, targetPos, speed);
			m_Movement.Play();
		}

		/// <summary>
		/// 放物線状に移動
		/// </summary>
		public void MoveParabola(bool isLocalPosition, Vector3 startPos, Vector3 targetPos, float arrivalSec, float gravityAccel)
		{
			m_Movement = new SkillActionMovementParabola(m_Transform, isLocalPosition, startPos, targetPos, arrivalSec, gravityAccel);
			m_Movement.Play();
		}

		/// <summary>
		/// ターゲット座標リストを貫通
		/// </summary>
		public void MovePenetrate(bool isLocalPosition, Vector3 startPos, List<Vector3> targetPosList, float speed, float delaySec, float aliveSec)
		{
			// The target positions, delay and lifetime go to the movement unchanged; Update
			// forwards whatever hit index it reports each frame.
			m_Movement = new SkillActionMovementPenetrate(m_Transform, isLocalPosition, startPos, targetPosList, speed, delaySec, aliveSec);
			m_Movement.Play();
		}
	}
}
