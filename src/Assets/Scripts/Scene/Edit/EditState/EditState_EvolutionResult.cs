/*
 * Fills the shared result sequence with the evolution effect, the evolution result child scene and
 * the evolution list as the exit state. SetupUI hands the UI the EvolutionResult that
 * EditState_Evolution stored, and returns null while the UI is not found so the base retries.
 */
using Star.UI;
using Star.UI.Edit;

namespace Star
{
	/// <summary>
	/// 進化結果. 進化の演出のあと、進化前と後のキャラを出す. 閉じたら進化キャラリストへ.
	/// </summary>
	public class EditState_EvolutionResult : EditState_CharacterEditResultSceneBase
	{
		public EditState_EvolutionResult(EditMain owner) : base(owner) { }

		public override int GetStateID() { return EditMain.STATE_EVOLUTION_RESULT; }
		protected override MixEffectScene.eMixType MixType { get { return MixEffectScene.eMixType.Evolution; } }
		protected override SceneDefine.eChildSceneID ChildSceneID { get { return SceneDefine.eChildSceneID.EvolutionResultUI; } }
		protected override int ListStateID { get { return EditMain.STATE_CHARALIST_EVOLUTION; } }

		protected override MenuUIBase SetupUI()
		{
			EvolutionResultUI ui = UIUtility.GetMenuComponent<EvolutionResultUI>(SceneDefine.CHILD_SCENE_INFOS[ChildSceneID].m_SceneName);
			if (ui != null)
			{
				ui.Setup(m_Owner.EvolutionResult);
			}
			return ui;
		}
	}
}
