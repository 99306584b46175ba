/*
 * Resolves a character ID to its NamedListDB row in two lookups: the CharaListDB row gives the
 * named type, and that named type keys NamedListDB.
 */
namespace Star
{
	//============================================================
	// <T>キャラ情報のユーティリティ</T>
	//============================================================
	public static class UserCharaUtil
	{
		// キャラIDからそのキャラ名(NamedListDB)の情報を戻します
		public static NamedListDB_Param GetCharaIDToNameParam(int fcharaid)
		{
			DatabaseManager pdb = GameSystem.Inst.DbMng;
			return pdb.NamedListDB.GetParam((eCharaNamedType)pdb.CharaListDB.GetParam(fcharaid).m_NamedType);
		}
	}
}
