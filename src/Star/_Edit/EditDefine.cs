/*
 * Party editing constants, kept as compile-time values in a static class.
 */
namespace Star
{
	public static class EditDefine
	{
		// サポートパーティーに編成できるキャラの最大数
		public const int SUPPORTPARTY_MEMBER_MAX = 8;
	}
}
