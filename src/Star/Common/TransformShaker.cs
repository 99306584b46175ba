/*
 * Shakes a transform. Play records its local position, and each Update moves it to that position
 * plus a random offset within a sphere of the current intensity. The intensity falls by decay per
 * second until it reaches zero or Stop is called, and either way the position is restored.
 */
using UnityEngine;

namespace Star {
	public class TransformShaker : MonoBehaviour {
		public void Play( float decay, float intensity, Transform refTransform ) {
			m_isShaking = true;
            m_decay = decay;
            m_intensity = intensity;
			m_workIntensity = m_intensity;
            m_transform = refTransform;
            m_originPos = m_transform.localPosition;
		}
		public void Stop() {
			if( m_isShaking ) {
				m_transform.localPosition = m_originPos;
			}
			m_isShaking = false;
		}
		
		public void Update() {
			if( m_isShaking ) {
				//・Intensity 揺れの大きさを指定します。
				//・Decay 揺れの減衰率を指定します。
				m_transform.localPosition = m_originPos + Random.insideUnitSphere * m_workIntensity;

				// For example, intensity 0.5 with decay 1 ends the shake after about 0.5 seconds.
				m_workIntensity -= m_decay * Time.deltaTime;
				if( m_workIntensity <= 0 ) {
					m_isShaking = false;
					m_transform.localPosition = m_originPos;
				}
			}
		}

		private float m_decay;					//揺れの減衰率
		private float m_intensity;				//揺れの大きさ
		private float m_workIntensity;				//揺れの大きさ

		private Transform m_transform;
		private Vector3 m_originPos;

		private bool m_isShaking = false;
	}
}
