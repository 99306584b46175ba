/*
 * Hosts the training scene's state machine. Start queues the init state, and ChangeState builds
 * the init, main or shared final state from the pending state ID, returning null for any other ID.
 * On destroy it closes the low-order background and, when the next scene is the title, returns to
 * the title.
 */
using GameDefine;
using Star.UI.BackGround;

namespace Star
{
    public class TrainingMain : GameStateMain
    {
        public const int STATE_INIT = 0;
        public const int STATE_MAIN = 1;

		// UI情報
		public Star.UI.NPCCharaDisplayUI m_NpcUI;

		void Start()
		{
			// Runs on the first frame, so the init state is the first one built.
			SetNextState(STATE_INIT);
		}
        private void OnDestroy()
        {
			m_NpcUI = null;
        }

        protected override void Update()
        {
            base.Update();
        }

        public override GameStateBase ChangeState(int stateID)
        {
            switch (m_NextStateID)
            {
                case STATE_INIT://最初の読み込み、リソースのダウンロード等
                    {
                        return new TrainingState_Init(this);
                    }

                case STATE_MAIN:			// トレーニング本編
                    {
                        return new TrainingState_Main(this);
                    }
                case STATE_FINAL:			//終了
                    {
                        return new CommonState_Final(this);
                    }
            }

            // An ID with no case produces no state object.
            return null;
        }

        public override void Destroy()
        {
            // 暗転バックグラウンド削除
            GameSystem.Inst.BackGroundManager.Close(UIBackGroundManager.eBackGroundOrderID.Low);

            if (NextTransitSceneID == SceneDefine.eSceneID.Title)
            {
                // Only a title destination triggers this call; other scenes only close the
                // background.
                APIUtility.ReturnTitle(false); //タイトルに戻る
            }

        }
        public override bool IsCompleteDestroy()
        {
            // Reports completion immediately without waiting on anything started in Destroy.
            return true;
        }

    }
}
