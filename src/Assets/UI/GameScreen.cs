/*
 * Holds one shared description of how device pixels map to a fixed-size UI coordinate space.
 * Create builds the single instance if needed and recomputes it on every call from the current
 * screen size and orientation and from the UI size and adjust mode in ProjDepend. Instance pauses
 * the editor when Create has not run and then returns null. InitScreen builds a ScreenSpace (pixel
 * size and the fitted rectangle) and a UISpace (UI size and pixel-per-UI ratios) that refer to
 * each other, and the conversion methods read only these two objects.
 */
using UnityEngine;

public class GameScreen
{
	public enum ASPECT_ADJUST_TYPE
	{
		STRETCH			=	0,
		CINEMA_SCOPE	=	1,
		/// <summary>
		/// DEFAULT shares the value of CINEMA_SCOPE, so switches treat it as that case.
		/// </summary>
		DEFAULT			=	CINEMA_SCOPE,
	}

	public class ScreenSpace
	{
		protected Vector2					m_size;
		protected float						m_aspect;
		protected Vector2					m_fixedAspectPos;
		protected Vector2					m_fixedAspectSize;
		protected GameScreen.UISpace		m_uiSpace;
		
		public ScreenSpace( Vector2 size, Vector3 fixedAspectPos, Vector3 fixedAspectSize )
		{
			//size : Orientaion 補正後のWidth,HIight
			//fixed : オリジナルデバイスサイズにおけるFixedアスペクトのスペース。
			//aspect : Width/Hight
			
			m_size 				= size;
			m_aspect			= size.x/size.y;
			m_fixedAspectPos	= fixedAspectPos;
			m_fixedAspectSize	= fixedAspectSize;
		}

		public Vector2 size
		{
			get
			{
				return m_size;
			}
		}

		public float aspect
		{
			get
			{
				return m_aspect;
			}
		}

		public Vector2 fixedAspectPos
		{
			get
			{
				return m_fixedAspectPos;
			}
		}

		public Vector2 fixedAspectSize
		{
			get
			{
				return m_fixedAspectSize;
			}
		}

		public UISpace uiSpace
		{
			set
			{
				m_uiSpace = value;
			}
		}
	}

	public class UISpace
	{
		protected Vector2					m_size;
		protected float						m_aspect;
		protected Vector2					m_ScreenPerUI;
		protected Vector2					m_fixedAspectPerUI;
		protected GameScreen.ScreenSpace	m_screenSpace;

		public UISpace( Vector2 size, Vector2 screenPerUI, Vector2 fixedAspectPerUI )
		{
			m_size				= size;
			m_aspect			= size.x/size.y;
			m_ScreenPerUI 		= screenPerUI;
			m_fixedAspectPerUI	= fixedAspectPerUI;
		}
		
		public Vector2 size
		{
			get
			{
				return m_size;
			}
		}
		
		public float aspect
		{
			get
			{
				return m_aspect;
			}
		}
		
		public Vector2 screenPerUI
		{
			get
			{
				return m_ScreenPerUI;
			}
		}

		public Vector2 fixedAspectPerUI
		{
			get
			{
				return m_fixedAspectPerUI;
			}
		}
		
		public ScreenSpace screenSpace
		{
			set
			{
				m_screenSpace = value;
			}
		}
	
	}

	private static GameScreen m_Instance = null;

	protected GameScreen.ScreenSpace	m_screenSpace;
	protected GameScreen.UISpace		m_uiSpace;
	protected GameScreen.ASPECT_ADJUST_TYPE	m_aspectAdjustType;
	
	private const float GUITEXT_SCALE_BASE 	= 320.00f;

	public GameScreen()
	{
	}

	public static void Create()
	{
		if( m_Instance == null )
		{
			m_Instance = new GameScreen();
		}
		
		m_Instance.Init();
		
	}

	public static GameScreen Instance
	{
		get
		{
			if( m_Instance == null )
			{
				Debug.Break();
			}
			
			return m_Instance;
		}
	}

	public GameScreen.ScreenSpace screenSpace
	{
		get
		{
			return m_screenSpace;
		}
	}
	
	public GameScreen.UISpace uiSpace
	{
		get
		{
			return m_uiSpace;
		}
	}
	
	public GameScreen.ASPECT_ADJUST_TYPE aspectAdjustType
	{
		get{ return m_aspectAdjustType; }
	}
	
	private void	InitScreen()
	{
		Vector2		wh = Vector2.zero;
		float		aspect;
		
		Vector2		deviceFixedAspectPos = Vector2.zero;
		Vector2		deviceFixedAspectSize = Vector2.zero;
		
		Vector2		fixedAspectPerUI = Vector2.zero;
		Vector2		screenPerUI = Vector2.zero;
		
		Vector2		uiSpaceSize = ProjDepend.uiSpaceSize;
		
		GameScreen.ASPECT_ADJUST_TYPE	type = ProjDepend.aspectAdjustType;
				
		// Only LandscapeLeft and Portrait swap the reported dimensions so the longer side follows
		// the orientation; other values, including LandscapeRight, use Screen.width and
		// Screen.height as they are.
		switch( Screen.orientation )
		{
		case ScreenOrientation.LandscapeLeft:
			
			if( Screen.width >= Screen.height )
			{
				wh.x = Screen.width;
				wh.y = Screen.height;
			}
			else
			{
				wh.x = Screen.height;
				wh.y = Screen.width;
			}
			break;
		case ScreenOrientation.Portrait:
			if( Screen.height >= Screen.width )
			{
				wh.x = Screen.width;
				wh.y = Screen.height;
			}
			else
			{
				wh.x = Screen.height;
				wh.y = Screen.width;
			}
			break;
		case ScreenOrientation.AutoRotation:
			wh.x = Screen.width;
			wh.y = Screen.height;
			break;
		default:
			wh.x = Screen.width;
			wh.y = Screen.height;
			break;
		}
		
		aspect = uiSpaceSize.x/uiSpaceSize.y;
		
		screenPerUI.x		= wh.x/uiSpaceSize.x;
		screenPerUI.y 		= wh.y/uiSpaceSize.y;
		
		float fixedAspectSize_Y = wh.y;
		float fixedAspectSize_X = wh.y*aspect;
		
		// Finds the largest rectangle with the UI aspect that fits the screen: full height unless
		// that is too wide, else full width. E.g. 1136x640 screen, 960x640 UI: aspect 1.5, width
		// 640*1.5 = 960 fits, so 960x640.
		if( wh.x < fixedAspectSize_X )
		{
			fixedAspectSize_X = wh.x;
			fixedAspectSize_Y = wh.x/aspect;
		}
		
		switch(type)
		{
		case GameScreen.ASPECT_ADJUST_TYPE.STRETCH:
			
			deviceFixedAspectSize.x = wh.x;
			deviceFixedAspectSize.y = wh.y;

			deviceFixedAspectPos.x	=0;
			deviceFixedAspectPos.y	=0;

			break;
			
		case GameScreen.ASPECT_ADJUST_TYPE.CINEMA_SCOPE:
			
			deviceFixedAspectSize.x = fixedAspectSize_X;
			deviceFixedAspectSize.y = fixedAspectSize_Y;
			
			// Centers the rectangle; in the example above the position is ((1136-960)/2, 0) = (88,
			// 0).
			deviceFixedAspectPos.x = (wh.x-fixedAspectSize_X)/2;
			deviceFixedAspectPos.y = (wh.y-fixedAspectSize_Y)/2;
			
			break;
		}
		fixedAspectPerUI.x		= deviceFixedAspectSize.x/uiSpaceSize.x;
		fixedAspectPerUI.y 		= deviceFixedAspectSize.y/uiSpaceSize.y;
		
		m_aspectAdjustType 		= type;
 		m_screenSpace 			= new ScreenSpace( wh, deviceFixedAspectPos, deviceFixedAspectSize );
		m_uiSpace 				= new UISpace( uiSpaceSize, screenPerUI, fixedAspectPerUI );
		
		m_screenSpace.uiSpace	=m_uiSpace;
		m_uiSpace.screenSpace	= m_screenSpace;
		
	}

	public void Init()
	{
		InitScreen();
	}

	public Vector2 ScreenToUI( Vector2 pos )
	 {
		// Normalises the pixel position within the fitted rectangle, then scales to UI size with Y
		// flipped. E.g. (88, 0) gives (0, 640); points outside the rectangle fall outside the UI
		// range.
		Vector2 screenPos = new Vector2(
			(pos.x - screenSpace.fixedAspectPos.x) / screenSpace.fixedAspectSize.x,
			(pos.y - screenSpace.fixedAspectPos.y) / screenSpace.fixedAspectSize.y
		);
		
		screenPos = new Vector2( uiSpace.size.x * screenPos.x, uiSpace.size.y * (1-screenPos.y) );
		
		return screenPos;
	 }
	
	public float GetGUITextX( int x )
	{
		return x/uiSpace.size.x;
	}

	public float GetGUITextY( int y )
	{
		// Flips Y into 0..1 with the UI top at 1: y = 0 gives 1, y = size.y gives 0.
		return ( uiSpace.size.y - y ) / uiSpace.size.y;
	}

	public Vector2 GetGUIText( int x, int y )
	{
		return new Vector2( GetGUITextX(x), GetGUITextY(y) );
	}
	
	public Vector3 GetGUITextScale()
	{
		// Both axes multiply by fixedAspectPerUI.y; with a 960x640 rectangle and a ratio of 1 this
		// gives (0.333, 0.5, 1).
		return new Vector3(
			GUITEXT_SCALE_BASE / screenSpace.fixedAspectSize.x * uiSpace.fixedAspectPerUI.y,
			GUITEXT_SCALE_BASE / screenSpace.fixedAspectSize.y * uiSpace.fixedAspectPerUI.y,
			1.0f
		);
	}
	
	public Vector2 CalcScreenPos(Vector2 xy)
	{
		// Scales by the full-screen ratio, not the fitted rectangle, and adds no offset: UI (480,
		// 320) in the 1136x640 example becomes (568, 320).
		return new Vector2( xy.x*uiSpace.screenPerUI.x, xy.y*uiSpace.screenPerUI.y );
				
	}
	
	public Vector2 CalcRenderSize(Vector2 wh)
	{
		return new Vector2( wh.x*uiSpace.screenPerUI.x, wh.y*uiSpace.screenPerUI.y );
	}

}
