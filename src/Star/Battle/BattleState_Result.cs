/*
 * Sends the quest log to the server on entry, and reports STATE_FINAL from OnStateUpdate once the
 * response succeeds. Until then, and after a null or failing response, it keeps returning -1. On a
 * failure it shows an error window whose OK button moves to the town scene.
 */
namespace Star
{
	/// <summary>
	/// リザルト. 結果をサーバーに送り、成功なら終了へ. 失敗はエラーを出して街へ.
	/// </summary>
	public class BattleState_Result : BattleState
	{
		private int m_Next = -1;

		public BattleState_Result(BattleMain owner) : base(owner)
		{
		}

		public override int GetStateID()
		{
			return BattleMain.STATE_RESULT;
		}

		public override void OnStateEnter()
		{
			// Logs the result status before the request is sent.
			UnityEngine.Debug.LogFormat("[battle] {0}", SingletonMonoBehaviour<GameSystem>.Inst.QuestMng.GetResult().m_Status);
			SingletonMonoBehaviour<GameSystem>.Inst.QuestMng.Request_QuestLogSet(OnResponse_QuestLogSet);
		}

		public override int OnStateUpdate()
		{
			return m_Next;
		}

		private void OnResponse_QuestLogSet(Galvitia.MeigewwwParam wwwParam, PlayerResponseTypes.Questlogset param)
		{
			if (param == null)
			{
				return;
			}
			WWWTypes.ResultCode res = param.GetResult();
			if (res != WWWTypes.ResultCode.SUCCESS)
			{
				APIUtility.ShowErrorWindowOk(res.ToMessageString(), () => SingletonMonoBehaviour<SceneLoader>.Inst.TransitSceneAsync(SceneDefine.eSceneID.Town));
				return;
			}
			m_Next = BattleMain.STATE_FINAL;
		}
	}
}
