/*
 * Extension methods on Transform that replace a single component of the local position or scale
 * and keep the other two.
 */
using UnityEngine;

namespace Star
{
	// Transform の成分を1つだけ変える拡張.
	public static class Transform_Ext
	{
		public static void localPosZ(this Transform transform, float z)
		{
			// Vector3 is a struct, so the value is copied, edited and assigned back; assigning
			// localPosition.z directly does not compile.
			Vector3 pos = transform.localPosition;
			pos.z = z;
			transform.localPosition = pos;
		}

		public static void localScaleY(this Transform transform, float y)
		{
			Vector3 scl = transform.localScale;
			scl.y = y;
			transform.localScale = scl;
		}
	}
}
