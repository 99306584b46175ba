/*
 * Tracks the cleared quest IDs, the suspended battle save and the last battle result, and sends
 * two kinds of server requests. Each Request_ method stores its callback in a field, queues the
 * request and opens the connecting icon. The matching OnResponse_ handler applies a successful
 * reply to this state and to the user data before calling back. One field holds each callback, so
 * a second request of the same kind sent before the reply replaces the first callback.
 */
using System;
using System.Collections.Generic;
using Galvitia;

namespace Star
{
	/// <summary>
	/// クエスト. 中断したバトルの保存データと、クリアしたクエスト.
	/// </summary>
	public class QuestManager
	{
		public class QuestData
		{
			public QuestListDB_Param m_Param;
			public bool m_IsCleared;

			public bool IsCleared()
			{
				return m_IsCleared;
			}
		}

		private List<int> m_ClearedQuestIDs = new List<int>();
		private bool m_IsOnQuestLogSet;
		private Action m_OnResponseDeleteBSD;
		private Action<MeigewwwParam, PlayerResponseTypes.Questlogset> m_OnResponseQuestLogSet;
		/// <summary>
		/// The ADV-only request replaces this with a fresh result. Request_QuestLogSet sends its
		/// status and drops, and a successful response fills in first clear and reward gold.
		/// </summary>
		private BattleResult m_Result = new BattleResult();

		// 中断したバトルの保存データ (無ければ null).
		public string SaveResponse { get; set; }

		public void SetClearedQuestIDs(int[] questIDs)
		{
			// A null array gives an empty list, so every quest then reads as not cleared.
			m_ClearedQuestIDs = new List<int>(questIDs ?? new int[0]);
		}

		public bool IsExistSaveResponse()
		{
			return !string.IsNullOrEmpty(SaveResponse);
		}

		// クエストログの登録中の状態を解く.
		public void ResetOnQuestLogSet()
		{
			m_IsOnQuestLogSet = false;
		}

		// 直前のクエストの結果.
		public BattleResult GetResult()
		{
			return m_Result;
		}

		public QuestData GetQuestData(int questID)
		{
			QuestListDB_Param param = SingletonMonoBehaviour<GameSystem>.Inst.DbMng.QuestListDB.GetParam(questID);
			// When the returned param's ID differs from the one asked for, the method returns null
			// instead of a QuestData.
			if (param.m_ID != questID)
			{
				return null;
			}
			QuestData data = new QuestData();
			data.m_Param = param;
			data.m_IsCleared = m_ClearedQuestIDs.Contains(questID);
			return data;
		}

		// 保存されているバトルを破棄する.
		public void Request_DeleteBSD(Action onResponse)
		{
			m_OnResponseDeleteBSD = onResponse;
			NetworkQueueManager.Request(QuestRequest.Deletelog(new QuestRequestTypes.Deletelog(), OnResponse_DeleteBSD));
			SingletonMonoBehaviour<GameSystem>.Inst.ConnectingIcon.Open();
		}

		private void OnResponse_DeleteBSD(MeigewwwParam wwwParam)
		{
			QuestResponseTypes.Deletelog response = QuestResponse.Deletelog(wwwParam);
			// A null response, or a failure after its error window, leaves SaveResponse set and
			// skips the callback. Only success clears the save and calls back.
			if (response == null)
			{
				return;
			}
			if (response.GetResult() != WWWTypes.ResultCode.SUCCESS)
			{
				APIUtility.ShowErrorWindowOk(response.GetResult().ToMessageString());
				return;
			}
			SaveResponse = null;
			m_OnResponseDeleteBSD.Call();
		}

		// ADVだけのクエスト: サーバーのプレイ中のクエストをクリアにする. 応答は成否を問わず callback へ.
		public void Request_QuestSuccessAdvOnly(Action<MeigewwwParam, PlayerResponseTypes.Questlogset> callback)
		{
			m_Result = new BattleResult();
			// The response handler later reads the fresh result's status and its empty drop list.
			Request_QuestLogSet(new PlayerRequestTypes.Questlogset(), callback);
		}

		// バトルの終わり: 中断データのクエストに結果(GetResult の勝敗とドロップ)を送る. 応答は成否を問わず callback へ.
		public void Request_QuestLogSet(Action<MeigewwwParam, PlayerResponseTypes.Questlogset> callback)
		{
			List<WWWTypes.PlayerItemSummary> items = new List<WWWTypes.PlayerItemSummary>();
			// Flattens every drop's entries into one list. For example, two drops with 2 and 1
			// entries send 3 item summaries.
			foreach (BattleDropItem drop in m_Result.m_DropItems)
			{
				for (int i = 0; i < drop.GetDropDataNum(); i++)
				{
					items.Add(new WWWTypes.PlayerItemSummary { id = drop.GetDropDataAt(i).ID, amount = drop.GetDropDataAt(i).Num });
				}
			}
			Request_QuestLogSet(new PlayerRequestTypes.Questlogset { state = (int)m_Result.m_Status, dropItems = items.ToArray() }, callback);
		}

		private void Request_QuestLogSet(PlayerRequestTypes.Questlogset param, Action<MeigewwwParam, PlayerResponseTypes.Questlogset> callback)
		{
			m_OnResponseQuestLogSet = callback;
			NetworkQueueManager.Request(PlayerRequest.Questlogset(param, OnResponse_QuestLogSet));
			SingletonMonoBehaviour<GameSystem>.Inst.ConnectingIcon.Open();
		}

		private void OnResponse_QuestLogSet(MeigewwwParam wwwParam)
		{
			PlayerResponseTypes.Questlogset response = PlayerResponse.Questlogset(wwwParam);
			// On a null or failed response nothing here changes, but the callback below still
			// receives the response, which may be null.
			if (response != null && response.GetResult() == WWWTypes.ResultCode.SUCCESS)
			{
				UserDataManager udm = SingletonMonoBehaviour<GameSystem>.Inst.UserDataMng;
				if (m_Result.m_Status != BattleResult.eStatus.Lose)
				{
					// First clear is judged before the ID is added. For example, if quest 5 is
					// absent this gives true and adds 5; a later clear of quest 5 gives false and
					// adds no second copy.
					m_Result.m_IsFirstClear = !m_ClearedQuestIDs.Contains(response.questId);
					m_Result.m_RewardGold = SingletonMonoBehaviour<GameSystem>.Inst.DbMng.QuestListDB.GetParam(response.questId).m_RewardMoney;
					if (m_Result.m_IsFirstClear)
					{
						m_ClearedQuestIDs.Add(response.questId);
					}
					TutorialManager tutorial = SingletonMonoBehaviour<GameSystem>.Inst.TutorialMng;
					// The tutorial advances only when it is waiting on exactly this step.
					if (tutorial.GetTutorialSeq() == eTutorialSeq.ADVPrologueIntro2Played_NextIsQuestLogSet)
					{
						tutorial.ApplyNextTutorialSeq();
					}
				}
				// A status of None keeps SaveResponse; any other status, Lose included, clears it.
				if (m_Result.m_Status != BattleResult.eStatus.None)
				{
					SaveResponse = null;
				}
				// Gold is overwritten with the server's total, not added to.
				udm.UserData.Gold = response.gold;
				APIUtility.wwwToUserData(response.itemSummary, udm.UserItemDatas);
			}
			m_OnResponseQuestLogSet(wwwParam, response);
		}
	}
}
