/*
 * An empty serializable struct for voice control list data.
 */
using System;

//---------------------------------------------------
// SoundVoiceControllListDataBase
//---------------------------------------------------
namespace Star
{
	[Serializable]
	public struct SoundVoiceControllListDB_Data
	{
	};
}
