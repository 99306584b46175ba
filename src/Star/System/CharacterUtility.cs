/*
 * Small character helpers: one builds the path inside a converted prefab to its animated object,
 * and the other sets a weapon parameter to a class's default weapon from the master data.
 */
namespace Star
{
	public static class CharacterUtility
	{
		/// <summary>
		/// Galvitiaのfbxから変換したプレハブ内で、AnimationとMsbHandlerを持つオブジェクトのパス.
		/// シーンとして書き出したものは、モデルがシーンノード"Scene"の下に入る.
		/// </summary>
		public static string ConvertGalvitiaFbx2PrefabObjPath( string fbxName, bool isScene = true )
		{
			// For example, "abc" gives "Scene/abc" by default and "abc" when isScene is false.
			return isScene ? "Scene/" + fbxName : fbxName;
		}

		/// <summary>
		/// 武器を装備していないときの、クラスの初期装備.
		/// </summary>
		public static void SetupDefaultWeaponParam( WeaponParam weaponParam, eClassType classType )
		{
			// Only WeaponID is set; every other field of weaponParam keeps its previous value. The
			// master data must already be loaded.
			weaponParam.WeaponID = SingletonMonoBehaviour<GameSystem>.Inst.DbMng.ClassListDB.GetParam( classType ).m_DefaultWeaponID;
		}
	}
}
