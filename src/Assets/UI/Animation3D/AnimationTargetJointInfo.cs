/*
 * Records the GameObject names of a SkinnedMeshRenderer's bones in bone order, then rebinds that
 * renderer's bones to same-named transforms from another hierarchy. Make fills the names and Start
 * finds the renderer; Attach needs both first. After Start or an Attach, bounds update off screen
 * for a few frames.
 */
using UnityEngine;

/// <summary>
/// アニメーション中は常に全jointが表示されている必要があるので、
/// それを回避するためのクラス
/// 任意のタイミングで、jointをattachし直す。
/// </summary>
public class AnimationTargetJointInfo : MonoBehaviour
{
    /// <summary>
    /// SkinnedMeshRenderer#bones と 配列の要素の対応がとれていること
    /// </summary>
    public string[]	m_NameArray;

    /// <summary>
    /// Found in Start among this object and its children; Attach returns early while it is still
    /// null, so Attach only works after Start has run.
    /// </summary>
    SkinnedMeshRenderer	m_SMR = null;

    int					m_BBTimer = 0;

    /// <summary>
    /// 配列を生成する。
    /// 配列の要素は、smr.bones の配置に一致する
    /// </summary>
    /// <param name="smr"></param>
    public void Make( SkinnedMeshRenderer smr )
    {
        m_NameArray	= new string[ smr.bones.Length ];

        int n = 0;

        foreach( var bone in smr.bones ){

            m_NameArray[n] = bone.gameObject.name;

            n ++;
        }
    }

    public void Attach( GameObject treeGO )
    {
        // Without arguments GetComponentsInChildren includes treeGO itself but skips inactive
        // objects, so bones under inactive children are not found.
        Transform[] boneArray = treeGO.GetComponentsInChildren<Transform>();
        Attach( boneArray );
    }

    public void Attach( Transform[] allBones )
    {
        // 準備
        if( m_NameArray == null || m_SMR == null ){
            return;
        }

        if( m_NameArray.Length <= 0 ){
            return;
        }

        Transform[]		boneArray = new Transform[ m_NameArray.Length ];

        // For each name the first transform in allBones with that GameObject name wins, so
        // duplicate names resolve to the earliest entry; an unmatched name leaves null in its
        // slot.
        for( int i = 0; i < m_NameArray.Length; i ++ )
        {
            boneArray[i] = null;

            for( int j = 0;  j < allBones.Length ; j++ ){

                if( allBones[j].gameObject.name == m_NameArray[i] ){

                    boneArray[i] = allBones[j];

                    break;
                }
            }

            Helper.Break( boneArray[i] != null, "Error : This bone isn't existed bones" );
        }

        m_SMR.bones = boneArray;
        m_SMR.updateWhenOffscreen = true;
        // Update clears updateWhenOffscreen when this reaches zero, so bounds are recomputed for
        // five frames after rebinding.
        m_BBTimer = 5;

    }




	// Use this for initialization
	void Start()
    {
        m_SMR = GetComponentInChildren<SkinnedMeshRenderer>();

        m_BBTimer = 5;
    }

	// Update is called once per frame
	void Update()
    {
        if( m_BBTimer <= 0 ){
            return;
        }

        if( --m_BBTimer <= 0 && m_SMR != null ){
            m_SMR.updateWhenOffscreen = false;
        }

	}
}
