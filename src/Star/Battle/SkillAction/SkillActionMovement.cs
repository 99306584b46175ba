/*
 * Moves a projectile transform along one of three paths, timed from Play. The base class keeps the
 * elapsed time and writes positions in local or world space. Each frame its Update reports whether
 * the movement continues and, on a hit frame, which target index was reached and where. Straight
 * reaches one target at constant speed, Parabola reaches one target in a fixed time along an arc,
 * and Penetrate flies through several targets in order after a delay.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Star
{
	/// <summary>
	/// 弾の移動. Update は移動中なら true、着弾したら damageTargetListIdx にその目標の番号.
	/// </summary>
	public abstract class SkillActionMovementBase
	{
		protected Transform m_Transform;
		protected bool m_IsLocalPosition;
		protected Vector3 m_StartPos;
		protected float m_Time;

		public bool IsMoving { get; protected set; }

		protected SkillActionMovementBase(Transform transform, bool isLocalPosition, Vector3 startPos)
		{
			m_Transform = transform;
			m_IsLocalPosition = isLocalPosition;
			m_StartPos = startPos;
		}

		public virtual void Play()
		{
			m_Time = 0f;
			IsMoving = true;
			SetPos(m_StartPos);
		}

		public bool Update(out int damageTargetListIdx, out Vector3 projectilePosAtArrival)
		{
			// Time is added before stepping, so the first Update already moves by one frame's
			// delta.
			m_Time += Time.deltaTime;
			// -1 means no target was reached this frame. Subclasses overwrite it only on arrival.
			damageTargetListIdx = -1;
			projectilePosAtArrival = Vector3.zero;
			IsMoving = UpdateMove(ref damageTargetListIdx, ref projectilePosAtArrival);
			return IsMoving;
		}

		protected abstract bool UpdateMove(ref int idx, ref Vector3 arrivalPos);

		protected void SetPos(Vector3 pos)
		{
			if (m_IsLocalPosition)
			{
				m_Transform.localPosition = pos;
			}
			else
			{
				m_Transform.position = pos;
			}
		}
	}

	// 一定速度で直線.
	public class SkillActionMovementStraight : SkillActionMovementBase
	{
		private Vector3 m_TargetPos;
		private float m_ArrivalSec;

		public SkillActionMovementStraight(Transform transform, bool isLocalPosition, Vector3 startPos, Vector3 targetPos, float speed) : base(transform, isLocalPosition, startPos)
		{
			m_TargetPos = targetPos;
			// 20 units at speed 10 take 2 seconds.
			m_ArrivalSec = (targetPos - startPos).magnitude / speed;
		}

		protected override bool UpdateMove(ref int idx, ref Vector3 arrivalPos)
		{
			float t = System.Math.Min(1f, m_Time / m_ArrivalSec);
			SetPos(m_StartPos + (m_TargetPos - m_StartPos) * t);
			if (t < 1f)
			{
				return true;
			}
			idx = 0;
			arrivalPos = m_TargetPos;
			return false;
		}
	}

	// arrivalSec で着く放物線(gravityAccel の下向き加速).
	public class SkillActionMovementParabola : SkillActionMovementBase
	{
		private Vector3 m_TargetPos;
		private float m_ArrivalSec;
		private float m_Gravity;

		public SkillActionMovementParabola(Transform transform, bool isLocalPosition, Vector3 startPos, Vector3 targetPos, float arrivalSec, float gravityAccel) : base(transform, isLocalPosition, startPos)
		{
			m_TargetPos = targetPos;
			m_ArrivalSec = arrivalSec;
			m_Gravity = gravityAccel;
		}

		protected override bool UpdateMove(ref int idx, ref Vector3 arrivalPos)
		{
			float t = System.Math.Min(m_Time, m_ArrivalSec);
			Vector3 pos = m_StartPos + (m_TargetPos - m_StartPos) * (t / m_ArrivalSec);
			// The arc term is zero at both ends and peaks at mid-flight. With gravity 8 and 1
			// second, t = 0.5 raises y by 0.5 * 8 * 0.5 * 0.5 = 1.
			pos.y += 0.5f * m_Gravity * t * (m_ArrivalSec - t);
			SetPos(pos);
			if (t < m_ArrivalSec)
			{
				return true;
			}
			idx = 0;
			arrivalPos = m_TargetPos;
			return false;
		}
	}

	// delaySec 待ってから目標を順に直線で貫き、aliveSec で消える. 目標を過ぎるごとにその番号.
	public class SkillActionMovementPenetrate : SkillActionMovementBase
	{
		private List<Vector3> m_TargetPosList;
		private float m_Speed, m_DelaySec, m_AliveSec;
		private int m_NextIdx;

		public SkillActionMovementPenetrate(Transform transform, bool isLocalPosition, Vector3 startPos, List<Vector3> targetPosList, float speed, float delaySec, float aliveSec) : base(transform, isLocalPosition, startPos)
		{
			m_TargetPosList = targetPosList;
			m_Speed = speed;
			m_DelaySec = delaySec;
			m_AliveSec = aliveSec;
		}

		public override void Play()
		{
			base.Play();
			m_NextIdx = 0;
		}

		protected override bool UpdateMove(ref int idx, ref Vector3 arrivalPos)
		{
			float dist = Mathf.Max(0f, m_Time - m_DelaySec) * m_Speed;
			// The direction comes from the last target, and each target counts as reached by its
			// distance from the start alone. With no targets the projectile stays at the start.
			Vector3 dir = m_TargetPosList.Count > 0 ? (m_TargetPosList[m_TargetPosList.Count - 1] - m_StartPos).normalized : Vector3.zero;
			SetPos(m_StartPos + dir * dist);
			// At most one target is reported per frame, so two targets passed within one frame are
			// reported on consecutive frames.
			if (m_NextIdx < m_TargetPosList.Count && dist >= (m_TargetPosList[m_NextIdx] - m_StartPos).magnitude)
			{
				idx = m_NextIdx++;
				arrivalPos = m_TargetPosList[idx];
			}
			// Keeps moving until aliveSec has passed and every target has been reported, so a far
			// target keeps it alive past aliveSec.
			return m_Time < m_AliveSec || m_NextIdx < m_TargetPosList.Count;
		}
	}
}
