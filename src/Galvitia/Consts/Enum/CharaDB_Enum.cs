/*
 * Character IDs hold only Invalid -1 and Max 0, so no characters are listed.
 */
namespace Galvitia
{
	public enum eCharaID
	{
		eCharaID_Invalid = -1,

		eCharaID_Max = 0,
	}
}
