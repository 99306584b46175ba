namespace Star
{
	// 立ち位置 (タグ引数 ADVTextTagArgListDB の m_EnumID).
	public enum eADVStandPosition
	{
		/// <summary>
		/// The order must match the m_EnumID values in ADVTextTagArgListDB, which are cast to this
		/// enum.
		/// </summary>
		left,
		left_out,
		center,
		right,
		right_out,
	}

	// 移動の加減速.
	public enum eADVCurveType
	{
		Linear,
		ConstantSpeed,	// 速度は 1秒あたりの距離
		SlowIn,
		SlowOut,
		SlowInOut,
	}

	public enum eADVFace
	{
		Default,
		Smile,
		Angry,
		Sad,
		Surprise,
	}

	// 揺れの向き.
	public enum eADVShakeType
	{
		/// <summary>
		/// The order indexes SHAKE_AXES in ADVPlayer.
		/// </summary>
		Horizontal,
		Vertical,
		All,
	}

	// 感情エフェクトの位置 (立ち絵から).
	public enum eADVEmotionPosition
	{
		CharaDefault = -1,	// ADVEmotionListDB の m_DefaultPosition
		/// <summary>
		/// The values from CharaTop onward index EMOTION_OFFSETS in ADVPlayer.
		/// </summary>
		CharaTop,
		CharaLeftTop,
		CharaRightTop,
	}
}
