/*
 * Keeps the client copy of the gacha data and sends the gacha API requests. Request_GachaGetAll
 * rebuilds the gacha list. Step gachas go into a list of their own and are also added to the main
 * list as entries whose costs are all -1. Normal and step draws share OnResponse_GachaPlay, which
 * copies the returned player, items and characters into user data, replaces the changed gacha
 * entry and stores the draw results. Each request stores its callback in a field and opens the
 * connecting icon, so a new request of the same kind replaces the earlier callback.
 */
using System;
using System.Collections.Generic;
using Galvitia;

namespace Star
{
	// ガチャの種類(サーバーの値). Won: 規定回数まで引ける連動ガチャ.
	public enum eGachaType
	{
		Normal = 0,
		Won = 1,
	}

	/// <summary>
	/// ガチャ管理. 開催中のガチャ一覧、抽選とその結果、最新のガチャ履歴を持つ.
	/// </summary>
	public class Gacha
	{
		public class GachaData
		{
			public int m_ID;
			public string m_Name;
			public eGachaType m_Type;
			/// <summary>
			/// True when the server's wonReset is nonzero.
			/// </summary>
			public bool m_WonIsReset;
			public int m_WonLimit;
			// 料金. -1 はそのプレイが無い.
			public int m_Cost_Gem1;
			public int m_Cost_Gem10;
			public int m_Cost_First10;
			public int m_Cost_UnlimitedGem1;
			public int m_Cost_ItemID;
			public int m_Cost_ItemAmount;
			// プレイ回数.
			public int m_PlayNum_Gem1Total;
			public int m_PlayNum_Gem10Total;
			public int m_PlayNum_UnlimitedGem1Total;
			public int m_PlayNum_UnlimitedGem1Daily;
			public int m_PlayNum_Item1Total;
		}

		public class StepGachaData
		{
			public class Step
			{
				public int m_Cost_LimitedGem;
				public int m_Cost_UnlimitedGem;
			}

			public int m_ID;
			public string m_Name;
			public bool m_IsReset;
			public int m_StepCurrent;
			public int m_StepMax;
			/// <summary>
			/// Built from the server's step array, in the same order.
			/// </summary>
			public Step[] m_Steps;
		}

		public class Result
		{
			public int m_CharaID;
			public int m_ItemID;
			public int m_ItemAmount;

			public Result(WWWTypes.GachaResult src)
			{
				m_CharaID = src.characterId;
				m_ItemID = src.itemId;
				m_ItemAmount = src.itemAmount;
			}
		}

		/// <summary>
		/// GetAll rebuilds this list; a draw replaces a single entry at its index.
		/// </summary>
		private List<GachaData> m_GachaDatas = new List<GachaData>();
		private List<StepGachaData> m_StepGachaDatas = new List<StepGachaData>();
		/// <summary>
		/// Each successful draw puts a new list here, so a caller that kept the old list still sees
		/// the old results.
		/// </summary>
		private List<Result> m_Results = new List<Result>();
		private List<Result> m_GachaLog = new List<Result>();

		/// <summary>
		/// Each callback is stored when its request is sent and called by the matching response
		/// handler.
		/// </summary>
		private Action m_OnResponseGetAll;
		private Action m_OnResponseLog;
		private Action m_OnResponseDecide;
		private Action<GachaDefine.eReturnGachaPlay, string> m_OnResponsePlay;

		// 一覧(ステップガチャも料金 -1 の GachaData として並ぶ).
		public List<GachaData> GetGachaDataList() { return m_GachaDatas; }

		/// <summary>
		/// Linear search by ID; returns null when no entry matches.
		/// </summary>
		public GachaData GetGachaData(int gachaID) { return m_GachaDatas.Find((GachaData d) => d.m_ID == gachaID); }

		// ステップガチャでなければ null.
		public StepGachaData GetStepGachaData(int gachaID) { return m_StepGachaDatas.Find((StepGachaData d) => d.m_ID == gachaID); }

		// 最後の抽選結果(まだ無ければ空).
		public List<Result> GetResults() { return m_Results; }

		// 最新のガチャ履歴の結果.
		public List<Result> GetGachaLog() { return m_GachaLog; }

		public void Request_GachaGetAll(Action onResponse)
		{
			m_OnResponseGetAll = onResponse;
			NetworkQueueManager.Request(GachaRequest.Getall(new GachaRequestTypes.Getall(), OnResponse_GachaGetAll));
			SingletonMonoBehaviour<GameSystem>.Inst.ConnectingIcon.Open();
		}

		private void OnResponse_GachaGetAll(MeigewwwParam wwwParam)
		{
			GachaResponseTypes.Getall response = GachaResponse.Getall(wwwParam);
			// If the response can't be read, the handler returns without calling the callback.
			if (response == null)
			{
				return;
			}
			// On failure an OK error window is shown and the callback is not called.
			if (response.GetResult() != WWWTypes.ResultCode.SUCCESS)
			{
				APIUtility.ShowErrorWindowOk(response.GetResult().ToMessageString());
				return;
			}
			// Both lists are cleared before they are refilled, so a gacha the server no longer
			// sends disappears.
			m_GachaDatas.Clear();
			m_StepGachaDatas.Clear();
			foreach (WWWTypes.GachaList g in response.gachas)
			{
				m_GachaDatas.Add(ToGachaData(g));
			}
			foreach (WWWTypes.GachaStepList s in response.gachaSteps)
			{
				StepGachaData data = ToStepGachaData(s);
				m_StepGachaDatas.Add(data);
				// The placeholder lets step gachas show up in GetGachaDataList. Every cost is -1
				// ("no such play"), and m_Type stays Normal because 0 is the enum default.
				m_GachaDatas.Add(new GachaData { m_ID = data.m_ID, m_Name = data.m_Name, m_Cost_Gem1 = -1, m_Cost_Gem10 = -1, m_Cost_First10 = -1, m_Cost_UnlimitedGem1 = -1, m_Cost_ItemID = -1, m_Cost_ItemAmount = -1 });
			}
			// Called only after both lists are rebuilt.
			m_OnResponseGetAll.Call();
		}

		public void Request_GachaPlay(int gachaID, GachaDefine.ePlayType playType, Action<GachaDefine.eReturnGachaPlay, string> callback)
		{
			m_OnResponsePlay = callback;
			GachaRequestTypes.Draw param = new GachaRequestTypes.Draw();
			param.gachaId = gachaID;
			// The server receives the integer value of playType.
			param.drawType = (int)playType;
			NetworkQueueManager.Request(GachaRequest.Draw(param, OnResponse_GachaPlay));
			SingletonMonoBehaviour<GameSystem>.Inst.ConnectingIcon.Open();
		}

		/// <summary>
		/// A step draw sends only the gacha ID and uses the same response handler as a normal draw.
		/// </summary>
		public void Request_StepGachaPlay(int gachaID, Action<GachaDefine.eReturnGachaPlay, string> callback)
		{
			m_OnResponsePlay = callback;
			GachaRequestTypes.StepDraw param = new GachaRequestTypes.StepDraw();
			param.gachaId = gachaID;
			NetworkQueueManager.Request(GachaRequest.StepDraw(param, OnResponse_GachaPlay));
			SingletonMonoBehaviour<GameSystem>.Inst.ConnectingIcon.Open();
		}

		// 抽選の応答: 所持(石、アイテム、キャラ)、回数、ステップを反映し、結果を持つ. チュートリアルのガチャなら次の段階へ.
		private void OnResponse_GachaPlay(MeigewwwParam wwwParam)
		{
			GachaResponseTypes.Draw response = GachaResponse.Draw(wwwParam);
			if (response == null)
			{
				return;
			}
			WWWTypes.ResultCode code = response.GetResult();
			// Failure codes go to the callback, mapped by ToReturn, instead of to an error window.
			if (code != WWWTypes.ResultCode.SUCCESS)
			{
				m_OnResponsePlay?.Invoke(ToReturn(code), code.ToMessageString());
				return;
			}
			// User data is updated before the callback runs, so the callback reads the balances
			// after the draw.
			UserDataManager udm = SingletonMonoBehaviour<GameSystem>.Inst.UserDataMng;
			APIUtility.wwwToUserData(response.player, udm.UserData);
			APIUtility.wwwToUserData(response.itemSummary, udm.UserItemDatas);
			APIUtility.wwwToUserData(response.managedCharacters, udm.UserCharaDatas);
			if (response.gacha != null)
			{
				GachaData data = ToGachaData(response.gacha);
				// The gacha must already be in the list from GetAll. Otherwise FindIndex returns
				// -1 and the list indexer throws ArgumentOutOfRangeException.
				m_GachaDatas[m_GachaDatas.FindIndex((GachaData d) => d.m_ID == data.m_ID)] = data;
			}
			if (response.gachaStep != null)
			{
				// Step state replaces the entry in m_StepGachaDatas, which needs the same
				// precondition. The -1 placeholder in m_GachaDatas is not touched here.
				StepGachaData data = ToStepGachaData(response.gachaStep);
				m_StepGachaDatas[m_StepGachaDatas.FindIndex((StepGachaData d) => d.m_ID == data.m_ID)] = data;
			}
			m_Results = ToResults(response.gachaResults);
			// Only at ADVGachaPrevPlayed_NextIsGachaPlay does a successful draw advance the
			// tutorial, here to GachaPlayed_NextIsGachaDecide.
			if (SingletonMonoBehaviour<GameSystem>.Inst.TutorialMng.GetTutorialSeq() == eTutorialSeq.ADVGachaPrevPlayed_NextIsGachaPlay)
			{
				SingletonMonoBehaviour<GameSystem>.Inst.TutorialMng.ApplyNextTutorialSeq();
			}
			m_OnResponsePlay?.Invoke(GachaDefine.eReturnGachaPlay.Success, code.ToMessageString());
		}

		public void Request_GachaLogGetLatest(Action onResponse, bool isOpenConnectingIcon)
		{
			m_OnResponseLog = onResponse;
			NetworkQueueManager.Request(GachaRequest.LogGetLatest(new GachaRequestTypes.LogGetLatest(), OnResponse_GachaLogGetLatest));
			// With false, the log is fetched without the connecting icon.
			if (isOpenConnectingIcon)
			{
				SingletonMonoBehaviour<GameSystem>.Inst.ConnectingIcon.Open();
			}
		}

		private void OnResponse_GachaLogGetLatest(MeigewwwParam wwwParam)
		{
			GachaResponseTypes.LogGetLatest response = GachaResponse.LogGetLatest(wwwParam);
			if (response == null)
			{
				return;
			}
			if (response.GetResult() != WWWTypes.ResultCode.SUCCESS)
			{
				APIUtility.ShowErrorWindowOk(response.GetResult().ToMessageString());
				return;
			}
			// Both a missing log and missing results give an empty list, never null.
			m_GachaLog = ToResults(response.gachaLog != null ? response.gachaLog.gachaResults : null);
			m_OnResponseLog.Call();
		}

		// チュートリアルのガチャの結果に決める. 応答で次の段階へ.
		public void Request_GachaDecide(Action onResponse)
		{
			m_OnResponseDecide = onResponse;
			NetworkQueueManager.Request(GachaRequest.Decide(new GachaRequestTypes.Decide(), OnResponse_GachaDecide));
			SingletonMonoBehaviour<GameSystem>.Inst.ConnectingIcon.Open();
		}

		private void OnResponse_GachaDecide(MeigewwwParam wwwParam)
		{
			GachaResponseTypes.Decide response = GachaResponse.Decide(wwwParam);
			if (response == null)
			{
				return;
			}
			if (response.GetResult() != WWWTypes.ResultCode.SUCCESS)
			{
				APIUtility.ShowErrorWindowOk(response.GetResult().ToMessageString());
				return;
			}
			// Advances the tutorial by one step, for example from GachaPlayed_NextIsGachaDecide to
			// GachaDecided_NextIsADVGachaAfterPlay.
			SingletonMonoBehaviour<GameSystem>.Inst.TutorialMng.ApplyNextTutorialSeq();
			m_OnResponseDecide.Call();
		}

		/// <summary>
		/// Maps the draw failures the caller can tell apart; any other code becomes Unknown.
		/// </summary>
		private static GachaDefine.eReturnGachaPlay ToReturn(WWWTypes.ResultCode code)
		{
			switch (code)
			{
				case WWWTypes.ResultCode.GACHA_OUT_OF_PERIOD: return GachaDefine.eReturnGachaPlay.GachaOutOfPeriod;
				case WWWTypes.ResultCode.GACHA_DRAW_LIMIT: return GachaDefine.eReturnGachaPlay.GachaDrawLimit;
				case WWWTypes.ResultCode.GEM_IS_SHORT: return GachaDefine.eReturnGachaPlay.GemIsShort;
				case WWWTypes.ResultCode.UNLIMITED_GEM_IS_SHORT: return GachaDefine.eReturnGachaPlay.UnlimitedGemIsShort;
				case WWWTypes.ResultCode.ITEM_IS_SHORT: return GachaDefine.eReturnGachaPlay.ItemIsShort;
				case WWWTypes.ResultCode.GACHA_STEP_DRAW_LIMIT: return GachaDefine.eReturnGachaPlay.GachaStepDrawLimit;
			}
			return GachaDefine.eReturnGachaPlay.Unknown;
		}

		private static List<Result> ToResults(WWWTypes.GachaResult[] src)
		{
			// A null array gives an empty list; otherwise the order follows the server array.
			return src == null ? new List<Result>() : new List<Result>(Array.ConvertAll(src, (WWWTypes.GachaResult r) => new Result(r)));
		}

		private static GachaData ToGachaData(WWWTypes.GachaList src)
		{
			WWWTypes.Gacha g = src.gacha;
			// Costs come from the gacha definition and play counts from the list entry that wraps
			// it. The type is a plain int cast, so a server value with no member still becomes an
			// eGachaType.
			return new GachaData
			{
				m_ID = g.id, m_Name = g.name, m_Type = (eGachaType)g.type, m_WonIsReset = g.wonReset != 0, m_WonLimit = g.wonLimit,
				m_Cost_Gem1 = g.gem1, m_Cost_Gem10 = g.gem10, m_Cost_First10 = g.first10, m_Cost_UnlimitedGem1 = g.unlimitedGem1, m_Cost_ItemID = g.itemId, m_Cost_ItemAmount = g.itemAmount,
				m_PlayNum_Gem1Total = src.gem1Total, m_PlayNum_Gem10Total = src.gem10Total, m_PlayNum_UnlimitedGem1Total = src.unlimitedGem1Total,
				m_PlayNum_UnlimitedGem1Daily = src.unlimitedGem1Daily, m_PlayNum_Item1Total = src.item1Total,
			};
		}

		private static StepGachaData ToStepGachaData(WWWTypes.GachaStepList src)
		{
			WWWTypes.GachaStep g = src.gachaStep;
			// reset is true when nonzero. m_StepCurrent comes from the list entry and m_StepMax
			// from the step definition.
			return new StepGachaData
			{
				m_ID = g.id, m_Name = g.name, m_IsReset = g.reset != 0, m_StepCurrent = src.step, m_StepMax = g.steps,
				m_Steps = Array.ConvertAll(g.gachaSteps, (WWWTypes.GachaOneStep s) => new StepGachaData.Step { m_Cost_LimitedGem = s.limitedGem, m_Cost_UnlimitedGem = s.unlimitedGem }),
			};
		}
	}
}
