using System;
using Galvitia;

namespace Star
{
	/// <summary>
	/// サーバーへのログイン. 端末のUUIDが無ければ登録し、ログインしてプレイヤーの全データを取得する.
	/// </summary>
	public class LoginManager
	{
		private Action<bool> m_OnComplete;

		public void Request_Login(Action<bool> onComplete)
		{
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
			udm.UserItemDatas.Clear();
			APIUtility.wwwToUserData(response.itemSummary, udm.UserItemDatas);
			APIUtility.wwwToUserData(response.managedMasterOrbs, udm.UserMasterOrbDatas);
			APIUtility.wwwToUserData(response.managedSupports, udm.UserSupportPartyDatas);
			APIUtility.wwwToUserData(response.managedWeapons, udm.UserWeaponDatas);
			APIUtility.wwwToUserData(response.managedNamedTypes, udm.UserNamedDatas);
			m_OnComplete.Call(true);
		}

		// 失敗は結果コードのメッセージを表示して終える.
		private bool IsSuccess(CommonResponse response)
		{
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
