/*
 * Keeps the tutorial step as an eTutorialSeq in memory. The step is set directly or advanced by
 * one through ApplyNextTutorialSeq, which the gacha draw and decide responses call during the
 * tutorial gacha. The class also sends the tutorial-finish and tutorial-quest requests. Tips
 * windows come from TutorialTipsListDB, and OpenTipsWindowIfNotOccurred records shown tip IDs in
 * LocalSaveData so that each tip opens only once.
 */
using System;
using Galvitia;
using GameDefine;
using Star.UI;

namespace Star
{
	// チュートリアルの進み具合 (サーバーと共通).
	public enum eTutorialSeq
	{
		/// <summary>
		/// Order matters: ApplyNextTutorialSeq moves to the next member by adding 1, so a member
		/// inserted here shifts every step after it.
		/// </summary>
		None = 0,
		PresentGot_NextIsADVGachaPrevPlay,
		ADVGachaPrevPlayed_NextIsGachaPlay,
		GachaPlayed_NextIsGachaDecide,
		GachaDecided_NextIsADVGachaAfterPlay,
		ADVGachaAfterPlayed_NextIsADVPrologueIntro1Play,
		ADVPrologueIntro1Played_NextIsADVPrologueIntro2Play,
		ADVPrologueIntro2Played_NextIsQuestLogSet,
		QuestLogSeted_NextIsADVPrologueEnd,
		ADVPrologueEndPlayed,
		Finished,
	}

	// チュートリアルのADV.
	public enum eTutorialADVId
	{
		Prev_InGacha = 1000000,		// ガチャの前.
		After_InGacha = 1000001,	// ガチャの後.
		PrologueIntro1 = 1000002,
		PrologueIntro2 = 1000003,	// この後チュートリアルのクエスト.
		PrologueEnd = 1000004,		// チュートリアルのクエストの後.
	}

	/// <summary>
	/// チュートリアル. 進み具合はサーバーが持つ. 機能の初回に出すTipsは、出したことを端末に保存する.
	/// </summary>
	public class TutorialManager
	{
		/// <summary>
		/// Starts at Finished, so the tutorial counts as done until SetTutorialSeq is called.
		/// </summary>
		private eTutorialSeq m_TutorialSeq = eTutorialSeq.Finished;
		private Action m_OnResponseTutorialFinish;
		private Action m_OnResponseTutorialQuest;

		public eTutorialSeq GetTutorialSeq()
		{
			return m_TutorialSeq;
		}

		public void SetTutorialSeq(eTutorialSeq seq)
		{
			m_TutorialSeq = seq;
		}

		// 次の段階へ (サーバーへは ADV追加 の stepCode で送ってある).
		public void ApplyNextTutorialSeq()
		{
			// Finished is the ceiling: ADVPrologueEndPlayed moves to Finished, and a call at
			// Finished changes nothing.
			if (m_TutorialSeq < eTutorialSeq.Finished)
			{
				m_TutorialSeq++;
			}
		}

		/// <summary>
		/// ルームのチュートリアル中か. 進み具合にルームの段階は無いので、ルームはいつもチュートリアルの外.
		/// </summary>
		public bool IsRoomTutorial()
		{
			return false;
		}

		/// <summary>
		/// Tipsのウィンドウを出す. 閉じたら onClose.
		/// </summary>
		public void OpenTipsWindow(eTutorialTipsListDB tipsID, Action onClose)
		{
			// Shows only the first entry (m_Datas[0]) of the tip. The button answer is ignored,
			// and onClose runs when the window closes.
			TutorialTipsListDB_Data data = SingletonMonoBehaviour<GameSystem>.Inst.DbMng.TutorialTipsListDB.GetParam(tipsID).m_Datas[0];
			SingletonMonoBehaviour<GameSystem>.Inst.CmnMsgWindow.Open(CommonMessageWindow.eType.OK, data.m_Title, data.m_Text, null, (int answer) => onClose.Call());
		}

		/// <summary>
		/// まだ出していないTipsならウィンドウを出す.
		/// </summary>
		public bool OpenTipsWindowIfNotOccurred(eTutorialTipsListDB tipsID)
		{
			LocalSaveData save = LocalSaveData.Inst;
			// An ID already recorded opens nothing and returns false.
			if (save.OccurredTipsIDs.Contains((int)tipsID))
			{
				return false;
			}
			OpenTipsWindow(tipsID, null);
			// The ID is recorded and saved as soon as the window opens, before the player closes
			// it.
			save.OccurredTipsIDs.Add((int)tipsID);
			save.Save();
			return true;
		}

		/// <summary>
		/// チュートリアルを終えたことをサーバーに送る.
		/// </summary>
		public void Request_TutorialFinish(Action onResponse)
		{
			m_OnResponseTutorialFinish = onResponse;
			NetworkQueueManager.Request(PlayerRequest.Tutorialfinish(new PlayerRequestTypes.Tutorialfinish(), OnResponse_TutorialFinish));
			SingletonMonoBehaviour<GameSystem>.Inst.ConnectingIcon.Open();
		}

		private void OnResponse_TutorialFinish(MeigewwwParam wwwParam)
		{
			PlayerResponseTypes.Tutorialfinish response = PlayerResponse.Tutorialfinish(wwwParam);
			if (response == null)
			{
				return;
			}
			// On failure an error window is shown, the step is left unchanged and the callback is
			// not called.
			if (response.GetResult() != WWWTypes.ResultCode.SUCCESS)
			{
				APIUtility.ShowErrorWindowOk(response.GetResult().ToMessageString());
				return;
			}
			// Success sets the step straight to Finished, whatever step it was at.
			m_TutorialSeq = eTutorialSeq.Finished;
			m_OnResponseTutorialFinish.Call();
		}

		/// <summary>
		/// チュートリアルのクエストを始めることをサーバーに送る (サーバーのプレイ中のクエストになり、そのバトルが中断データになる).
		/// </summary>
		public void Request_TutorialQuest(Action onResponse)
		{
			m_OnResponseTutorialQuest = onResponse;
			NetworkQueueManager.Request(PlayerRequest.Tutorialquest(new PlayerRequestTypes.Tutorialquest(), OnResponse_TutorialQuest));
			SingletonMonoBehaviour<GameSystem>.Inst.ConnectingIcon.Open();
		}

		private void OnResponse_TutorialQuest(MeigewwwParam wwwParam)
		{
			PlayerResponseTypes.Tutorialquest response = PlayerResponse.Tutorialquest(wwwParam);
			if (response == null)
			{
				return;
			}
			if (response.GetResult() != WWWTypes.ResultCode.SUCCESS)
			{
				APIUtility.ShowErrorWindowOk(response.GetResult().ToMessageString());
				return;
			}
			// Stores the quest save response on QuestMng before the callback runs.
			SingletonMonoBehaviour<GameSystem>.Inst.QuestMng.SaveResponse = response.questSaveResponse;
			m_OnResponseTutorialQuest.Call();
		}
	}
}
