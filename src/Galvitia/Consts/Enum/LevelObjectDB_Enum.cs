/*
 * Level object IDs hold only Invalid -1 and Max 0, so no objects are listed.
 */
namespace Galvitia
{
	public enum eLevelObjectID
	{
		eLevelObjectID_Invalid = -1,

		eLevelObjectID_Max = 0,
	}
}
