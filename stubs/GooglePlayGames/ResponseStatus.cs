// Stand-in for the Google Play Games plug-in: the status of a Play Games call.
// Success codes are positive, failures negative, as CommonTypesUtil.StatusIsSuccess reads them.
namespace GooglePlayGames.BasicApi
{
	public enum ResponseStatus
	{
		Success = 1,
		SuccessWithStale = 2,
		LicenseCheckFailed = -1,
		InternalError = -2,
		NotAuthorized = -3,
		VersionUpdateRequired = -4,
		Timeout = -5,
	}
}
