namespace Star
{
	/// <summary>
	/// サウンド. BGMはCRIのプレイヤーで再生する (キューシートはマスターデータで引く).
	/// </summary>
	public class SoundManager
	{
		private CriAtomExPlayer m_BgmPlayer = new CriAtomExPlayer();
		private eSoundBgmListDB m_CurrentBgm;
		private bool m_IsBgmSet = false;

		public bool PlayBGM(eSoundBgmListDB bgmID)
		{
			DatabaseManager dbMng = SingletonMonoBehaviour<GameSystem>.Inst.DbMng;
			SoundBgmListDB_Param bgm = dbMng.SoundBgmListDB.GetParam(bgmID);
			SoundCueSheetDB_Param cueSheet = dbMng.SoundCueSheetDB.m_Params[bgm.m_CueSheetID];
			CriAtom.AddCueSheet(cueSheet.m_CueSheet, cueSheet.m_ACB, cueSheet.m_AWB);

			m_BgmPlayer.Stop();
			m_BgmPlayer.SetCue(CriAtom.GetAcb(cueSheet.m_CueSheet), bgm.m_CueName);
			m_BgmPlayer.Start();
			m_CurrentBgm = bgmID;
			m_IsBgmSet = true;
			return m_BgmPlayer.GetStatus() == CriAtomExPlayer.Status.Playing;
		}

		public bool IsPlayingBGM(eSoundBgmListDB bgmID)
		{
			return m_IsBgmSet && m_CurrentBgm == bgmID && m_BgmPlayer.GetStatus() == CriAtomExPlayer.Status.Playing;
		}

		public void StopBGM()
		{
			m_BgmPlayer.Stop();
			m_IsBgmSet = false;
		}
	}
}
