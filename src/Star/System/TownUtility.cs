/*
 * Picks the town BGM from the home BGM table by comparing the current local time with each row's
 * period.
 */
using System;

namespace Star
{
	public static class TownUtility
	{
		/// <summary>
		/// タウン(ホーム)のBGM. 期間指定のある行で今が期間内ならそれを、無ければ期間指定の無い行.
		/// </summary>
		public static eSoundBgmListDB GetTownBgmID()
		{
			SoundHomeBgmListDB_Param[] rows = SingletonMonoBehaviour<GameSystem>.Inst.DbMng.SoundHomeBgmListDB.m_Params;
			DateTime now = DateTime.Now;
			// Stays -1 when no row lacks a period and no period contains now, and that -1 is cast
			// and returned.
			int result = -1;
			for (int i = 0; i < rows.Length; i++)
			{
				if (string.IsNullOrEmpty(rows[i].m_StartAt))
				{
					// Only the first row without a period is kept as the fallback.
					if (result == -1)
					{
						result = rows[i].m_CueID;
					}
				}
				else if (DateTime.Parse(rows[i].m_StartAt) <= now && now < DateTime.Parse(rows[i].m_EndAt))
				{
					return (eSoundBgmListDB)rows[i].m_CueID;
				}
			}
			return (eSoundBgmListDB)result;
		}
	}
}
