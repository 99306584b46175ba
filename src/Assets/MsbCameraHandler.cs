/*
 * Moves an attached Camera to the owner MsbHandler's position and rotation on each UpdateParam;
 * until Init and SetCamera have both given non-null values, it does nothing.
 */
using UnityEngine;

/// <summary>
/// MSBのカメラの情報を管理するハンドラ
/// アタッチされたカメラをMsbHandlerの位置・向きに合わせる
/// </summary>
[System.Serializable]
public class MsbCameraHandler
{
	private MsbHandler	m_Owner;
	private Camera		m_Camera;

	public void	Init( MsbHandler owner )
	{
		m_Owner = owner;
	}

	public void	SetCamera( Camera cam )
	{
		m_Camera = cam;
	}

	public void	UpdateParam()
	{
		if( m_Camera != null && m_Owner != null ){
			m_Camera.transform.position = m_Owner.GetTransform().position;
			m_Camera.transform.rotation = m_Owner.GetTransform().rotation;
		}
	}

	//ポストプロセスは描画側の処理のため、ここでは持たない
	public void	UpdatePostProcessParameter( bool enable )
	{
	}
}
