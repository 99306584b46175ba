using UnityEngine;

namespace Star
{
	public enum eText_CommonDB
	{
		PartyEditNotHaveClassWeaponTitle = 1,
		PartyEditNotHaveClassWeaponMessage,
		PartyEditCheckResetWindowTitle,
		PartyEditCheckResetWindowMessage,
		SupportEditFriendSupportMessage,
		SupportEditMessage,
		ProfileProfileCharacterVoiceTextHead,
	}

	public class Text_CommonDB : ScriptableObject
	{
		public Text_CommonDB_Param[] m_Params;
	}
}
