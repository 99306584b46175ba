/*
 * Counts a number of seconds down to zero as Update is fed frame deltas, and clamps at zero
 * without stopping.
 */
using UnityEngine;

namespace Star {
	//秒数で単純にダウンカウントするだけのタイマー
	public class SimpleTimer {
		private float m_Time;
		public float Sec { get { return m_Time; } }

		//カウントストップ   
		private bool m_IsStop = true;

		/// <summary>
		/// Leaves the timer stopped, so Start or SetTimeAndPlay is needed before it counts.
		/// </summary>
		public SimpleTimer(float sec) {
			SetTime(sec);
		}

		public void SetTimeAndPlay(float sec) {
			m_Time = sec;
			m_IsStop = false;
		}
		public void SetTime(float sec) {
			m_Time = sec;
		}
		public void Start() {
			m_IsStop = false;
		}
		public void Stop() {
			m_IsStop = true;
		}
		
		public void Update(float deltaTime) {
			if (m_IsStop) return;
			
			//時間減算
			m_Time -= deltaTime;
			if (m_Time < 0) {
				m_Time = 0;
			}
		}
	};
}
