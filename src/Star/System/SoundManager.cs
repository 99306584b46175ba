/*
 * Plays BGM, sound effects and voices through CRI Atom players, resolving cue sheets and cue names
 * from the master data tables in GameSystem's DbMng. One long-lived player carries the BGM and
 * remembers which ID it was started with. Each SE or voice gets a new player, which can be stored
 * in a caller's SoundHandler so the caller can stop or poll it and later release it with
 * RemoveHndl. Cue sheets are added to CriAtom on every play and removed only by UnloadCueSheet.
 */
using System.Collections.Generic;

namespace Star
{
	/// <summary>
	/// 再生中のSEのハンドル.
	/// </summary>
	public class SoundHandler
	{
		/// <summary>
		/// Set by SoundManager.Play when this handler is passed in. While it is null, Stop does
		/// nothing and IsPlaying returns false.
		/// </summary>
		public CriAtomExPlayer Player { get; set; }

		public void Stop()
		{
			if (Player != null)
			{
				Player.Stop();
			}
		}

		public bool IsPlaying()
		{
			return Player != null && Player.GetStatus() == CriAtomExPlayer.Status.Playing;
		}
	}

	/// <summary>
	/// サウンド. BGMとSEはCRIのプレイヤーで再生する (キューシートはマスターデータで引く).
	/// </summary>
	public class SoundManager
	{
		private CriAtomExPlayer m_BgmPlayer = new CriAtomExPlayer();
		private eSoundBgmListDB m_CurrentBgm;
		/// <summary>
		/// Guards IsPlayingBGM so the default value of m_CurrentBgm is not taken for a started BGM.
		/// StopBGM clears it.
		/// </summary>
		private bool m_IsBgmSet = false;
		/// <summary>
		/// Handlers passed to Play stay in this list until RemoveHndl removes them.
		/// </summary>
		private List<SoundHandler> m_SeHndls = new List<SoundHandler>();

		public bool PlayBGM(eSoundBgmListDB bgmID)
		{
			DatabaseManager dbMng = SingletonMonoBehaviour<GameSystem>.Inst.DbMng;
			SoundBgmListDB_Param bgm = dbMng.SoundBgmListDB.GetParam(bgmID);

			// Stops the current BGM before switching cue, so the single BGM player sounds one
			// track at a time.
			m_BgmPlayer.Stop();
			m_BgmPlayer.SetCue(LoadCueSheet(bgm.m_CueSheetID), bgm.m_CueName);
			m_BgmPlayer.Start();
			m_CurrentBgm = bgmID;
			m_IsBgmSet = true;
			// Reports the player's status right after Start.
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

		// SEを再生する.
		public bool PlaySE(eSoundSeListDB seID, SoundHandler hndl = null)
		{
			// SEs always play at volume 1.
			SoundSeListDB_Param se = SingletonMonoBehaviour<GameSystem>.Inst.DbMng.SoundSeListDB.GetParam(seID);
			return Play(se.m_CueSheetID, se.m_CueName, hndl, 1f);
		}

		// キャラのボイスを再生する. キューシートはキャラごと(Voice_Original_000)、キュー名は eSoundVoiceListDB の名前.
		public bool PlayVOICE(eCharaNamedType namedType, eSoundVoiceListDB cueID, SoundHandler hndl, float volume = 1f)
		{
			// The cue sheet name comes from the named type padded to three digits, so named type 7
			// gives "Voice_Original_007". The cue name is the enum member's name from ToString.
			return PlayVOICE(string.Format("Voice_Original_{0:D3}", (int)namedType), cueID.ToString(), hndl, volume);
		}

		// キューシート名でボイスを再生する. マスターデータに無いキューシートは再生しない.
		public bool PlayVOICE(string cueSheet, string cueName, SoundHandler hndl, float volume = 1f)
		{
			// The position of the matching row in SoundCueSheetDB.m_Params serves as the cue sheet
			// ID, which is the same indexing LoadCueSheet uses.
			int cueSheetID = System.Array.FindIndex(SingletonMonoBehaviour<GameSystem>.Inst.DbMng.SoundCueSheetDB.m_Params, (SoundCueSheetDB_Param p) => p.m_CueSheet == cueSheet);
			if (cueSheetID < 0)
			{
				return false;
			}
			return Play(cueSheetID, cueName, hndl, volume);
		}

		// キューを新しいプレイヤーで再生する. hndl があれば再生中のプレイヤーを持たせる.
		private bool Play(int cueSheetID, string cueName, SoundHandler hndl, float volume)
		{
			// Each call makes a new player, so overlapping SEs and voices do not cut each other
			// off.
			CriAtomExPlayer player = new CriAtomExPlayer();
			player.SetCue(LoadCueSheet(cueSheetID), cueName);
			player.SetVolume(volume);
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
			// Removes the handler by reference but leaves its Player set.
			m_SeHndls.Remove(hndl);
		}

		public void UnloadCueSheet(eSoundCueSheetDB cueSheetID)
		{
			// The enum value is used directly as an index into m_Params.
			CriAtom.RemoveCueSheet(SingletonMonoBehaviour<GameSystem>.Inst.DbMng.SoundCueSheetDB.m_Params[(int)cueSheetID].m_CueSheet);
		}

		private CriAtomExAcb LoadCueSheet(int cueSheetID)
		{
			SoundCueSheetDB_Param cueSheet = SingletonMonoBehaviour<GameSystem>.Inst.DbMng.SoundCueSheetDB.m_Params[cueSheetID];
			// Runs on every play, registering the cue sheet by its name with its ACB and AWB
			// before the ACB is fetched by the same name.
			CriAtom.AddCueSheet(cueSheet.m_CueSheet, cueSheet.m_ACB, cueSheet.m_AWB);
			return CriAtom.GetAcb(cueSheet.m_CueSheet);
		}
	}
}
