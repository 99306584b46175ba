// Stand-in for the app stores' billing (App Store / Google Play): no payment can be made here, so every
// purchase answers unpaid; only a test's own call may set it paid.
namespace Star.GameServer
{
	public class Billing
	{
		public bool IsPaid { get; set; }
	}
}
