namespace Star
{
	public static class CharacterDefine
	{
		//! モード.
		public enum eMode
		{
			None	= -1,
			Battle,		//バトル.
			Menu,		//メニュー画面.
		}

		//! 友軍種別.
		public enum eFriendType
		{
			None	= -1,
			Registered,		//フレンド登録済み.
			Unregistered,	//未登録.
		}

		//! 武器の手.
		public enum eWeaponIndex
		{
			R,
			L,
			Num,
		}

		//! 向き.
		public enum eDir
		{
			L,
			R,
		}

		//! 瞬きの表情ID. [向き(L,R), (開き,閉じ)].
		public static readonly int[,] FACIAL_ID_BLINK_BATTLE = new int[,] { { 0, 1 }, { 2, 3 } };
	}
}
