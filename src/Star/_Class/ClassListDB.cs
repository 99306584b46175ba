/*
 * Class table held as a ScriptableObject; the GetParam extension indexes rows directly by the
 * integer value of eClassType.
 */
using UnityEngine;

namespace Star
{
	// クラスごとの1行(eClassType の順).
	public class ClassListDB : ScriptableObject
	{
		public ClassListDB_Param[] m_Params;
	}

	public static class ClassListDB_Ext
	{
		public static ClassListDB_Param GetParam(this ClassListDB self, eClassType classType)
		{
			return self.m_Params[(int)classType];
		}
	}
}
