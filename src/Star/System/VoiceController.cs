/*
 * Plays voice cues and remembers the last cue name and handle, so IsPlaying reports only on the
 * newest request.
 */
namespace Star
{
	/// <summary>
	/// ボイスの再生. キューシートとキュー名で鳴らす.
	/// </summary>
	public class VoiceController
	{
		private SoundHandler m_Hndl = new SoundHandler();
		private string m_CueName;

		// isStopPrev なら鳴っているボイスを止めてから.
		public void Request(eSoundCueSheetDB cueSheetID, string cueName, bool isStopPrev)
		{
			GameSystem gameSystem = SingletonMonoBehaviour<GameSystem>.Inst;
			if (isStopPrev)
			{
				gameSystem.SoundMng.RemoveHndl(m_Hndl, true);
			}
			// Each request gets a new handle. When the previous voice was not stopped, it keeps
			// playing but is no longer tracked.
			m_Hndl = new SoundHandler();
			m_CueName = cueName;
			// The cue sheet enum value is used directly as an index into the SoundCueSheetDB
			// parameter array.
			gameSystem.SoundMng.PlayVOICE(gameSystem.DbMng.SoundCueSheetDB.m_Params[(int)cueSheetID].m_CueSheet, cueName, m_Hndl);
		}

		public bool IsPlaying(string cueName)
		{
			return m_CueName == cueName && m_Hndl.IsPlaying();
		}
	}
}
