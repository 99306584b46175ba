/*
 * Runs the startup login chain against the server and stores the login bonus, which is requested
 * separately. When the device has no stored UUID, Request_Login signs up first and saves the UUID
 * it receives. It then logs in, sets the session ID, and fetches all player data into the user
 * data manager and other managers. Each step starts only from the previous response. A failed step
 * shows an error dialog and reports false to the caller's callback, which ends the chain. The
 * login bonus request is a separate call, and its results are kept for the getters.
 */
using System;
using System.Collections.Generic;
using Galvitia;

namespace Star
{
	/// <summary>
	/// サーバーへのログイン. 端末のUUIDが無ければ登録し、ログインしてプレイヤーの全データを取得する.
	/// </summary>
	public class LoginManager
	{
		private Action<bool> m_OnComplete;

		// ログインボーナス. サインイン後に1度だけ取得する.
		private bool m_IsLoginBonusCall;
		private Action m_OnSuccessLoginBonus;
		private LoginBonus m_LoginBonusNormal;
		private LoginBonus[] m_LoginBonusEvents;
		private LoginBonusTotal m_LoginBonusTotal;

		public void Request_Login(Action<bool> onComplete)
		{
			// This callback is kept for the whole chain. IsSuccess and the final Getall handler
			// both report through it, so it must be set before any request is sent.
			m_OnComplete = onComplete;
			if (string.IsNullOrEmpty(LocalSaveData.Inst.UUID))
			{
				NetworkQueueManager.Request(PlayerRequest.Signup(new PlayerRequestTypes.Signup(), OnResponse_Signup));
			}
			else
			{
				Request_PlayerLogin();
			}
		}

		private void Request_PlayerLogin()
		{
			PlayerRequestTypes.Login param = new PlayerRequestTypes.Login();
			param.uuid = LocalSaveData.Inst.UUID;
			NetworkQueueManager.Request(PlayerRequest.Login(param, OnResponse_Login));
		}

		private void OnResponse_Signup(MeigewwwParam wwwParam)
		{
			PlayerResponseTypes.Signup response = PlayerResponse.Signup(wwwParam, ResponseCommon.DialogType.None);
			if (!IsSuccess(response))
			{
				return;
			}
			// The UUID is saved to the device before logging in, so a later launch logs in with it
			// instead of signing up again.
			LocalSaveData.Inst.UUID = response.uuid;
			LocalSaveData.Inst.Save();
			Request_PlayerLogin();
		}

		private void OnResponse_Login(MeigewwwParam wwwParam)
		{
			PlayerResponseTypes.Login response = PlayerResponse.Login(wwwParam, ResponseCommon.DialogType.None);
			if (!IsSuccess(response))
			{
				return;
			}
			NetworkQueueManager.SetSessionID(response.sessionId);
			NetworkQueueManager.Request(PlayerRequest.Getall(new PlayerRequestTypes.Getall(), OnResponse_Getall));
		}

		private void OnResponse_Getall(MeigewwwParam wwwParam)
		{
			PlayerResponseTypes.Getall response = PlayerResponse.Getall(wwwParam, ResponseCommon.DialogType.None);
			if (!IsSuccess(response))
			{
				return;
			}
			UserDataManager udm = SingletonMonoBehaviour<GameSystem>.Inst.UserDataMng;
			APIUtility.wwwToUserData(response.player, udm.UserData);
			APIUtility.wwwToUserData(response.managedCharacters, udm.UserCharaDatas);
			APIUtility.wwwToUserData(response.managedBattleParties, udm.UserBattlePartyDatas);
			// The item overload merges rather than replaces, so the list is cleared first to make
			// it match the server exactly.
			udm.UserItemDatas.Clear();
			APIUtility.wwwToUserData(response.itemSummary, udm.UserItemDatas);
			APIUtility.wwwToUserData(response.managedMasterOrbs, udm.UserMasterOrbDatas);
			udm.UserAdvData.SetOccurredAdvIDs(response.occurredAdvIds);
			GameSystem gameSystem = SingletonMonoBehaviour<GameSystem>.Inst;
			gameSystem.QuestMng.SaveResponse = response.questSaveResponse;
			gameSystem.QuestMng.SetClearedQuestIDs(response.clearedQuestIds);
			gameSystem.TutorialMng.SetTutorialSeq((eTutorialSeq)response.tutorialStep);
			APIUtility.wwwToUserData(response.managedSupports, udm.UserSupportPartyDatas);
			APIUtility.wwwToUserData(response.managedWeapons, udm.UserWeaponDatas);
			APIUtility.wwwToUserData(response.managedNamedTypes, udm.UserNamedDatas);
			WWWComUtil.SetTownBuildListKey(response.playerTowns, true);
			WWWComUtil.SetTownObjectListKey(response.playerTownFacilities, true);
			WWWComUtil.SetRoomObjectList(response.playerRoomObjects, true);
			WWWComUtil.SetRoomPlacementKey(response.playerRooms, true);
			WWWComUtil.SetFieldPartyListKey(response.playerFieldPartyMembers, true);
			// Marks that a login bonus fetch is due. IsLoginBonusCall reports true until
			// Request_LoginBonus clears the flag.
			m_IsLoginBonusCall = true;
			// Success is reported only after every table has been copied.
			m_OnComplete.Call(true);
		}

		// サインイン後、まだログインボーナスを取得していなければ true.
		public bool IsLoginBonusCall()
		{
			return m_IsLoginBonusCall;
		}

		public void Request_LoginBonus(Action onSuccess, bool isOpenConnectingIcon)
		{
			// The flag is cleared when the request is made, not when it succeeds, so a failed
			// bonus fetch does not set it again.
			m_IsLoginBonusCall = false;
			m_OnSuccessLoginBonus = onSuccess;
			NetworkQueueManager.Request(PlayerRequest.Loginbonus(new PlayerRequestTypes.Loginbonus(), OnResponse_LoginBonus));
			if (isOpenConnectingIcon)
			{
				SingletonMonoBehaviour<GameSystem>.Inst.ConnectingIcon.Open();
			}
		}

		private void OnResponse_LoginBonus(MeigewwwParam wwwParam)
		{
			PlayerResponseTypes.Loginbonus response = PlayerResponse.Loginbonus(wwwParam);
			// A null response returns without showing a dialog or calling the callback.
			if (response == null)
			{
				return;
			}
			if (response.GetResult() != WWWTypes.ResultCode.SUCCESS)
			{
				// On an error code the success callback is not called, and the previously stored
				// bonuses stay as they were.
				APIUtility.ShowErrorWindowOk(response.GetResult().ToMessageString(), null);
				return;
			}
			m_LoginBonusNormal = null;
			List<LoginBonus> events = new List<LoginBonus>();
			foreach (WWWTypes.Bonus b in response.bonuses)
			{
				LoginBonus bonus = new LoginBonus();
				bonus.m_ID = b.bonusId;
				bonus.m_DayIndex = b.dayIndex;
				bonus.m_Days = Array.ConvertAll(b.bonusDays, d => new LoginBonus.Day { m_IconID = d.iconId });
				// Type 0 is the normal bonus and any other type is an event. When there are
				// several type-0 entries, the last one wins.
				if (b.type == 0)
				{
					m_LoginBonusNormal = bonus;
				}
				else
				{
					events.Add(bonus);
				}
			}
			// When there are no events the field is null rather than an empty array, which
			// IsAvailableLoginBonus relies on.
			m_LoginBonusEvents = events.Count > 0 ? events.ToArray() : null;
			m_LoginBonusTotal = null;
			if (response.totalLoginBonusItems != null)
			{
				m_LoginBonusTotal = new LoginBonusTotal();
				m_LoginBonusTotal.m_Day = response.loginDays;
				// Example: the item {type 1, objId 0, amount 500} becomes a Gold present of 500,
				// because Gold is 1 in ePresentType.
				m_LoginBonusTotal.m_Presents = Array.ConvertAll(response.totalLoginBonusItems, i => new LoginBonusTotal.Present { m_PresentType = (GameDefine.ePresentType)i.type, m_PresentID = i.objId, m_Amount = i.amount });
			}
			m_OnSuccessLoginBonus.Call();
		}

		// 受け取ったログインボーナスがあるか(その日2回目の取得ではない).
		public bool IsAvailableLoginBonus()
		{
			// True when any of the three results was stored by the most recent successful bonus
			// response.
			return m_LoginBonusNormal != null || m_LoginBonusEvents != null || m_LoginBonusTotal != null;
		}

		public LoginBonus GetLoginBonusNormal()
		{
			return m_LoginBonusNormal;
		}

		public LoginBonus[] GetLoginBonusEvents()
		{
			return m_LoginBonusEvents;
		}

		public LoginBonusTotal GetLoginBonusTotal()
		{
			return m_LoginBonusTotal;
		}

		// 失敗は結果コードのメッセージを表示して終える.
		private bool IsSuccess(CommonResponse response)
		{
			// Only the signup, login and Getall handlers call this check, and it reports failure
			// through m_OnComplete.
			WWWTypes.ResultCode resultCode = response.GetResult();
			if (resultCode == WWWTypes.ResultCode.SUCCESS)
			{
				return true;
			}
			APIUtility.ShowErrorWindowOk(resultCode.ToMessageString(), null);
			m_OnComplete.Call(false);
			return false;
		}
	}
}
