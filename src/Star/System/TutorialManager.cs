using GameDefine;
using Star.UI;

namespace Star
{
	/// <summary>
	/// チュートリアル. 機能の初回に出すTipsは、出したことを端末に保存する.
	/// </summary>
	public class TutorialManager
	{
		/// <summary>
		/// まだ出していないTipsならウィンドウを出す.
		/// </summary>
		public bool OpenTipsWindowIfNotOccurred(eTutorialTipsListDB tipsID)
		{
			LocalSaveData save = LocalSaveData.Inst;
			if (save.OccurredTipsIDs.Contains((int)tipsID))
			{
				return false;
			}
			TutorialTipsListDB_Data data = SingletonMonoBehaviour<GameSystem>.Inst.DbMng.TutorialTipsListDB.GetParam(tipsID).m_Datas[0];
			SingletonMonoBehaviour<GameSystem>.Inst.CmnMsgWindow.Open(CommonMessageWindow.eType.OK, data.m_Title, data.m_Text);
			save.OccurredTipsIDs.Add((int)tipsID);
			save.Save();
			return true;
		}
	}
}
