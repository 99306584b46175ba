using System.Collections.Generic;

namespace Star
{
	/// <summary>
	/// 再生中のSEのハンドル.
	/// </summary>
	public class SoundHandler
	{
		public CriAtomExPlayer Player { get; set; }

		public void Stop()
		{
			if (Player != null)
			{
				Player.Stop();
			}
		}
	}

	/// <summary>
	/// サウンド. BGMとSEはCRIのプレイヤーで再生する (キューシートはマスターデータで引く).
	/// </summary>
	public class SoundManager
	{
		private CriAtomExPlayer m_BgmPlayer = new CriAtomExPlayer();
		private eSoundBgmListDB m_CurrentBgm;
		private bool m_IsBgmSet = false;
		private List<SoundHandler> m_SeHndls = new List<SoundHandler>();

		public bool PlayBGM(eSoundBgmListDB bgmID)
		{
			DatabaseManager dbMng = SingletonMonoBehaviour<GameSystem>.Inst.DbMng;
			SoundBgmListDB_Param bgm = dbMng.SoundBgmListDB.GetParam(bgmID);

			m_BgmPlayer.Stop();
			m_BgmPlayer.SetCue(LoadCueSheet(bgm.m_CueSheetID), bgm.m_CueName);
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

		// SEを再生する. hndl があれば再生中のプレイヤーを持たせる.
		public bool PlaySE(eSoundSeListDB seID, SoundHandler hndl = null)
		{
			SoundSeListDB_Param se = SingletonMonoBehaviour<GameSystem>.Inst.DbMng.SoundSeListDB.GetParam(seID);
			CriAtomExPlayer player = new CriAtomExPlayer();
			player.SetCue(LoadCueSheet(se.m_CueSheetID), se.m_CueName);
			player.Start();
			if (hndl != null)
			{
				hndl.Player = player;
				m_SeHndls.Add(hndl);
			}
			return player.GetStatus() == CriAtomExPlayer.Status.Playing;
		}

		public void RemoveHndl(SoundHandler hndl, bool isStop)
		{
			if (hndl == null)
			{
				return;
			}
			if (isStop)
			{
				hndl.Stop();
			}
			m_SeHndls.Remove(hndl);
		}

		public void UnloadCueSheet(eSoundCueSheetDB cueSheetID)
		{
			CriAtom.RemoveCueSheet(SingletonMonoBehaviour<GameSystem>.Inst.DbMng.SoundCueSheetDB.m_Params[(int)cueSheetID].m_CueSheet);
		}

		private CriAtomExAcb LoadCueSheet(int cueSheetID)
		{
			SoundCueSheetDB_Param cueSheet = SingletonMonoBehaviour<GameSystem>.Inst.DbMng.SoundCueSheetDB.m_Params[cueSheetID];
			CriAtom.AddCueSheet(cueSheet.m_CueSheet, cueSheet.m_ACB, cueSheet.m_AWB);
			return CriAtom.GetAcb(cueSheet.m_CueSheet);
		}
	}
}
