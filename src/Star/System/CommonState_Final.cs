/*
 * A shared final state that asks the owning scene to destroy itself, waits until the scene reports
 * that destruction is complete, then picks the destination scene and starts the asynchronous
 * transition. If no destination was set and the global UI has a shortcut selected, the shortcut's
 * scene is used. The shortcut selection is cleared either way.
 */
namespace Star
{
	/// <summary>
	/// シーン共通の終了ステート. メインを破棄し、NextTransitSceneID のシーンへ遷移する.
	/// ショートカットが選ばれていて遷移先が未指定なら、そのショートカットのシーンへ.
	/// </summary>
	public class CommonState_Final : GameStateBase
	{
		private enum eStep
		{
			None = -1,
			First = 0,
			DestroyWait,
		}

		private GameStateMain m_Owner;
		private eStep m_Step = eStep.None;

		public CommonState_Final(GameStateMain owner)
		{
			m_Owner = owner;
		}

		public override int GetStateID()
		{
			return GameStateMain.STATE_FINAL;
		}

		public override void OnStateEnter()
		{
			m_Step = eStep.First;
		}

		public override int OnStateUpdate()
		{
			switch (m_Step)
			{
				case eStep.First:
					m_Owner.Destroy();
					m_Step = eStep.DestroyWait;
					break;

				case eStep.DestroyWait:
					if (m_Owner.IsCompleteDestroy())
					{
						Star.UI.Global.GlobalUI globalUI = SingletonMonoBehaviour<GameSystem>.Inst.GlobalUI;
						if (m_Owner.NextTransitSceneID == SceneDefine.eSceneID.None && globalUI.IsSelectedShortCut)
						{
							m_Owner.NextTransitSceneID = globalUI.GetShortCutTransitSceneID();
						}
						globalUI.ResetSelectedShortCut();
						SingletonMonoBehaviour<SceneLoader>.Inst.TransitSceneAsync(m_Owner.NextTransitSceneID);
						// Step None matches no case, so later updates do nothing while the
						// transition runs.
						m_Step = eStep.None;
					}
					break;
			}
			// This state never asks for another state; the scene change ends it.
			return -1;
		}
	}
}
