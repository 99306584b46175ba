namespace Star
{
	// ミッションの条件判定に渡すデータ.
	public interface IMissionPackage
	{
	}
}
