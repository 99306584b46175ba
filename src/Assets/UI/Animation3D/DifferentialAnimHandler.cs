/*
 * Drives a legacy Animation clip by hand and reports how far the object's local position and Euler
 * angles moved between two samples. The Animation component stays disabled except during each
 * Sample call, so the clip never advances on its own. UpdateAnim selects a clip and resets the
 * baseline (Awake does so for the default clip with Loop). Sample moves the previous reading into
 * the old fields and takes a new one. Calculate returns the stored difference, with the position
 * rotated into a given transform's frame.
 */
using UnityEngine;

/// <summary>
/// 使い方
/// １．このｺﾝﾎﾟｰﾈﾝﾄを装着したModelに、“差分動作するAnimation”を複数装着しておく
/// ２．Sample( normalizedTime )で、その時点での値を取立てる。  
/// ３．Calculate( out diffPos, out diffEuler ) で、差分を計算する
/// </summary>
public class DifferentialAnimHandler : MonoBehaviour
{
    // 妙な挙動を考慮し、初期値でスネークさせておく。
    private static Vector3 INITIAL_POS = Vector3.zero;
    /// <summary>
    /// Baseline that the first sample of each pass is measured against; UpdateAnim, ResetFrame and
    /// a loop or rewind detected in Sample all restore it.
    /// </summary>
    private static Vector3 INITIAL_EULER = new Vector3( 270, 0, 0 );

    Transform m_ThisTransform = null;
    Animation m_ThisAnimation = null;
    AnimationState m_AnimStat = null;

    Vector3 m_OldPosition   = Vector3.zero;
    Vector3 m_NewPosition   = Vector3.zero;
    Vector3 m_DiffPosition  = Vector3.zero;

    Vector3 m_OldEulerAngle = Vector3.zero;
    Vector3 m_NewEulerAngle = Vector3.zero;
    Vector3 m_DiffEulerAngle = Vector3.zero;

	void Awake()
	{
        m_ThisTransform = transform;

        m_ThisAnimation = GetComponent<Animation>();
        // The object must carry an Animation component; disabling it stops automatic playback so
        // only Sample moves the transform.
        m_ThisAnimation.enabled = false;


        // とりあえず、リセット
        m_AnimStat      = null;


		// ここでのReset()とStart()でのsample()  で、Unity側のcollapse()のための対策。2013/07/08-[REQ000046]
        if( m_ThisAnimation.clip != null ){
            // [REQ000097]から下記の仕様。2013/10/08-
            UpdateAnim( m_ThisAnimation.clip.name, WrapMode.Loop );
        }
	}

    /// <summary>
    /// 毎フレーム呼んでいいよ
    /// 立ち絵のanimをサンプルする環境を作った後、サンプリングする
    /// 注意してほしいのは、UnityのAnimationが持つ時間だということ。
    /// また、差分計算を行うので、動作に対して２回のサンプリング動作が加わる。
    /// </summary>
	public void Sample( float normalizedTime )
    {
        if( m_AnimStat == null ){
            return;
        }

        // A new pass starts when a Loop clip crosses a whole-number boundary or a Once clip is
        // moved backwards, and the baseline is reset so the difference is taken from the initial
        // values. E.g. Loop at 0.9 then 1.1: (int)1.1 = 1 > 0, so the old values become
        // INITIAL_POS and INITIAL_EULER.
        if(
            ( m_AnimStat.wrapMode == WrapMode.Loop && (int)normalizedTime > (int)m_AnimStat.normalizedTime ) ||
            ( m_AnimStat.wrapMode == WrapMode.Once && normalizedTime < m_AnimStat.normalizedTime )
        )
        {
            m_NewPosition               = INITIAL_POS;
            m_NewEulerAngle             = INITIAL_EULER;
        }

        m_OldEulerAngle             = m_NewEulerAngle;
        m_OldPosition               = m_NewPosition;

        m_AnimStat.normalizedTime = normalizedTime;

        m_ThisAnimation.enabled = true;
        // Sample applies the pose at the state's current time to the transform immediately, so the
        // reads below see the pose at normalizedTime.
        m_ThisAnimation.Sample();
        m_ThisAnimation.enabled = false;

        m_NewEulerAngle         = m_ThisTransform.localEulerAngles;
        m_NewPosition           = m_ThisTransform.localPosition;

        m_DiffEulerAngle        = m_NewEulerAngle - m_OldEulerAngle;
        m_DiffPosition          = m_NewPosition - m_OldPosition;

    }


    public Animation GetAnimation()
    {
        return m_ThisAnimation;
    }

    public bool IsAvailable()
    {
        return m_AnimStat != null;
    }

    public Vector3 GetNewPosition()
    {
        return m_NewPosition;
    }

    public Vector3 GetNewEulerAngle()
    {
        return m_NewEulerAngle;
    }

    /// <summary>
    /// 値を返すには、呼ばれた側でInstantiateして管理しておきましょうよ、と変更しました。
    /// </summary>
    /// <param name="diffPos">計算後のｱﾆﾒｰｼｮﾝでの差分ﾎﾟｼﾞｼｮﾝ</param>
    /// <param name="diffEuler">計算後のｱﾆﾒｰｼｮﾝでの差分ｵｲﾗｰ</param>
    /// <param name="tr">rotationの基準（コレがないと、上手くマトリクス計算できません）</param>
    public void Calculate( out Vector3 diffPos, out Vector3 diffEuler, Transform tr )
    {
        if( m_AnimStat == null ){
            diffPos = Vector3.zero;
            diffEuler = Vector3.zero;
            return;
        }

        diffEuler   = m_DiffEulerAngle;

        // A TRS with zero translation and unit scale only rotates, so the position difference is
        // turned by tr.rotation; the Euler difference is returned as sampled.
        Matrix4x4 mat   = Matrix4x4.TRS( Vector3.zero, tr.rotation, Vector3.one );
        diffPos         = mat.MultiplyPoint( m_DiffPosition );
    }

    /// <summary>
    /// 現在参照しているAnimationの再生時間を返します。
    /// もし、アニメ－ション情報がない場合は 0(float) を返します。
    /// </summary>
    public float GetAnimLength()
    {
        if( m_AnimStat == null ){
            return 0.0f;
        }

        // AnimationState.length is in seconds.
        return m_AnimStat.length;
    }

    public void UpdateAnim( string postureAnimName, WrapMode wrapMode )
    {
        // The indexer gives null for an unknown name, which leaves the handler unavailable until a
        // valid name is passed; Sample then does nothing and Calculate yields zeros.
        m_AnimStat      = m_ThisAnimation[ postureAnimName ];
		if( m_AnimStat == null ){
			return;
		}

        m_ThisAnimation.Play( postureAnimName );

        m_AnimStat.wrapMode      = wrapMode;

		m_NewPosition			= INITIAL_POS;
		m_OldPosition			= INITIAL_POS;
		m_DiffPosition			= Vector3.zero;

		m_NewEulerAngle			= INITIAL_EULER;
		m_OldEulerAngle			= INITIAL_EULER;
		m_DiffEulerAngle		= Vector3.zero;
    }

	// [REQ000046]からの仕様。2013/07/08-
	public void ResetFrame()
	{
        if( m_AnimStat == null ){
            return;
        }

		// Rewinds to the clip start; with the baseline reset below, the next Sample is measured
		// from the initial values.
		m_AnimStat.time     = 0;

		// 何で初期化してるんだろう・・・
		m_NewPosition			= INITIAL_POS;
		m_OldPosition			= INITIAL_POS;
		m_DiffPosition			= Vector3.zero;

		m_NewEulerAngle			= INITIAL_EULER;
		m_OldEulerAngle			= INITIAL_EULER;
		m_DiffEulerAngle		= Vector3.zero;
	}
}
