/*
 * Keeps returning m_NextState until the back handler sets it to STATE_FINAL. A normal back press
 * also sets the next scene to Town; a shortcut press leaves NextTransitSceneID as it is.
 */
namespace Star
{
	/// <summary>
	/// トレーニング本編. (トレーニング画面は無いので) 戻るボタンでタウンへ、ショートカットでその画面へ.
	/// </summary>
	public class TrainingState_Main : TrainingState
	{
		public TrainingState_Main(TrainingMain owner) : base(owner) { }

		public override int GetStateID()
		{
			return TrainingMain.STATE_MAIN;
		}

		public override void OnStateEnter()
		{
			// The back handler is registered each time the state is entered.
			SingletonMonoBehaviour<GameSystem>.Inst.GlobalUI.SetBackButtonCallBack(this.OnClickBackButton);
		}

		public override int OnStateUpdate()
		{
			return this.m_NextState;
		}

		protected override void OnClickBackButton(bool isCallFromShortCut)
		{
			base.OnClickBackButton(isCallFromShortCut);
			if (isCallFromShortCut == false)
			{
				this.m_Owner.NextTransitSceneID = SceneDefine.eSceneID.Town;
			}
			this.m_NextState = TrainingMain.STATE_FINAL;
		}
	}
}
