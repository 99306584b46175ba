/*
 * Keeps editor-set visibility (m_Src) and a per-game copy (m_Work), and pushes m_Work's visibility
 * onto the Renderer's enabled flag.
 */
using UnityEngine;

/// <summary>
/// MSBのメッシュオブジェクトの情報を管理するハンドラ
/// ゲーム中の値(m_Work)をRendererへ反映する
/// </summary>
[System.Serializable]
public class MsbObjectHandler
{
	[System.Serializable]
	public class MsbObjectParam
	{
		public bool m_bVisibility = true;	//表示On/Off

		public MsbObjectParam() {}

		public MsbObjectParam( MsbObjectParam src )
		{
			m_bVisibility = src.m_bVisibility;
		}
	}

	public string	m_Name;		//MAYAノード名
	public Renderer	m_Renderer;	//対象のRenderer

	//Editorで編集できる値
	public MsbObjectParam	m_Src;

	//ゲーム中に使用する値
	private MsbObjectParam	m_Work;

	public void	Init( MsbHandler owner )
	{
		// The copy keeps changes made through GetWork away from m_Src; m_Src must not be null, and
		// UpdateParam needs this to have run.
		m_Work = new MsbObjectParam( m_Src );
	}

	public void	Destroy()
	{
		m_Work = null;
		m_Renderer = null;
	}

	public void	UpdateParam()
	{
		if( m_Renderer != null ){
			m_Renderer.enabled = m_Work.m_bVisibility;
		}
	}

	public MsbObjectParam	GetWork()
	{
		return m_Work;
	}

	public Renderer	GetRenderer()
	{
		return m_Renderer;
	}
}
