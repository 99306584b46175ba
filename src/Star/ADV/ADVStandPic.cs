/*
 * Drives one stand picture on the ADV stage. It tweens the picture's local position with an easing
 * curve, counts motion frames, records the current pose and face, and spawns a child object for an
 * emotion effect that is destroyed after a fixed time unless it loops. MoveTo, PlayMotion and
 * PlayEmotion only set state, and Update advances all three each frame. Setup must run before
 * PlayMotion, because the motion data is fetched through the player.
 */
using UnityEngine;

namespace Star.ADV
{
	/// <summary>
	/// 立ち絵. 位置・移動・モーション・ポーズ・表情・感情エフェクト.
	/// </summary>
	public class ADVStandPic : MonoBehaviour
	{
		private const float EMOTION_SEC = 1f;		// ループしない感情エフェクトの長さ

		private ADVPlayer m_Player;

		private Vector3 m_MoveFrom;
		private Vector3 m_MoveTo;
		private float m_MoveSec;
		/// <summary>
		/// MoveTo sets this to 0, and Update adds elapsed seconds until the move finishes and puts
		/// it back to -1.
		/// </summary>
		private float m_MoveTime = -1f;				// 移動していなければ負
		private eADVCurveType m_CurveType;

		private ADVMotionListDB_Data[] m_MotionDatas;	// 1フレームに1つ進める
		/// <summary>
		/// Index into m_MotionDatas. The motion counts as playing while the index is below the
		/// array length, so a motion with N entries plays for N frames.
		/// </summary>
		private int m_MotionFrame;

		private GameObject m_Emotion;
		private float m_EmotionTime;

		public string MotionID { get; private set; }
		public int PoseID { get; private set; }
		public eADVFace Face { get; private set; }

		public void Setup(ADVPlayer player)
		{
			m_Player = player;
		}

		public void SetPosition(Vector3 position)
		{
			transform.localPosition = position;
		}

		// speed は秒 (ConstantSpeed なら1秒あたりの距離).
		public void MoveTo(Vector3 position, float speed, eADVCurveType curveType, bool isRelative)
		{
			m_MoveFrom = transform.localPosition;
			m_MoveTo = isRelative ? m_MoveFrom + position : position;
			m_CurveType = curveType;
			// For ConstantSpeed the duration is distance / speed, so moving 4 units at speed 2
			// takes 2 seconds. For every other curve, speed is already the duration. A zero
			// distance gives 0 seconds, which Update treats as an instant finish.
			m_MoveSec = (curveType == eADVCurveType.ConstantSpeed) ? (m_MoveTo - m_MoveFrom).magnitude / speed : speed;
			m_MoveTime = 0f;
		}

		public bool IsMoving()
		{
			return m_MoveTime >= 0f;
		}

		public void PlayMotion(string motionID)
		{
			MotionID = motionID;
			m_MotionDatas = m_Player.GetADVMotionParam(motionID).m_Datas;
			m_MotionFrame = 0;
		}

		public bool IsPlayingMotion()
		{
			return m_MotionDatas != null && m_MotionFrame < m_MotionDatas.Length;
		}

		// 移動もモーションも止める.
		public void StopMotion()
		{
			m_MoveTime = -1f;
			m_MotionDatas = null;
		}

		public void ApplyPose(int poseID)
		{
			PoseID = poseID;
		}

		public void ApplyFace(eADVFace face)
		{
			Face = face;
		}

		public void PlayEmotion(string effectID, Vector3 offset, bool isLoop)
		{
			if (m_Emotion != null)
			{
				Destroy(m_Emotion);
			}
			m_Emotion = new GameObject(effectID);
			m_Emotion.transform.SetParent(transform, false);
			m_Emotion.transform.localPosition = offset;
			// -1 marks a looping effect. Update only counts down positive times, so a looping
			// effect stays until it is replaced or its parent is destroyed.
			m_EmotionTime = isLoop ? -1f : EMOTION_SEC;
		}

		private void Update()
		{
			if (m_MoveTime >= 0f)
			{
				m_MoveTime += Time.deltaTime;
				// Normalized progress from 0 to 1. A zero or negative duration jumps straight to
				// the end.
				float t = (m_MoveSec > 0f) ? Mathf.Clamp(m_MoveTime / m_MoveSec, 0f, 1f) : 1f;
				// The last step snaps exactly to m_MoveTo instead of evaluating the curve, so
				// float rounding cannot leave the picture short of the target.
				transform.localPosition = (t >= 1f) ? m_MoveTo : m_MoveFrom + (m_MoveTo - m_MoveFrom) * Curve(t);
				if (t >= 1f)
				{
					m_MoveTime = -1f;
				}
			}
			if (IsPlayingMotion())
			{
				m_MotionFrame++;
			}
			if (m_Emotion != null && m_EmotionTime > 0f)
			{
				m_EmotionTime -= Time.deltaTime;
				if (m_EmotionTime <= 0f)
				{
					Destroy(m_Emotion);
				}
			}
		}

		private float Curve(float t)
		{
			switch (m_CurveType)
			{
				case eADVCurveType.SlowIn:
					return t * t;
				case eADVCurveType.SlowOut:
					return t * (2f - t);
				case eADVCurveType.SlowInOut:
					// Smoothstep: t = 0.25 gives 0.15625 and t = 0.5 gives 0.5. For comparison,
					// SlowIn gives 0.25 and SlowOut gives 0.75 at t = 0.5.
					return t * t * (3f - 2f * t);
			}
			// Any other curve type, ConstantSpeed included, moves linearly.
			return t;
		}
	}
}
