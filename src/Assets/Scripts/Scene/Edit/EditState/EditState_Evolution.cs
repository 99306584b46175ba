/*
 * Adds the evolution request to the shared character edit flow. OnStateEnter looks up the recipe
 * for the selected character's CharaID, and the UI's button sends it with that character's managed
 * ID. The response updates items, the character and gold, and records the character IDs before and
 * after for the result state.
 */
using Star.UI;
using Star.UI.Edit;

namespace Star
{
	/// <summary>
	/// 進化. キャラのレシピで進化を送り、成功したら進化前と後のキャラを EvolutionResult に残して進化結果へ.
	/// レシピの無いキャラはメッセージを出してキャラリストへ戻る.
	/// </summary>
	public class EditState_Evolution : EditState_CharacterEditSceneBase
	{
		private CharacterEvolutionListDB_Param m_Recipe;

		public EditState_Evolution(EditMain owner) : base(owner) { }

		public override int GetStateID() { return EditMain.STATE_EVOLUTION; }
		protected override SceneDefine.eChildSceneID ChildSceneID { get { return SceneDefine.eChildSceneID.EvolutionUI; } }
		protected override eSceneInfo SceneInfo { get { return eSceneInfo.Evolution; } }
		protected override int ListStateID { get { return EditMain.STATE_CHARALIST_EVOLUTION; } }
		protected override int ResultStateID { get { return EditMain.STATE_EVOLUTION_RESULT; } }

		public override void OnStateEnter()
		{
			base.OnStateEnter();
			UserCharacterData userCharaData = SingletonMonoBehaviour<GameSystem>.Inst.UserDataMng.GetUserCharaData(SingletonMonoBehaviour<GameSystem>.Inst.GlobalParam.SelectedCharaMngID);
			m_Recipe = SingletonMonoBehaviour<GameSystem>.Inst.DbMng.CharaEvolutionListDB.GetParamBySrcCharaID(userCharaData.Param.CharaID);
		}

		public override int OnStateUpdate()
		{
			// A recipe ID of 0 means no recipe: the message opens and the list state is returned
			// before the base update runs.
			if (m_Recipe.m_RecipeID == 0)
			{
				SingletonMonoBehaviour<GameSystem>.Inst.CmnMsgWindow.Open(CommonMessageWindow.eType.OK, eText_MessageDB.EvolutionNoRecipeTitle, eText_MessageDB.EvolutionNoRecipe);
				return ListStateID;
			}
			return base.OnStateUpdate();
		}

		protected override MenuUIBase SetupUI()
		{
			EvolutionUI ui = UIUtility.GetMenuComponent<EvolutionUI>(SceneDefine.CHILD_SCENE_INFOS[ChildSceneID].m_SceneName);
			if (ui != null)
			{
				ui.Setup(SingletonMonoBehaviour<GameSystem>.Inst.GlobalParam.SelectedCharaMngID);
				// Pressing the UI button sends the request; the state is not changed here.
				ui.OnClickButton += Request_Evolution;
			}
			return ui;
		}

		private void Request_Evolution()
		{
			PlayerRequestTypes.Characterevolution param = new PlayerRequestTypes.Characterevolution();
			param.managedCharacterId = SingletonMonoBehaviour<GameSystem>.Inst.GlobalParam.SelectedCharaMngID;
			param.recipeId = m_Recipe.m_RecipeID;

			Galvitia.MeigewwwParam wwwParam = PlayerRequest.Characterevolution(param, OnResponse_Evolution);
			// The request is queued and the connecting icon shown; OnResponse_Evolution runs when
			// the reply arrives.
			Galvitia.NetworkQueueManager.Request(wwwParam);
			SingletonMonoBehaviour<GameSystem>.Inst.ConnectingIcon.Open();
		}

		private void OnResponse_Evolution(Galvitia.MeigewwwParam wwwParam)
		{
			PlayerResponseTypes.Characterevolution response = PlayerResponse.Characterevolution(wwwParam);
			// CheckResult comes from the base class; when it fails, nothing is stored.
			if (!CheckResult(response))
			{
				return;
			}
			UserDataManager userDataMng = SingletonMonoBehaviour<GameSystem>.Inst.UserDataMng;
			// The character is looked up by the ID in the response, not by SelectedCharaMngID.
			UserCharacterData userCharaData = userDataMng.GetUserCharaData(response.managedCharacter.managedCharacterId);

			//　進化演出用の情報を保存
			EditMain.EvolutionResultData data = new EditMain.EvolutionResultData();
			data.m_CharaMngID = userCharaData.MngID;
			// Read before wwwToUserData overwrites the character, so this is the CharaID before
			// evolution; m_DestCharaID is read afterwards, e.g. before A, after B.
			data.m_SrcCharaID = userCharaData.Param.CharaID;

			//　受け取ったデータを保存
			APIUtility.wwwToUserData(response.itemSummary, userDataMng.UserItemDatas);
			APIUtility.wwwToUserData(response.managedCharacter, userCharaData);
			userDataMng.UserData.Gold = response.gold;

			data.m_DestCharaID = userCharaData.Param.CharaID;
			// EditState_EvolutionResult passes this to its UI.
			m_Owner.EvolutionResult = data;
		}
	}
}
