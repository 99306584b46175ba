/*
 * Tracks a fade amount from 0 to 1 and the color that covers the screen. The Fade methods only set
 * a target and a speed; Update, called every frame by GameSystem, moves the amount toward the
 * target, and IsComplete becomes true once it arrives.
 */
using UnityEngine;

namespace Star
{
	/// <summary>
	/// 画面のフェード. 0:透明 ～ 1:フェード色で覆う. 毎フレーム Update で目標へ進める.
	/// </summary>
	public class FadeManager
	{
		private const float DEFAULT_SEC = 0.3f;

		private float m_TargetRatio;
		private float m_Speed;

		public float FadeRatio { get; private set; }
		public Color FadeColor { get; private set; } = Color.black;

		public void SetFadeRatio(float fRatio)
		{
			FadeRatio = fRatio;
			m_TargetRatio = fRatio;
		}

		public void FadeOut()
		{
			FadeOut(DEFAULT_SEC);
		}

		public void FadeOut(float sec)
		{
			FadeColor = Color.black;
			StartFade(1f, sec);
		}

		public void FadeIn()
		{
			FadeIn(DEFAULT_SEC);
		}

		public void FadeIn(float sec)
		{
			StartFade(0f, sec);
		}

		// 指定色で覆ってから明ける.
		public void FadeIn(Color color, float sec)
		{
			FadeColor = color;
			FadeRatio = 1f;
			StartFade(0f, sec);
		}

		public bool IsComplete()
		{
			// An exact comparison works here because MoveTowards returns the target value itself
			// once the target is within one step.
			return FadeRatio == m_TargetRatio;
		}

		private void StartFade(float target, float sec)
		{
			m_TargetRatio = target;
			// Speed is the amount per second. A duration of 0.3 s gives about 3.33, so at 60 fps
			// each Update moves about 0.056 and a full fade takes about 18 frames. A duration of
			// zero or less makes the next Update jump straight to the target.
			m_Speed = sec > 0f ? 1f / sec : float.MaxValue;
		}

		public void Update()
		{
			FadeRatio = Mathf.MoveTowards(FadeRatio, m_TargetRatio, m_Speed * Time.deltaTime);
		}
	}
}
