/*
 * Declares the enum of scene voice entries, which starts at 0.
 */
namespace Star
{
	// 場面ごとのボイス(キュー名はこの名前、キューシートは Voice_Original_003).
	public enum eSoundVoiceControllListDB
	{
		Claire_in,
	}
}
