/*
 * Plays clips registered by name by keeping only a playback clock. Clips are added between Open
 * and Close; Play finds one by name and restarts the clock, then Update advances it each frame by
 * Time.deltaTime unless paused, and UpdateAnimation turns the seconds into m_NormalizedPlayTime.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// MsbHandlerに登録したアニメーションクリップをキー(クリップ名)で再生する
/// カーブは持たないので、再生状態(正規化時間)のみを進める
/// </summary>
public class GalvitiaAnimCtrl : MonoBehaviour
{
	public class ReferenceAnimHandler
	{
		public MsbHandler				m_MsbHndl;
		public GalvitiaAnimClipHolder	m_ClipHolder;
		/// <summary>
		/// Copied from the holder when the clip is added, so later edits to the holder do not
		/// change it.
		/// </summary>
		public float					m_AnimationTime;	//クリップの長さ(秒)
	}

	public float	m_NormalizedPlayTime;	//再生中クリップの正規化時間

	private List<ReferenceAnimHandler>	m_RefAnimList = new List<ReferenceAnimHandler>();
	private bool						m_IsOpen;
	private ReferenceAnimHandler		m_PlayAnim;
	private WrapMode					m_WrapMode;
	private bool						m_IsPause = true;
	private float						m_PlayTimeSec;

	/// <summary>
	/// 登録したクリップを全て破棄する
	/// </summary>
	public void Init()
	{
		m_RefAnimList.Clear();
		m_PlayAnim = null;
		m_NormalizedPlayTime = 0f;
		m_IsPause = true;
	}

	public void Open()
	{
		m_IsOpen = true;
	}

	public void AddClip( MsbHandler msbHndl, GalvitiaAnimClipHolder clipHolder )
	{
		// Helper.Break logs an error and pauses the editor when Open has not run, but the clip is
		// still added.
		Helper.Break( m_IsOpen, "AddClip() is called without Open()." );
		if( clipHolder == null ){
			return;
		}
		ReferenceAnimHandler anim = new ReferenceAnimHandler();
		anim.m_MsbHndl = msbHndl;
		anim.m_ClipHolder = clipHolder;
		anim.m_AnimationTime = clipHolder.m_AnimationTime;
		m_RefAnimList.Add( anim );
	}

	public void Close()
	{
		m_IsOpen = false;
	}

	public ReferenceAnimHandler GetReferenceAnimHandler( string key )
	{
		// With duplicate clip names the first one added wins; null when no name matches, and Play
		// then does nothing.
		return m_RefAnimList.Find( a => a.m_ClipHolder.m_ClipName == key );
	}

	/// <summary>
	/// キーのクリップを先頭から再生する
	/// </summary>
	public void Play( string key, float blendSec, WrapMode wrapMode )
	{
		ReferenceAnimHandler anim = GetReferenceAnimHandler( key );
		if( anim == null ){
			return;
		}
		m_PlayAnim = anim;
		m_WrapMode = wrapMode;
		m_NormalizedPlayTime = 0f;
		m_PlayTimeSec = 0f;
		m_IsPause = false;
		UpdateAnimation( 0f );
	}

	public void Pause()
	{
		m_IsPause = true;
	}

	/// <summary>
	/// 再生時間をsec秒進める
	/// </summary>
	public void UpdateAnimation( float sec )
	{
		if( m_PlayAnim == null ){
			return;
		}
		if( m_PlayAnim.m_AnimationTime <= 0f ){
			m_NormalizedPlayTime = 1f;
			return;
		}
		m_PlayTimeSec += sec;
		// Example: length 2 s, clock 1.5 s, step 1.0 s gives 2.5 s; Loop wraps to 0.5 s (0.25),
		// any other mode holds 2 s (1.0).
		if( m_PlayTimeSec >= m_PlayAnim.m_AnimationTime ){
			m_PlayTimeSec = ( m_WrapMode == WrapMode.Loop ) ? m_PlayTimeSec % m_PlayAnim.m_AnimationTime : m_PlayAnim.m_AnimationTime;
		}
		m_NormalizedPlayTime = m_PlayTimeSec / m_PlayAnim.m_AnimationTime;
	}

	void Update()
	{
		if( !m_IsPause ){
			UpdateAnimation( Time.deltaTime );
		}
	}
}
