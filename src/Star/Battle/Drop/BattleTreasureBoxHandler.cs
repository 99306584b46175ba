/*
 * Moves a placeholder box GameObject in a straight line from a start position to a target over a
 * fixed half second. On arrival it destroys the box and hands the drop item to a completion
 * callback. SetParameters must come before Play, and the owner must call Update each frame.
 * IsPlaying stays true until the box arrives or Stop is called.
 */
using System;
using UnityEngine;

namespace Star
{
	// 宝箱. 倒した敵の位置から目標へ一定時間で移動し、着いたら OnComplete.
	public sealed class BattleTreasureBoxHandler : BattleDropObjectHandler
	{
		public const float MOVE_SEC = 0.5f;

		private BattleDropItem				m_DropItem;
		private Vector3						m_StartPos;
		private Vector3						m_TargetPos;
		private Action<BattleDropItem>		m_OnComplete;
		private GameObject					m_Object;
		private float						m_Time;

		public GameObject GameObject { get { return m_Object; } }

		public void SetParameters(BattleDropItem dropItem, Vector3 startPos, Vector3 targetPos, Action<BattleDropItem> OnCompleteFunc)
		{
			m_DropItem = dropItem;
			m_StartPos = startPos;
			m_TargetPos = targetPos;
			m_OnComplete = OnCompleteFunc;
		}

		public override bool Play(Transform parent, int sortingOrder)
		{
			// Restarting discards a box still in flight without invoking its callback.
			Stop();
			m_Object = new GameObject("TreasureBox");
			m_Object.transform.SetParent(parent, false);
			m_Object.transform.position = m_StartPos;
			m_Time = 0f;
			return true;
		}

		public override void Update()
		{
			if (m_Object == null) return;
			m_Time += Time.deltaTime;
			// Progress is capped at 1, so a long frame cannot overshoot the target.
			m_Object.transform.position = m_StartPos + (m_TargetPos - m_StartPos) * Math.Min(1f, m_Time / MOVE_SEC);
			// Stop runs before the callback, so IsPlaying is already false inside it. A box
			// stopped early never fires the callback.
			if (m_Time >= MOVE_SEC) {
				Stop();
				m_OnComplete?.Invoke(m_DropItem);
			}
		}

		public override void Stop()
		{
			if (m_Object != null) UnityEngine.Object.Destroy(m_Object);
			m_Object = null;
		}

		public override bool IsPlaying()
		{
			return m_Object != null;
		}
	}
}
