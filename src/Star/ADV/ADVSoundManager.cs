/*
 * Keeps one player for sound effects and one for voices; each play registers the cue sheet, stops
 * that player and starts the new cue, and records "sheet/cue" so IsPlaying can match it.
 */
namespace Star.ADV
{
	/// <summary>
	/// ADVのSEとボイス. CRIのプレイヤーでキューシート名とキュー名で鳴らす (次を鳴らすと前は止まる).
	/// </summary>
	public class ADVSoundManager
	{
		private const string SE_CUESHEET = "ADV_SE";

		private CriAtomExPlayer m_SePlayer = new CriAtomExPlayer();
		private CriAtomExPlayer m_VoicePlayer = new CriAtomExPlayer();
		private string m_SeCue;			// キューシート/キュー
		private string m_VoiceCue;

		public void PlaySE(string cueName)
		{
			m_SeCue = Play(m_SePlayer, SE_CUESHEET, cueName);
		}

		public void PlayVOICE(string cueSheet, string cueName)
		{
			m_VoiceCue = Play(m_VoicePlayer, cueSheet, cueName);
		}

		// キャラのボイス. キューシートはキャラごと(Voice_Original_000).
		public void PlayVOICE(eCharaNamedType namedType, string cueName)
		{
			// Named type 5 gives the cue sheet Voice_Original_005.
			PlayVOICE(string.Format("Voice_Original_{0:D3}", (int)namedType), cueName);
		}

		public bool IsPlaying(string cueSheet, string cueName)
		{
			string cue = cueSheet + "/" + cueName;
			// True only for the last cue started on either player, and only while that player
			// reports Playing; after PlaySE("door"), for example, the key is "ADV_SE/door".
			return (m_SeCue == cue && m_SePlayer.GetStatus() == CriAtomExPlayer.Status.Playing)
				|| (m_VoiceCue == cue && m_VoicePlayer.GetStatus() == CriAtomExPlayer.Status.Playing);
		}

		public void StopAll()
		{
			m_SePlayer.Stop();
			m_VoicePlayer.Stop();
		}

		// 再生の後片付け: CRIのプレイヤーを破棄する.
		public void Dispose()
		{
			m_SePlayer.Dispose();
			m_VoicePlayer.Dispose();
		}

		private static string Play(CriAtomExPlayer player, string cueSheet, string cueName)
		{
			// The acb and awb file names are built from the cue sheet name.
			CriAtom.AddCueSheet(cueSheet, cueSheet + ".acb", cueSheet + ".awb");
			player.Stop();
			player.SetCue(CriAtom.GetAcb(cueSheet), cueName);
			player.Start();
			return cueSheet + "/" + cueName;
		}
	}
}
