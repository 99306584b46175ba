/*
 * Error kinds for asset bundle work: None 0, Timeout 1, Unknown 2.
 */
namespace Galvitia.AssetBundles
{
	public enum ErrorType
	{
		None = 0,
		Timeout,
		Unknown,
	}
}
