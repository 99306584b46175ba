/*
 * Handles the upgrade screen; the base class does the child scene handling and uses the state IDs
 * given here. SetupUI shows the selected character, and the button sends a Characterupgrade
 * request with the chosen items. The request goes through NetworkQueueManager, and the connecting
 * icon is shown while it runs. The response handler checks the result and records the level and
 * experience before and after the server data is applied. It stores these in the owner's
 * UpgradeResult, which EditState_UpgradeResult passes to its UI.
 */
using System.Collections.Generic;
using Star.UI;
using Star.UI.Edit;

namespace Star
{
	/// <summary>
	/// 強化. 選んだ素材で強化を送り、成功したら強化前と後を UpgradeResult に残して強化結果へ.
	/// </summary>
	public class EditState_Upgrade : EditState_CharacterEditSceneBase
	{
		private UpgradeUI m_UI;

		public EditState_Upgrade(EditMain owner) : base(owner) { }

		public override int GetStateID() { return EditMain.STATE_UPGRADE; }
		protected override SceneDefine.eChildSceneID ChildSceneID { get { return SceneDefine.eChildSceneID.UpgradeUI; } }
		protected override eSceneInfo SceneInfo { get { return eSceneInfo.Upgrade; } }
		protected override int ListStateID { get { return EditMain.STATE_CHARALIST_UPGRADE; } }
		protected override int ResultStateID { get { return EditMain.STATE_UPGRADE_RESULT; } }

		protected override MenuUIBase SetupUI()
		{
			m_UI = UIUtility.GetMenuComponent<UpgradeUI>(SceneDefine.CHILD_SCENE_INFOS[ChildSceneID].m_SceneName);
			if (m_UI != null)
			{
				m_UI.Setup(SingletonMonoBehaviour<GameSystem>.Inst.GlobalParam.SelectedCharaMngID);
				m_UI.OnClickButton += Request_Upgrade;
			}
			return m_UI;
		}

		private void Request_Upgrade()
		{
			PlayerRequestTypes.Characterupgrade param = new PlayerRequestTypes.Characterupgrade();
			param.managedCharacterId = SingletonMonoBehaviour<GameSystem>.Inst.GlobalParam.SelectedCharaMngID;
			List<int> itemIDs = new List<int>();
			List<int> amounts = new List<int>();
			// ItemIDs and UseNums are parallel by index, and entries with a use count of 0 are
			// dropped. For example, ItemIDs [10, 11, 12] with UseNums [2, 0, 1] send itemIds [10,
			// 12] and amounts [2, 1].
			for (int i = 0; i < m_UI.ItemIDs.Count; i++)
			{
				if (m_UI.UseNums[i] > 0)
				{
					itemIDs.Add(m_UI.ItemIDs[i]);
					amounts.Add(m_UI.UseNums[i]);
				}
			}
			param.itemIds = itemIDs.ToArray();
			param.amounts = amounts.ToArray();

			Galvitia.MeigewwwParam wwwParam = PlayerRequest.Characterupgrade(param, OnResponse_Upgrade);
			Galvitia.NetworkQueueManager.Request(wwwParam);
			SingletonMonoBehaviour<GameSystem>.Inst.ConnectingIcon.Open();
		}

		private void OnResponse_Upgrade(Galvitia.MeigewwwParam wwwParam)
		{
			PlayerResponseTypes.Characterupgrade response = PlayerResponse.Characterupgrade(wwwParam);
			// On a failed result this returns early, so UpgradeResult keeps whatever value it had
			// before.
			if (!CheckResult(response))
			{
				return;
			}
			UserDataManager userDataMng = SingletonMonoBehaviour<GameSystem>.Inst.UserDataMng;
			UserCharacterData userCharaData = userDataMng.GetUserCharaData(response.managedCharacter.managedCharacterId);

			//　強化演出用の情報を保存
			EditMain.UpgradeResultData data = new EditMain.UpgradeResultData();
			data.m_CharaMngID = userCharaData.MngID;
			data.m_SuccessType = response.successType;
			// The before values must be read here, because wwwToUserData below writes into this
			// same userCharaData object.
			data.m_BeforeLv = userCharaData.Param.Lv;
			data.m_BeforeExp = userCharaData.Param.Exp;

			//　受け取ったデータを保存
			APIUtility.wwwToUserData(response.itemSummary, userDataMng.UserItemDatas);
			APIUtility.wwwToUserData(response.managedCharacter, userCharaData);
			userDataMng.UserData.Gold = response.gold;

			// The after values are read from the same object after the update, so the pair shows
			// the change the server applied.
			data.m_AfterLv = userCharaData.Param.Lv;
			data.m_AfterExp = userCharaData.Param.Exp;
			m_Owner.UpgradeResult = data;
		}
	}
}
