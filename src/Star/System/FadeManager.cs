namespace Star
{
	/// <summary>
	/// 画面のフェード. 0:透明 ～ 1:真っ暗.
	/// </summary>
	public class FadeManager
	{
		public float FadeRatio { get; private set; }

		public void SetFadeRatio(float fRatio)
		{
			FadeRatio = fRatio;
		}
	}
}
