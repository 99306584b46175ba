/*
 * A component placed on each joint node. It stores the node's exported local offset, a reference
 * ID and attribute flags. MsbHandler.Init calls Init to cache the Transform, which Revert needs
 * for resetting the node's pose. The static helper composes a world matrix from a parent matrix
 * and a local transform whose position is stretched.
 */
using UnityEngine;

namespace Galvitia
{
/// <summary>
/// JointLocatorの情報を持つコンポーネント
/// </summary>
public class MsbHierarchyNode : MonoBehaviour
{
	[System.Serializable]
	public class MsbHierarchyNodeAttr
	{
	    public bool m_bSegmentScale;
		public bool m_bSkeleton;
		public bool m_bJustTransAffectedByParent;
	    public bool m_bLinkConstraint;
	    public MsbHierarchyNodeAttr(){m_bLinkConstraint = false;} // シリアライズで巨大円柱にならないよう初期化

		/// <summary>
		/// Copies all four flags.
		/// </summary>
		public MsbHierarchyNodeAttr( MsbHierarchyNodeAttr src )
		{
			m_bSegmentScale = src.m_bSegmentScale;
			m_bSkeleton = src.m_bSkeleton;
			m_bJustTransAffectedByParent = src.m_bJustTransAffectedByParent;
		    m_bLinkConstraint = src.m_bLinkConstraint;
		}
	}

	public UnityEngine.Vector3	m_Distance;	//ローカル座標
	public int	m_RefID;				//ObjectHandler参照ID
	public MsbHierarchyNodeAttr m_Src;					//MAYAのアトリビュート値

	/// <summary>
	/// Returns null until Init has run.
	/// </summary>
	public Transform GetTransform() { return m_Transform; }
	public void	SetScaleOfDistance( float scaleOfDist ){ m_ScaleOfDistance = scaleOfDist; }
	public float GetScaleOfDistance(){ return m_ScaleOfDistance; }

	public void	Revert()
	{
		Vector3 pos = m_Distance;
		// Mirrors the offset on x, so (1,2,3) becomes (-1,2,3). Rotation and scale are reset to
		// identity and one.
		pos.x *= -1.0f;
		
		m_Transform.localPosition = pos;
		m_Transform.localRotation = Quaternion.identity;
		m_Transform.localScale = Vector3.one;
	}

	public void	Init()
	{
		m_Transform = this.transform;
	}
	//
	// private
	//

	//キャッシュ用
	private Transform	m_Transform;
	/// <summary>
	/// 1 leaves positions unstretched.
	/// </summary>
	private float	m_ScaleOfDistance = 1.0f;

	public static void EzMatrixCalcFunction(
										out Matrix4x4	outMtx,
										ref Vector3		position,
										ref Quaternion	rot,
										ref Vector3		scale,
										float			scaleOfDistance,
										Matrix4x4		parentMtx )
	{
		Matrix4x4 mtx;	//ローカルマトリックス

		//座標の伸張処理。
		Vector3 p = position * scaleOfDistance;
	
		mtx = Matrix4x4.TRS( p, rot, scale );

		// Parent times local means the local transform applies first. For example, position
		// (1,0,0) with scaleOfDistance 2 becomes a local translation of (2,0,0). Rotation and
		// scale are not affected by scaleOfDistance.
		outMtx = parentMtx * mtx;
	}

}
}
