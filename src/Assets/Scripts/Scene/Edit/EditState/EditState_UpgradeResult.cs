/*
 * Shows the upgrade result after the Upgrade mix effect. The base class runs the flow, and this
 * class supplies the effect type, the child scene and the character list state to return to.
 * SetupUI passes the owner's UpgradeResult, stored by EditState_Upgrade, to the result UI.
 */
using Star.UI;
using Star.UI.Edit;

namespace Star
{
	/// <summary>
	/// 強化結果. 強化の演出のあと、強化前と後のレベルと経験値を出す. 閉じたら強化キャラリストへ.
	/// </summary>
	public class EditState_UpgradeResult : EditState_CharacterEditResultSceneBase
	{
		public EditState_UpgradeResult(EditMain owner) : base(owner) { }

		public override int GetStateID() { return EditMain.STATE_UPGRADE_RESULT; }
		protected override MixEffectScene.eMixType MixType { get { return MixEffectScene.eMixType.Upgrade; } }
		protected override SceneDefine.eChildSceneID ChildSceneID { get { return SceneDefine.eChildSceneID.UpgradeResultUI; } }
		protected override int ListStateID { get { return EditMain.STATE_CHARALIST_UPGRADE; } }

		protected override MenuUIBase SetupUI()
		{
			UpgradeResultUI ui = UIUtility.GetMenuComponent<UpgradeResultUI>(SceneDefine.CHILD_SCENE_INFOS[ChildSceneID].m_SceneName);
			if (ui != null)
			{
				// If the UI is not found, null is returned and Setup is skipped.
				ui.Setup(m_Owner.UpgradeResult);
			}
			return ui;
		}
	}
}
