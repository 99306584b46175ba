/*
 * Shared numeric vocabulary for the engine: enums for flags, action transitions, animation
 * targets, blending, textures, shading, particles and render stages, plus two small serializable
 * records. Most values are implicit, so a member's number depends on where it sits, and inserting
 * or reordering members shifts every later value. Several enums mark bounds or reserve ranges with
 * Invalid (-1), Max, Cnt, Start, Before and End members, and some members alias others by sharing
 * a number. No methods are declared here; the types only fix names and values for other code.
 */
using System;
using UnityEngine;

namespace Galvitia
{
	/// <summary>
	/// Object record with a 16-bit ID and size, so each can be at most 65535, and a signed 32-bit
	/// data offset.
	/// </summary>
	public struct MLD_ObjectInfo
	{
		public ushort m_ID;
		public ushort m_Size;
		public int m_DataOffs;
	}

	public enum eAreaType
	{
		eAreaType_Circle = 0,
		eAreaType_Square,
	}

	/// <summary>
	/// Max is 1, one past the single None entry.
	/// </summary>
	public enum eAreaFlagID
	{
		eAreaFlagID_None = 0,

		eAreaFlagID_Max = 1,
	}

	/// <summary>
	/// Max is the only member and is 0, so no chapter flags are defined.
	/// </summary>
	public enum eChapterFlagID
	{
		eChapterFlagID_Max = 0,
	}

	public enum ePermanentFlagID
	{
		ePermanentFlagID_None = 0,
		ePermanentFlagID_Max = 1,
	}

	public enum eEventFlagID
	{
		eEventFlagID_None = 0,
		eEventFlagID_Max = 1,
	}

	/// <summary>
	/// Only the Invalid value -1 is defined.
	/// </summary>
	public enum eAI_ID
	{
		eAI_ID_Invalid = -1,
	}

	/// <summary>
	/// System conditions use 0 to 2, and Max is set to 32 so that values below 32 stay reserved for
	/// system conditions.
	/// </summary>
	public enum eActTransitSystemCond
	{
		eActTransitSystemCond_Invalid = -1,
		eActTransitSystemCond_I_StateChange	= 0,
		eActTransitSystemCond_B_NextFromEnd,
		eActTransitSystemCond_B_NextByFlag,
		eActTransitSystemCond_Max = 32,
	}

	public enum eActTransitUserCond
	{
		/// <summary>
		/// User conditions start at the system Max, so Start is 32 and KeyAcceptLayer is 33, never
		/// colliding with a system value.
		/// </summary>
		eActTransitUserCond_Start = (int)eActTransitSystemCond.eActTransitSystemCond_Max,
		eActTransitUserCond_I_KeyAcceptLayer,
	}

	public enum eADLinkType
	{
		eADLinkType_Standard = 0,
		eADLinkType_Spring,
		eADLinkType_Max
	}

	/// <summary>
	/// Invalid is -1, then Linear 0 through Cubic 3.
	/// </summary>
	public enum eAnimControlType
	{
		eAnimControl_Invalid = -1,
		eAnimControl_Linear		= 0,
		eAnimControl_Bool,
		eAnimControl_Constant,
		eAnimControl_Cubic,
	}

	/// <summary>
	/// Values run implicitly from JntTra 0; for example, SignalCtrl comes out as 13.
	/// </summary>
	public enum eAnimTargetType
	{
		eAnimTarget_Invalid = -1,
		eAnimTarget_JntTra				= 0,// int 座標変換算アニメ変曲点群の指定階層アニメ.
		eAnimTarget_JntRot,					// int 座標回転算アニメ変曲点群の指定階層アニメ.
		eAnimTarget_JntScl,					// int 座標縮尺算アニメ変曲点群の指定階層アニメ.

		eAnimTarget_MatColor,				// int ベースカラー(ディフューズカラー)アニメ変曲点群のアニメ指定.
		eAnimTarget_TexCoverageUV,			// int テクスチャUV増減値アニメ変曲点群のアニメ指定.
		eAnimTarget_TexTranslationUV,		// int テクスチャUV位置アニメ変曲点群のアニメ指定.
		eAnimTarget_TexRotateUV,			// int テクスチャUV角度アニメ変曲点群のアニメ指定.
		eAnimTarget_TexOffsetUV,			// int テクスチャUVオフセットアニメ変曲点群のアニメ指定.

		eAnimTarget_FocalLength,			// float カメラ焦点距離のアニメ変曲点列アニメ.

		eAnimTarget_MeshVisibility,			// メッシュ描画On/Offアニメ変曲点群のアニメ指定

		eAnimTarget_ADAnimBlend,			// Anim階層の指定.

		eAnimTarget_PEActive,				// パーティクルのActive

		eAnimTarget_MeshColor,				// int Meshカラーのアニメ.

		eAnimTarget_SignalCtrl,				// シグナルの設定.

		/// <summary>
		/// Per-axis members follow the combined ones, from JntTra_X 14 to JntScl_Z 22.
		/// </summary>
		eAnimTarget_JntTra_X,				// 座標変換算アニメ変曲点群の指定階層アニメのX要素
		eAnimTarget_JntTra_Y,				// 座標変換算アニメ変曲点群の指定階層アニメのY要素
		eAnimTarget_JntTra_Z,				// 座標変換算アニメ変曲点群の指定階層アニメのZ要素
		eAnimTarget_JntRot_X,				// 座標回転算アニメ変曲点群の指定階層アニメのX要素
		eAnimTarget_JntRot_Y,				// 座標回転算アニメ変曲点群の指定階層アニメのY要素
		eAnimTarget_JntRot_Z,				// 座標回転算アニメ変曲点群の指定階層アニメのZ要素
		eAnimTarget_JntScl_X,				// 座標縮尺算アニメ変曲点群の指定階層アニメのX要素
		eAnimTarget_JntScl_Y,				// 座標縮尺算アニメ変曲点群の指定階層アニメのY要素
		eAnimTarget_JntScl_Z,				// 座標縮尺算アニメ変曲点群の指定階層アニメのZ要素

		/// <summary>
		/// MatColor_R is 23. Only coverage, translation and offset UV get per-component members, so
		/// TexTranslationUV_U is 29.
		/// </summary>
		eAnimTarget_MatColor_R,				// ベースカラー(ディフューズカラー)アニメ変曲点群のアニメ指定のR要素
		eAnimTarget_MatColor_G,				// ベースカラー(ディフューズカラー)アニメ変曲点群のアニメ指定のG要素
		eAnimTarget_MatColor_B,				// ベースカラー(ディフューズカラー)アニメ変曲点群のアニメ指定のB要素
		eAnimTarget_MatColor_A,				// ベースカラー(ディフューズカラー)アニメ変曲点群のアニメ指定のA要素
		eAnimTarget_TexCoverageUV_U,		// テクスチャUV増減値アニメ変曲点群のアニメ指定のU要素
		eAnimTarget_TexCoverageUV_V,		// テクスチャUV増減値アニメ変曲点群のアニメ指定のV要素
		eAnimTarget_TexTranslationUV_U,		// テクスチャUV位置アニメ変曲点群のアニメ指定のU要素
		eAnimTarget_TexTranslationUV_V,		// テクスチャUV位置アニメ変曲点群のアニメ指定のV要素
		eAnimTarget_TexOffsetUV_U,			// テクスチャUVオフセットアニメ変曲点群のアニメ指定のU要素
		eAnimTarget_TexOffsetUV_V,			// テクスチャUVオフセットアニメ変曲点群のアニメ指定のV要素

		eAnimTarget_MeshColor_R,	// int MeshカラーのアニメのR要素
		eAnimTarget_MeshColor_G,	// int MeshカラーのアニメのG要素
		eAnimTarget_MeshColor_B,	// int MeshカラーのアニメのB要素
		eAnimTarget_MeshColor_A,	// int MeshカラーのアニメのA要素

		/// <summary>
		/// Camera post-process targets begin here at 37 and run to CamOrthographicSize at 61.
		/// </summary>
		eAnimTarget_CamEnableCorrectToneMap,	// トーンマップ有効.
		eAnimTarget_CamExposureValue,

		eAnimTarget_CamToneMapWhitePointType,
		eAnimTarget_CamToneMapWhitePointRangeMin,	// カラーコレクションホワイトポイント範囲最小値.
		eAnimTarget_CamToneMapWhitePointRangeMax,	// カラーコレクションホワイトポイント範囲最大値.

		eAnimTarget_CamEnableBloom,
		eAnimTarget_CamBloomReferenceType,	// BLOOM基準値タイプ.
		eAnimTarget_CamBloomReferenceThresholdOffset,	// BLOOM基準値.
		eAnimTarget_CamBloomOffset,

		eAnimTarget_CamEnableCorrectContrast,	// コントラストコレクション有効.
		eAnimTarget_CamContrastLevel,			// コントラストコレクション値.

		eAnimTarget_CamEnableCorrectBrightness,	// 明るさコレクション有効.
		eAnimTarget_CamBrightnessLevel,			// 明るさコレクション値.

		eAnimTarget_CamEnableCorrectChroma,	// 色あいコレクション有効.
		eAnimTarget_CamChromaLevel,			// 色あいコレクション値.

		eAnimTarget_CamEnableCorrectColorBlend,	// カラーブレンドコレクション有効.
		eAnimTarget_CamColorBlendColor,			// カラーブレンドコレクションブレンドカラー値.
		eAnimTarget_CamColorBlendColor_R,		// カラーブレンドコレクションブレンドカラー値R.
		eAnimTarget_CamColorBlendColor_G,		// カラーブレンドコレクションブレンドカラー値G.
		eAnimTarget_CamColorBlendColor_B,		// カラーブレンドコレクションブレンドカラー値B.
		eAnimTarget_CamColorBlendLevel,			// カラーブレンドコレクションコレクション値.

		eAnimTarget_CamAdaptationRateSpeed,	// トーンマップアダプテーション時間.

		eAnimTarget_CamToneMapWhitePointScale,

		eAnimTarget_MeshHDRFactor,

		eAnimTarget_CamOrthographicSize,	// カメラの引き.
	}

	/// <summary>
	/// Max is 4, one past Permanent.
	/// </summary>
	public enum eFlagType
	{
		eFlagType_None,
		eFlagType_Area,
		eFlagType_Chapter,
		eFlagType_Permanent,
		eFlagType_Max,
	};

	/// <summary>
	/// Add is 0 through Max 4. Max here is an operation alongside Min, not a count.
	/// </summary>
	public enum eBlendOp
	{
		Add,
		Sub,
		RevSub,
		Min,
		Max,
	}

	public enum eCullMode
	{
		Off,
		Front,
		Back,
	}

	/// <summary>
	/// Invalid is -1, None 0, Custom 8, and Max 9 counts the valid modes.
	/// </summary>
	public enum eBlendMode
	{
		eBlendMode_Invalid = -1,
		eBlendMode_None = 0,
		eBlendMode_Std,
		eBlendMode_Add,
		eBlendMode_Sub,
		eBlendMode_Negative,
		eBlendMode_SrcOne,
		eBlendMode_DstOne,
		eBlendMode_Mul,
		eBlendMode_Custom,

		eBlendMode_Max
	};

	public enum eTexAlphaType
	{
		eTexAlpha_Invalid = -1,
		eTexAlpha_Opaque = 0,       //!< 不透過なタイプのテクスチャ参照
		eTexAlpha_PunchThrough,     //!< くり抜きなどの0,1のみのタイプのテクスチャ参照
		eTexAlpha_Alpha,            //!< Alphaブレンドのテクスチャ参照
	};

	/// <summary>
	/// Std takes 0 implicitly after Invalid -1, so Max is 2.
	/// </summary>
	public enum eOutlineType
	{
		eOutlineType_Invalid = -1,
		eOutlineType_Std,
		eOutlineType_MulBaseColor,

		eOutlineType_Max
	};

	public enum eMeshBillBoardType
	{
		eMeshBillBoardType_None = 0,                //!< ビルボードなし
		eMeshBillBoardType_XYZ,                     //!< 各軸ビルボード
		eMeshBillBoardType_X,                       //!< Ｘ軸のビルボード
		eMeshBillBoardType_Y,                       //!< Ｙ軸のビルボード
		eMeshBillBoardType_Z,                       //!< Ｚ軸のビルボード
	};

	/// <summary>
	/// Formats run from R8G8B8A8 0 to R16G16 20, and ePixelForma_Cnt is 21, the number of valid
	/// formats.
	/// </summary>
	public enum ePixelFormat
	{
		ePixelFormat_Invalid = -1,
		ePixelFormat_R8G8B8A8 = 0,
		ePixelFormat_R10G10B10A2,
		ePixelFormat_R4G4B4A4,
		ePixelFormat_R5G5B5A1,
		ePixelFormat_L8,                 //!< 輝度情報のみ
		ePixelFormat_A8,                 //!< アルファ情報のみ
		ePixelFormat_P4,                 //!< CLUT 16色のパレット
		ePixelFormat_P8,                 //!< CLUT 256色のパレット
		ePixelFormat_DXT1,               //!< RGB配色の圧縮形式
		ePixelFormat_DXT3,               //!< 明示アルファ付の圧縮形式
		ePixelFormat_DXT5,               //!< 補間アルファ付の圧縮形式
		ePixelFormat_F32,                //!< 単精度浮動小数点
		ePixelFormat_S8D24,              //!< ステンシル 8bit + デプス 24bit
		ePixelFormat_D32,                //!< デプス 32bit
		ePixelFormat_YUV,
		ePixelFormat_R16G16B16A16,       //!< 64bit 16bit 符号なし整数を R16 G16 B16 A16 の順に格納
		ePixelFormat_R8G8B8,             //!< RGBのみ 24bpp
		ePixelFormat_D16,                //!< デプス 16bit
		ePixelFormat_R5G6B5,             // 565フォーマット.
		ePixelFormat_R32G32,             //!< 64bit 単精度浮動小数点数 デプスを32bit 精度で格納
		ePixelFormat_R16G16,             //!< 32bit 符号なし整数を R16 G16 の順に格納

		ePixelForma_Cnt,
	}

	public enum eUsingTexture
	{
		None,
		Single,
		Layer,
	}

	public enum eTextureMapType
	{
		eTextureMapType_Std = 0,
		eTextureMapType_SSDistorsion = 1,

		eTextureMapType_Max,
	}

	/// <summary>
	/// Additional_Start and Additional0 share the value 3, and Max is 4, so exactly one additional
	/// slot exists. Enum.ToString on 3 may give either name.
	/// </summary>
	public enum eTextureType
	{
		eTextureType_Invalid = -1,
		eTextureType_Albedo = 0,
		eTextureType_Normal = 1,
		eTextureType_Specular = 2,
		eTextureType_Additional_Start = 3,
		eTextureType_Additional0 = 3,

		eTextureType_Max = 4
	}

	/// <summary>
	/// Built-in shaders are 0 to 4 with Regular_Max 5. Each Before member is Start minus 1, so an
	/// implicit member declared right after it lands exactly on Start.
	/// </summary>
	public enum eShadingType
	{
		eShadingType_Invalid = -1,
		eShadingType_Unlight		= 0,
		eShadingType_BlinnPhong		= 1,
		eShadingType_Toon			= 2,
		eShadingType_BlinnToon		= 3,
		eShadingType_Outline		= 4,

		eShadingType_Regular_Max	= 5,

		eShadingType_User_Start		= 256,
		/// <summary>
		/// Nothing is declared after User_Before, so no member takes 256 to 1023.
		/// </summary>
		eShadingType_User_Before	= 256 - 1,

		eShadingType_PostProcess_Start	= 1024,
		eShadingType_PostProcess_Before	= 1024 - 1,

		/// <summary>
		/// ColorCorrection follows PostProcess_Before 1023 and so is 1024; BrightPassFilter is
		/// 1025, Gauss 1026 and Particle 1027.
		/// </summary>
		eShadingType_ColorCorrection,

		eShadingType_BrightPassFilter,

		eShadingType_Gauss,
		eShadingType_Particle,

		/// <summary>
		/// 1024 plus 256 gives 1280, and Before is 1279.
		/// </summary>
		eShadingType_PostProcessUser_Start	= eShadingType_PostProcess_Start + 256,
		eShadingType_PostProcessUser_Before	= eShadingType_PostProcess_Start + 256 - 1,
	};

	/// <summary>
	/// Key frame with a time and a float array of component values; the type does not fix the
	/// array's length.
	/// </summary>
	[System.Serializable]
		public struct EffectTimeLineKeyFrame
	{
		public float m_Time;
		public float[] m_ComponentValue;
	}

	public enum eColorCorrectCombineID
	{
		eColorCorrectCombineID_ToneMap = 0,
		eColorCorrectCombineID_Contrast,
		eColorCorrectCombineID_Brightness,
		eColorCorrectCombineID_Chroma,
		eColorCorrectCombineID_ColorBlend,
	};

	/// <summary>
	/// Invalid is 0 rather than -1 here, so a default value of this enum is Invalid.
	/// </summary>
	public enum eColorCorrectShaderType
	{
		eColorCorrectShaderType_Invalid = 0,
		eColorCorrectShaderType_ToneMapParam = 1,
		eColorCorrectShaderType_Reduction,
		eColorCorrectShaderType_Combiner,
	}

	public enum eToneMapProc
	{
		eToneMapProc_Comp = 0,
		eToneMapProc_Step,
		eToneMapProc_Fix,
	};


	public enum eToneMapType
	{
		eToneMapType_Normal = 0,
	};


	public enum eToneMapWhitePoint
	{
		eToneMapWhitePoint_ToneLuminanceValue = 0,
		eToneMapWhitePoint_ToneLuminanceValueMax,
		eToneMapWhitePoint_Fix
	};

	/// <summary>
	/// Numbers differ from eBlendMode for the same names; for example, Mul is 4 here and 7 there,
	/// so casting between the two enums changes the mode.
	/// </summary>
	public enum eLayerBlendMode
	{
		eLayerBlendMode_Invalid = -1,
		eLayerBlendMode_Default = 0,
		eLayerBlendMode_Std,
		eLayerBlendMode_Add,
		eLayerBlendMode_Sub,
		eLayerBlendMode_Mul,
		eLayerBlendMode_SrcOne,
		eLayerBlendMode_DstOne,

		eLayerBlendMode_Max
	};

	public enum eGaussFilterType
	{
		eGaussFilterType_None = 0,
		eGaussFilterType_x5,
		eGaussFilterType_x7,
	};

	public enum eBloomReferenceType
	{
		eBloomReferenceType_ToneLuminanceValue = 0,
		eBloomReferenceType_Fix,
	}

	/// <summary>
	/// Cnt is 3, the number of platforms from WIN 0.
	/// </summary>
	public enum ePlatform
	{
		ePlatform_Invalid = -1,
		ePlatform_WIN = 0,
		ePlatform_VITA,
		ePlatform_PSP,
		ePlatform_Cnt,
	}

	public enum eFieldSpaceType
	{
		eFieldSpaceType_3D		= 0,	// 3D空間⇔3D空間
		eFieldSpaceType_2D,				// 3D空間⇔2D空間
	}

	public enum eParticleType
	{
		eParticleType_Invalid = -1,
		eParticleType_Billboard = 0,	// テクスチャ付き板ポリ.
		eParticleType_Point,			// 3Dレベルでの点.
		eParticleType_Line,				// 3Dレベルで線.
		eParticleType_PolyLine,			// パーティクルごと(線生成の起点間)接続したポリゴンライン.
		eParticleType_Confetti,			// テクスチャ付き板ポリの大きさ縮小(紙吹雪用アルゴリズム).
		eParticleType_Ribbon,			// 軌跡(リボン状に発生ポイントを結ぶメッシュ).
	}

	/// <summary>
	/// The particle enums from here on are byte-backed, so they hold 0 to 255 and none declares a
	/// negative Invalid value.
	/// </summary>
	public enum eParticleEmitionType : byte
	{
		eParticleEmitionType_Point	= 0,	// 点の3次元配置.
		eParticleEmitionType_Box,			// 3次元的なBOXと見立てたランダム配置.
		eParticleEmitionType_PlaneQuad,		// 平面上の格子点配置.
		eParticleEmitionType_PlaneCircle,	// 平面上の円中配置.
		eParticleEmitionType_Sphere,		// 球体表面的なランダム配置.
		eParticleEmitionType_Torus,			// トーラス体表面的なランダム配置.
		eParticleEmitionType_MeshVertex,	// メッシュモデルの頂点をパーティクル発生点とする.
		eParticleEmitionType_Cylinder,		// 長さ的多点間配置を含めた円中配置.
	}

	public enum eParticleEmitDirection : byte
	{
		eParticleEmitDirection_ShapeAlong = 0,	// 発生単位形状方向.
		eParticleEmitDirection_Random,			// ランダム方向.
	}

	public enum eParticleLifeSpanType : byte
	{
		eParticleLifeSpanType_Time = 0,			// 時間軸制御で寿命終了.
		eParticleLifeSpanType_Distance,			// 移動距離制御で寿命終了.
		eParticleLifeSpanType_HeightRange,		// 他のエンティティとの高さ制御で寿命終了.
		eParticleLifeSpanType_AnimFrame,		// テクスチャアニメの終了が到達したらスポーンを終わらせる高揚
	}

	public enum eParticleLifeScaleType	: byte
	{
		eParticleLifeScaleType_Linear = 0,			// 直線的に縮小.
		eParticleLifeScaleType_CurveAcceleration,	// 0→↑加速度↑→1.0の方向性を持つScaleカーブ.
		eParticleLifeScaleType_CurveSlowdonw,		// 0→↓減速度↓→1.0の方向性を持つScaleカーブ.
	}

	public enum eParticleLifeSpanAlpha	: byte
	{
		eParticleLifeSpanAlpha_None = 0,			// 考慮なし.
		eParticleLifeSpanAlpha_FadeInOut,			// 前後1/3区間は線形りにフェード.
		eParticleLifeSpanAlpha_FadeIn,				// 中からフェードイン.
		eParticleLifeSpanAlpha_FadeOut,				// 終わりまでにフェードアウト.
	}

	public enum eParticleTextureAnim : byte
	{
		eParticleTextureAnim_None = 0,
		eParticleTextureAnim_Step,
	}

	public enum eParticleCollisionType : byte
	{
		eParticleCollisionType_None = 0,
		eParticleCollisionType_Height,
		eParticleCollisionType_Collision,
	}

	/// <summary>
	/// Start, Pass_Start and BG_Higher are all 0. Stages come in groups of five from Higher to
	/// Lower: BG 0 to 4, Opaque 5 to 9, and so on up to UI 30 to 34.
	/// </summary>
	public enum eRenderStage
	{
		eRenderStage_Start				= 0,

		eRenderStage_Pass_Start			= 0,

		eRenderStage_BG_Higher			= 0,
		eRenderStage_BG_High,
		eRenderStage_BG,
		eRenderStage_BG_Low,
		eRenderStage_BG_Lower,

		eRenderStage_Opaque_Higher,
		eRenderStage_Opaque_High,
		eRenderStage_Opaque,
		eRenderStage_Opaque_Low,
		eRenderStage_Opaque_Lower,

		eRenderStage_PunchThrough_Higher,
		eRenderStage_PunchThrough_High,
		eRenderStage_PunchThrough,
		eRenderStage_PunchThrough_Low,
		eRenderStage_PunchThrough_Lower,

		eRenderStage_AfterPunchThrough_Higher,
		eRenderStage_AfterPunchThrough_High,
		eRenderStage_AfterPunchThrough,
		eRenderStage_AfterPunchThrough_Low,
		eRenderStage_AfterPunchThrough_Lower,

		eRenderStage_Alpha_Higher,
		eRenderStage_Alpha_High,
		eRenderStage_Alpha,
		eRenderStage_Alpha_Low,
		eRenderStage_Alpha_Lower,

		eRenderStage_AfterAlpha_Higher,
		eRenderStage_AfterAlpha_High,
		eRenderStage_AfterAlpha,
		eRenderStage_AfterAlpha_Low,
		eRenderStage_AfterAlpha_Lower,

		eRenderStage_UI_Higher,
		eRenderStage_UI_High,
		eRenderStage_UI,
		eRenderStage_UI_Low,
		eRenderStage_UI_Lower,

		/// <summary>
		/// This is an inclusive end marker equal to UI_Lower, 34.
		/// </summary>
		eRenderStage_Path_End			= eRenderStage_UI_Lower,		// パス終了の番兵.

		/// <summary>
		/// Final pass stages are 35 (Higher) to 39 (Lower).
		/// </summary>
		eRenderStage_FinalPass_Start	= eRenderStage_Path_End + 1,
		eRenderStage_FinalPass_Higher	= eRenderStage_FinalPass_Start,
		eRenderStage_FinalPass_High,
		eRenderStage_FinalPass,
		eRenderStage_FinalPass_Low,
		eRenderStage_FinalPass_Lower,

		eRenderStage_FinalPath_End		= eRenderStage_FinalPass_Lower,		// パス終了の番兵.

		/// <summary>
		/// SystemFont follows FinalPath_End 39 and so is 40; Cnt is 41.
		/// </summary>
		eRenderStage_SystemFont			,
		eRenderStage_Cnt,

	}
}
