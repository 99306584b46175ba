/*
 * Runs the edit scene as a state machine. Start queues STATE_INIT, and ChangeState turns each
 * requested id into a new EditState object that receives this owner, so states share the list UI,
 * scroll value and result records held here. It also handles the party round trip with the server.
 * SavePartyData snapshots the battle parties into GlobalParam. Request_BattlePartySetAll checks
 * each party's cost against the player's limit, offers to roll over-cost parties back to that
 * snapshot, and then sends every party. The response handlers clear the dirty flag and run the
 * callback stored by the last request.
 */
namespace Star
{
	/// <summary>
	/// 編成シーンのメイン.
	/// </summary>
	public class EditMain : GameStateMain 
	{
		#region STATE
		/// <summary>
		///初期化待ち.
		/// </summary>
		public const int STATE_INIT = 0;
		/// <summary>
		/// 編成シーン選択.
		/// </summary>
		public const int STATE_EDIT_TOP = STATE_INIT + 1;
		/// <summary>
		/// 編成.
		/// </summary>
		public const int STATE_PARTY_EDIT = STATE_EDIT_TOP + 1;
		/// <summary>
		/// 編成キャラリスト.
		/// </summary>
		public const int STATE_CHARALIST_PARTY_EDIT = STATE_PARTY_EDIT + 1;

		/// <summary>
		/// サポート編成.
		/// </summary>
		public const int STATE_SUPPORT_EDIT = STATE_CHARALIST_PARTY_EDIT + 1;
		/// <summary>
		/// サポート編成キャラリスト.
		/// </summary>
		public const int STATE_CHARALIST_SUPPORT_EDIT = STATE_SUPPORT_EDIT + 1;

		/// <summary>
		/// メインキャラ装備
		/// </summary>
		public const int STATE_WEAPONLIST_EQUIP = STATE_CHARALIST_SUPPORT_EDIT + 1;

		/// <summary>
		/// 強化ベースキャラ編成.
		/// </summary>
		public const int STATE_MASTER_EQUIP = STATE_WEAPONLIST_EQUIP + 1;

		/// <summary>
		/// 強化キャラリスト.
		/// </summary>
		public const int STATE_CHARALIST_UPGRADE = STATE_MASTER_EQUIP + 1;
		/// <summary>
		/// 強化.
		/// </summary>
		public const int STATE_UPGRADE = STATE_CHARALIST_UPGRADE + 1;
		/// <summary>
		/// 強化結果.
		/// </summary>
		public const int STATE_UPGRADE_RESULT = STATE_UPGRADE + 1;

		/// <summary>
		/// 限界突破キャラリスト.
		/// </summary>
		public const int STATE_CHARALIST_LIMITBREAK = STATE_UPGRADE_RESULT + 1;
		/// <summary>
		/// 限界突破.
		/// </summary>
		public const int STATE_LIMITBREAK = STATE_CHARALIST_LIMITBREAK + 1;
		/// <summary>
		/// 限界突破結果.
		/// </summary>
		public const int STATE_LIMITBREAK_RESULT = STATE_LIMITBREAK + 1;

		/// <summary>
		/// 進化キャラリスト.
		/// </summary>
		public const int STATE_CHARALIST_EVOLUTION = STATE_LIMITBREAK_RESULT + 1;
		/// <summary>
		/// 進化.
		/// </summary>
		public const int STATE_EVOLUTION = STATE_CHARALIST_EVOLUTION + 1;
		/// <summary>
		/// 進化結果.
		/// </summary>
		public const int STATE_EVOLUTION_RESULT = STATE_EVOLUTION + 1;

		/// <summary>
		/// 強化・進化結果リストアップのキャラリスト.
		/// </summary>
		public const int STATE_CHARALIST_VIEW = STATE_EVOLUTION_RESULT + 1;

		/// <summary>
		/// Names a subset of the state ids, each member taking its constant's value. The constants
		/// count up from 0 for STATE_INIT to 17 for STATE_CHARALIST_VIEW, so, for example,
		/// LimitBreak is 12.
		/// </summary>
		public enum eState { Top = STATE_EDIT_TOP, MasterEquip = STATE_MASTER_EQUIP, LimitBreak = STATE_LIMITBREAK, LimitBreakResult = STATE_LIMITBREAK_RESULT }
		#endregion

		#region Member
		/// <summary>
		/// Base for the upgrade, limit-break and evolution result records; it carries the managed
		/// id of the character the result belongs to.
		/// </summary>
		public class EditAdditiveSceneResultData
		{
			/// <summary>
			/// Starts at -1 until a character is assigned.
			/// </summary>
			public long m_CharaMngID = -1;
		}
		/// <summary>
		/// 編成キャラ一覧を表示するためのバージョン.
		/// </summary>
		public Star.UI.Edit.CharaListUI CharaListUI
		{
			// Shared by every list state. A non-null value lets a state skip loading the child
			// scene, and OnDestroy clears it.
			set; get;
		}
		/// <summary>
		/// Xスクロール値.
		/// </summary>
		public float ScrollValue { set; get; }
		/// <summary>
		/// Upgrade result record, kept on the owner because ChangeState builds a fresh state object
		/// on every change.
		/// </summary>
		public EditMain.UpgradeResultData UpgradeResult;
		public class UpgradeResultData : EditMain.EditAdditiveSceneResultData
		{
			public int m_SuccessType;
			/// <summary>
			/// Level and experience before the upgrade; the After fields hold the same pair
			/// afterwards.
			/// </summary>
			public int m_BeforeLv;
			public long m_BeforeExp;
			public int m_AfterLv;
			public long m_AfterExp;
		}
		/// <summary>
		/// Limit-break result record, kept here so it survives state changes.
		/// </summary>
		public EditMain.LimitBreakResultData LimitBreakResult;
		public class LimitBreakResultData: EditMain.EditAdditiveSceneResultData {
			/// <summary>
			/// Values before limit break, paired with the After fields below.
			/// </summary>
			public int m_BeforeMaxLv;
			public int m_BeforeMaxUniqueSkillLv;
			public int[] m_BeforeMaxClassSkillLv;
			public int m_AfterMaxLv;
			public int m_AfterMaxUniqueSkillLv;
			public int[] m_AfterMaxClassSkillLv;
		}

		/// <summary>
		/// Evolution result record; both character ids start at -1 until set.
		/// </summary>
		public EditMain.EvolutionResultData EvolutionResult;
		public class EvolutionResultData: EditMain.EditAdditiveSceneResultData {
			public int m_SrcCharaID = -1;
			public int m_DestCharaID = -1;
		}

		/// <summary>
		/// 編成シーンで使用するマージパーティクルシーン.
		/// </summary>
		public MixEffectScene[] MixEffectScenes;
		/// <summary>
		/// パーティ編成完了.
		/// </summary>
		protected System.Action m_OnResultPartySetAllCallBack;
		/// <summary>
		/// Indices of the battle parties that went over the cost limit on the last
		/// Request_BattlePartySetAll; OnConfirmCostOver reverts exactly these.
		/// </summary>
		private System.Collections.Generic.List<int> overIdxs = new System.Collections.Generic.List<int>();
		#endregion

		#region Method
		/// <summary>
		/// Resets the horizontal scroll to 1 and queues STATE_INIT as the first state.
		/// </summary>
		void Start()
		{
			this.ScrollValue = 1f;
			this.SetNextState(STATE_INIT);
		}

		/// <summary>
		/// Drops the references to the list UI and the effect scenes; the effect scenes are torn
		/// down in Destroy.
		/// </summary>
		void OnDestroy()
		{
			this.CharaListUI = null;
			for(int i=0; i< MixEffectScenes.Length; ++i) {
				MixEffectScenes[i] = null;
			}
		}

		protected override void Update() {
			base.Update();
		}

		/// <summary>
		/// ステート変更リクエスト.
		/// </summary>
		/// <param name="stateID">ステートID.</param>
		public override GameStateBase ChangeState(int stateID)
		{
			// Selects by the pending m_NextStateID. Each change builds a new state object, so
			// per-state fields never carry over, and an id with no case yields null.
			switch(m_NextStateID)
			{
			case (STATE_INIT):				return new EditState_Init(this);
			case (STATE_EDIT_TOP):			return new EditState_EditTop(this);
			case (STATE_PARTY_EDIT):		return new EditState_PartyEdit(this);
			case (STATE_CHARALIST_PARTY_EDIT):return new EditState_CharaListPartyEdit(this);
			case (STATE_SUPPORT_EDIT):		return new EditState_SupportEdit(this);
			case (STATE_CHARALIST_SUPPORT_EDIT):	return new EditState_CharaListSupportEdit(this);
			case (STATE_MASTER_EQUIP):		return new EditState_MasterEquip(this);
			case (STATE_CHARALIST_UPGRADE):	return new EditState_CharaListUpgrade(this);			
			case (STATE_UPGRADE):			return new EditState_Upgrade(this);
			case (STATE_UPGRADE_RESULT):	return new EditState_UpgradeResult(this);
			case (STATE_CHARALIST_LIMITBREAK):	return new EditState_CharaListLimitBreak(this);
			case (STATE_LIMITBREAK): return new EditState_LimitBreak(this);
			case (STATE_LIMITBREAK_RESULT): return new EditState_LimitBreakResult(this);
			case (STATE_CHARALIST_EVOLUTION): return new EditState_CharaListEvolution(this);
			case (STATE_EVOLUTION): return new EditState_Evolution(this);
			case (STATE_EVOLUTION_RESULT): return new EditState_EvolutionResult(this);
			case (STATE_CHARALIST_VIEW):	return new EditState_CharaListView(this);
			case (GameStateMain.STATEID_FINAL):	return new CommonState_Final(this);
			}
			return null;
		}

		/// <summary>
		/// Scene teardown: closes the low-order background, unloads the Mix cue sheet, then
		/// destroys each effect scene.
		/// </summary>
		public override void	Destroy() {
			SingletonMonoBehaviour<GameSystem>.Inst.BackGroundManager.Close(Star.UI.BackGround.UIBackGroundManager.eBackGroundOrderID.Low);

			SingletonMonoBehaviour<GameSystem>.Inst.SoundMng.UnloadCueSheet(eSoundCueSheetDB.Mix);

			for(int i=0; i< MixEffectScenes.Length; ++i) {
				MixEffectScenes[i].Destroy();
			}
		}
		/// <summary>
		/// Reports completion at once, so teardown counts as finished as soon as Destroy returns.
		/// </summary>
		public override bool	IsCompleteDestroy()
		{
			return true;
		}

		/// <summary>
		/// パーティを保存する.
		/// </summary>
		public void SavePartyData()
		{
			// Replaces any earlier snapshot. Each party goes through Copy.DeepCopy and is stored
			// at the same index as in the live list, which the revert methods rely on.
			SingletonMonoBehaviour<GameSystem>.Inst.GlobalParam.SavedPartyData = new System.Collections.Generic.List<UserBattlePartyData>();
			for(int i=0; i<SingletonMonoBehaviour<GameSystem>.Inst.UserDataMng.UserBattlePartyDatas.Count; ++i)
			{
				SingletonMonoBehaviour<GameSystem>.Inst.GlobalParam.SavedPartyData.Add((UserBattlePartyData)Copy.DeepCopy(SingletonMonoBehaviour<GameSystem>.Inst.UserDataMng.UserBattlePartyDatas[i]));
			}
		}

		/// <summary>
		/// パーティを直前の保存した状態に戻す.
		/// </summary>
		public void RevertPartyData()
		{
			// Without a snapshot nothing changes. Otherwise each live party is replaced by the
			// saved entry at the same index, and the snapshot is cleared so a second call does
			// nothing.
			if(SingletonMonoBehaviour<GameSystem>.Inst.GlobalParam.SavedPartyData != null)
			{
				for(int i=0; i<SingletonMonoBehaviour<GameSystem>.Inst.GlobalParam.SavedPartyData.Count; ++i)
				{
					RevertBattlePartyData(i);
				}
				SingletonMonoBehaviour<GameSystem>.Inst.GlobalParam.SavedPartyData = null;
			}
		}

		/// <summary>
		/// Restores only the listed indices, as used after a cost-over confirmation; does nothing
		/// when no snapshot exists.
		/// </summary>
		private void RevertBattlePartyData(System.Collections.Generic.List<int> partyIndices)
		{
			if (SingletonMonoBehaviour<GameSystem>.Inst.GlobalParam.SavedPartyData != null)
			{
				for (int i=0; i<partyIndices.Count; ++i)
				{
					RevertBattlePartyData(partyIndices[i]);
				}
			}
		}

		private void RevertBattlePartyData(int partyIndex)
		{
			// Precondition: partyIndex is valid in both the live list and the saved list, which
			// holds while the party count matches the one seen by SavePartyData.
			SingletonMonoBehaviour<GameSystem>.Inst.UserDataMng.UserBattlePartyDatas[partyIndex] = SingletonMonoBehaviour<GameSystem>.Inst.GlobalParam.SavedPartyData[partyIndex];
		}

		/// <summary>
		/// パーティ送信.
		/// </summary>
		public void Request_BattlePartySetAll(System.Action callback)
		{
			// Stored so that both the cost-over retry and the response handler can reach it; any
			// later request overwrites it.
			m_OnResultPartySetAllCallBack = callback;
			UserDataManager udm = SingletonMonoBehaviour<GameSystem>.Inst.UserDataMng;
			System.Collections.Generic.List<UserBattlePartyData> parties = SingletonMonoBehaviour<GameSystem>.Inst.UserDataMng.UserBattlePartyDatas;

			// コストのチェック.
			overIdxs = new System.Collections.Generic.List<int>();
			// Example: with a cost limit of 100 and party totals of 80, 120 and 130, indices 1 and
			// 2 are collected.
			for (int i=0; i<parties.Count; ++i)
			{
				int partyCost = EditUtility.CalcPartyTotalCostAt(i);
				if (partyCost > udm.UserData.PartyCost)
				{
					overIdxs.Add(i);
				}
			}
			// Any party over the limit stops the send. A yes/no window lists those party names one
			// per line, and OnConfirmCostOver decides what happens next.
			if (overIdxs.Count > 0)
			{
				System.Text.StringBuilder sb = new System.Text.StringBuilder();
				for (int i=0; i<overIdxs.Count; ++i)
				{
					if (i != 0)
					{
						sb.Append("\n");
					}
					sb.Append(parties[overIdxs[i]].PartyName);
				}
				SingletonMonoBehaviour<GameSystem>.Inst.CmnMsgWindow.Open(UI.CommonMessageWindow.eType.YES_NO,
					SingletonMonoBehaviour<GameSystem>.Inst.DbMng.GetTextMessage(eText_MessageDB.PartyCostOverTitle),
					SingletonMonoBehaviour<GameSystem>.Inst.DbMng.GetTextMessage(eText_MessageDB.PartyCostOver),
					sb.ToString(),
					OnConfirmCostOver);
				return;
			}

			// Builds one payload entry per party in list order: its managed id, its name, and
			// parallel character and weapon id arrays sized by the party's slot count.
			PlayerRequestTypes.Battlepartysetall param = new PlayerRequestTypes.Battlepartysetall();
			param.battlePartyMembers = new WWWTypes.PlayerBattlePartyMember[parties.Count];

			for (int i = 0; i < param.battlePartyMembers.Length; i++)
			{
				UserBattlePartyData data = parties[i];

				param.battlePartyMembers[i] = new WWWTypes.PlayerBattlePartyMember();
				param.battlePartyMembers[i].managedBattlePartyId = data.MngID;
				param.battlePartyMembers[i].name = data.PartyName;

				int num = data.GetSlotNum();
				param.battlePartyMembers[i].managedCharacterIds = new long[num];
				param.battlePartyMembers[i].managedWeaponIds = new long[num];
				for (int j = 0; j < num; j++)
				{
					param.battlePartyMembers[i].managedCharacterIds[j] = data.GetMemberAt(j);
					param.battlePartyMembers[i].managedWeaponIds[j] = data.GetWeaponAt(j);
				}
			}

			// Queues the request with OnResponse_BattlePartySetAll as its handler and shows the
			// connecting icon.
			Galvitia.MeigewwwParam wwwParam = PlayerRequest.Battlepartysetall(param, OnResponse_BattlePartySetAll);
			Galvitia.NetworkQueueManager.Request(wwwParam);

			SingletonMonoBehaviour<GameSystem>.Inst.ConnectingIcon.Open();
		}

		/// <summary>
		/// サポートパーティ送信.
		/// </summary>
		public void Request_SupportPartySetAll(System.Action callback)
		{
			// Unlike the battle-party send, there is no cost check here; each support party's id
			// arrays are assigned to the payload directly.
			m_OnResultPartySetAllCallBack = callback;
			System.Collections.Generic.List<UserSupportPartyData> parties = SingletonMonoBehaviour<GameSystem>.Inst.UserDataMng.UserSupportPartyDatas;

			PlayerRequestTypes.Supportsetall param = new PlayerRequestTypes.Supportsetall();
			param.managedSupports = new WWWTypes.PlayerSupport[parties.Count];
			for (int i = 0; i < param.managedSupports.Length; i++)
			{
				param.managedSupports[i] = new WWWTypes.PlayerSupport();
				param.managedSupports[i].managedSupportId = parties[i].MngID;
				param.managedSupports[i].name = parties[i].PartyName;
				param.managedSupports[i].managedCharacterIds = parties[i].CharaMngIDs;
				param.managedSupports[i].managedWeaponIds = parties[i].WeaponMngIDs;
			}

			Galvitia.MeigewwwParam wwwParam = PlayerRequest.Supportsetall(param, OnResponse_SupportPartySetAll);
			Galvitia.NetworkQueueManager.Request(wwwParam);

			SingletonMonoBehaviour<GameSystem>.Inst.ConnectingIcon.Open();
		}

		private void OnConfirmCostOver(int btn)
		{
			// Yes rolls the over-cost parties back to the snapshot and retries, which runs the
			// cost check again. Any other button cancels the send and resets the selected
			// shortcut.
			if (btn == 0)	// 0:はい
			{
				RevertBattlePartyData(overIdxs);
				Request_BattlePartySetAll(m_OnResultPartySetAllCallBack);
			}
			else
			{
				SingletonMonoBehaviour<GameSystem>.Inst.GlobalUI.ResetSelectedShortCut();
			}
		}

		private void OnResponse_SupportPartySetAll(Galvitia.MeigewwwParam wwwParam)
		{
			PlayerResponseTypes.Supportsetall response = PlayerResponse.Supportsetall(wwwParam, ResponseCommon.DialogType.None);
			// With no parsed response, the method returns without touching the dirty flag or
			// calling the callback.
			if (response == null)
			{
				return;
			}

			WWWTypes.ResultCode result = response.GetResult();
			// A non-success code shows an error window and leaves the dirty flag and the callback
			// untouched.
			if (result != WWWTypes.ResultCode.SUCCESS)
			{
				APIUtility.ShowErrorWindowOk(ResultExtension.ToMessageString(result));
				return;
			}

			SingletonMonoBehaviour<GameSystem>.Inst.GlobalParam.IsDirtyPartyEdit = false;
			Action_Ext.Call(m_OnResultPartySetAllCallBack);
		}

		private void OnResponse_BattlePartySetAll(Galvitia.MeigewwwParam wwwParam)
		{
			PlayerResponseTypes.Battlepartysetall response = PlayerResponse.Battlepartysetall(
				wwwParam,
				ResponseCommon.DialogType.None
				);
			if (response == null)
			{
				return;
			}

			// 汎用エラー処理
			WWWTypes.ResultCode result = response.GetResult();
			if(result != WWWTypes.ResultCode.SUCCESS)
			{
				APIUtility.ShowErrorWindowOk(ResultExtension.ToMessageString(result));
				return;
			}

			// On success, the dirty flag is cleared before the snapshot comparison.
			GameGlobalParameter param = SingletonMonoBehaviour<GameSystem>.Inst.GlobalParam;
			param.IsDirtyPartyEdit = false;

			// 初めてウェポンをつけたのか確認
			if (param.SavedPartyData != null)
			{
				for (int i=0; i<param.SavedPartyData.Count; ++i)
				{
					bool anySet = false;
					UserBattlePartyData newData = SingletonMonoBehaviour<GameSystem>.Inst.UserDataMng.GetUserBattlePartyData(param.SavedPartyData[i].MngID);
					if (newData != null)
					{
						// Assumes the live weapon array is at least as long as the saved one.
						for (int j=0; j<param.SavedPartyData[i].WeaponMngIDs.Length; ++j)
						{
							if (param.SavedPartyData[i].WeaponMngIDs[j] != newData.WeaponMngIDs[j])
							{
								anySet = true;
								break;
							}
						}
					}
					if (anySet)
					{
						// ミッション解放処理
						MissionManager.UnlockAction(eXlsMissionSeg.Edit, eXlsMissionEditFuncType.WeaponEquipment);
						break;
					}
				}
			}

			// Runs whether or not a mission was unlocked.
			Action_Ext.Call(m_OnResultPartySetAllCallBack);
		}
		#endregion
	}
}
