/*
 * Trophy operations, and results where ErrorInvalidTrophyID is -1 and Success is 1.
 */
namespace Galvitia
{
	public enum eTrophyProcessType
	{
		Unlock,
		DetailsGroup,
		DetailsAll,
		UnlockedFlg,
	}

	public enum eTrophyResult
	{
		ErrorInvalidTrophyID = -1,
		CanNotAccess,
		Success,
		Unlocked,
	}
}
