/*
 * Holds one material's editable source parameters and the working copy used during play. Init
 * deep-copies the source into the working data. UpdateParam, called every LateUpdate by
 * MsbHandler, rebuilds each texture's UV matrix from its coverage, rotation, offset and
 * translation. Callers read the working copy through GetWork.
 */
using UnityEngine;

[System.Serializable]
public class MsbMaterialHandler
{
	[System.Serializable]
	public class MsbTextureParam
	{
		public string	m_Name;
		public Galvitia.eTextureType	m_eType;
		public int		m_Layer;					//Layer
		public Vector2	m_CoverageUV;				//カバレッジUV
		public Vector2	m_TranslationUV;			//移動オフセットUV
		public Vector2	m_OffsetUV;					//回転オフセットUV
		public float	m_RotateUV;					//回転UV
		public Galvitia.eLayerBlendMode	m_LayerBlendMode;			//LayerBlendMode(Shaderコード)
		public Galvitia.eLayerBlendMode	m_LayerBlendModeAlpha;		//LayerBlendModeAlpha()

		/// <summary>
		/// Zero until the first UpdateParam; copying a texture parameter does not carry it over.
		/// </summary>
		protected Matrix4x4		m_UVMat;

		public MsbTextureParam() {}

		/// <summary>
		/// コピーコンストラクタ
		/// </summary>
		/// <param name="src"></param>
		public MsbTextureParam( MsbTextureParam src )
		{
			this.m_eType			= src.m_eType;
			this.m_Layer			= src.m_Layer;
			this.m_CoverageUV		= src.m_CoverageUV;
			this.m_TranslationUV	= src.m_TranslationUV;
			this.m_OffsetUV			= src.m_OffsetUV;
			this.m_RotateUV			= src.m_RotateUV;
			this.m_LayerBlendMode	= src.m_LayerBlendMode;
			this.m_LayerBlendModeAlpha = src.m_LayerBlendModeAlpha;
			this.m_Name				= src.m_Name;
		}

		public void	UpdateParam()
		{
			//角度変換
			Quaternion r = Quaternion.Euler( new Vector3( 0, 0, m_RotateUV ) );

			Matrix4x4 rot = Matrix4x4.TRS( Vector3.zero, r, Vector3.one );

			// A coverage of 0.5 gives a scale of 2. A zero coverage component gives an infinite
			// scale.
			float xscale = 1.0f / m_CoverageUV.x;
			float yscale = 1.0f / m_CoverageUV.y;

			m_UVMat = Matrix4x4.identity;

			//カバレッジ
			m_UVMat *= Matrix4x4.Scale( new Vector3( xscale, yscale, 1.0f ) );

			//回転
			m_UVMat *= Matrix4x4.TRS( new Vector3(-0.5f*xscale, 0.5f*yscale, 0), Quaternion.identity, Vector3.one );
			m_UVMat *= rot;
			m_UVMat *= Matrix4x4.TRS( new Vector3( 0.5f*xscale, -0.5f*yscale, 0 ), Quaternion.identity, Vector3.one );


			//オフセットの回転値
			Vector3 offset = new Vector3( m_OffsetUV.x, m_OffsetUV.y );
			offset = rot.MultiplyPoint3x4( offset );
			//移動の符号を反転させて同じ回転値を適用する。
			Vector3 translation = new Vector3( -m_TranslationUV.x, -m_TranslationUV.y );
			// With zero rotation, a translation of (0.1,0) becomes a shift of (-0.1,0).
			translation = rot.MultiplyPoint3x4( translation );

			m_UVMat *= Matrix4x4.TRS( offset, Quaternion.identity, Vector3.one );
			m_UVMat *= Matrix4x4.TRS( translation, Quaternion.identity, Vector3.one );
		}
		public Matrix4x4		GetMatrix()
		{
			return m_UVMat;
		}

	}
	/// <summary>
	/// ゲーム中も変化するパラメータを格納する構造体
	/// </summary>
	[System.Serializable]
	public class MsbMaterialParam
	{
		public Color	m_Diffuse;
		public Galvitia.eBlendMode		m_BlendMode;	
		public MsbTextureParam[]		m_Texture;

		public Galvitia.eBlendMode	m_OutlineBlendMode;

		public float m_AlphaTestRefValue = 0.01f;	// アルファテストを通す際の基準値を調整するためのパラメータ

		public MsbMaterialParam() {}

		/// <summary>
		/// コピーコンストラクタ
		/// </summary>
		/// <param name="src"></param>
		public MsbMaterialParam( MsbMaterialParam src )
		{
			m_Diffuse	= src.m_Diffuse;
			m_BlendMode	= src.m_BlendMode;
			m_OutlineBlendMode	= src.m_OutlineBlendMode;
			m_AlphaTestRefValue	= src.m_AlphaTestRefValue;
			
			// The copy is deep, so changes to the working textures never reach m_Src. A null
			// source texture array throws here.
			m_Texture = new MsbTextureParam[ src.m_Texture.Length ];
			for ( int i = 0; i < src.m_Texture.Length; ++i ) {
				m_Texture[i] = new MsbTextureParam( src.m_Texture[i] );
			}
		}

		public int	SearchTexIndex( Galvitia.eTextureType texType, int layerID )
		{
			// Returns the first texture with the given type and layer, or -1 when none matches.
			int index = -1;
			for ( int i = 0; i < m_Texture.Length; i++ ) {
				if ( m_Texture[i].m_eType == texType && m_Texture[i].m_Layer == layerID ) {
					index = i;
					break;
				}
			}
			return index;
		}

		public void UpdateParam()
		{
			foreach( var i in m_Texture )
			{
				i.UpdateParam();
			}
		}
	}
	
	/// <summary>
	/// Used as the lookup key in MsbHandler and compared with renderer material names when linking
	/// particle emitters.
	/// </summary>
	public string	m_Name;		//MAYAノード名
	public int 		m_RefID;	//Mayaのラファレンス値と1:1対応

	//Editorで編集できる値
	public MsbMaterialParam	m_Src;

	//ゲーム中に使用する値
	private MsbMaterialParam	m_Work;

	public void	Init( MsbHandler	owner )
	{
		// Each call replaces any earlier working state with a fresh copy of the source.
		m_Work = new MsbMaterialParam( m_Src );
	}

	public void UpdateParam()
	{
		// Throws if Init has not yet created the working copy.
		m_Work.UpdateParam();
	}

	public MsbMaterialParam		GetWork()
	{
		return m_Work;
	}
}
