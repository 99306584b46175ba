/*
 * Each update checks whether the game system is ready. Once it is, the state opens the global UI,
 * starts the town BGM if it is not already playing, and closes the loading screen. It then waits
 * for the loading screen to finish closing before it moves to BuildBuy. Every other update returns
 * -1, which keeps the current state.
 */
namespace Star
{
    /// <summary>
    /// ショップの初期化. グローバルUIを開いてBGMを鳴らし、ローディングを閉じて建築物購入へ
    /// </summary>
    public class ShopState_Init : ShopState
    {
        private enum eStep
        {
            None = -1,
            First = 0,
            End,
        }

        private eStep m_Step = eStep.None;

        public ShopState_Init(ShopMain owner) : base(owner) { }

        public override int GetStateID()
        {
            return (int)eStateID.Init;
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
                    // While the system is missing or unavailable, the step stays at First and
                    // tries again on the next update.
                    if (GameSystem.Inst == null || GameSystem.Inst.IsAvailable() == false)
                        break;

                    GameSystem.Inst.GlobalUI.Open();

                    eSoundBgmListDB bgmId = TownUtility.GetTownBgmID();
                    // The check keeps the same BGM from restarting when it is already playing.
                    if (GameSystem.Inst.SoundMng.IsPlayingBGM(bgmId) == false)
                    {
                        GameSystem.Inst.SoundMng.PlayBGM(bgmId);
                    }

                    GameSystem.Inst.LoadingUI.Close();
                    m_Step = eStep.End;
                    break;

                // ローディング表示中は何もしない
                case eStep.End:
                    if (GameSystem.Inst.LoadingUI.IsComplete())
                    {
                        // Setting the step to None matches no case, so any later update returns -1
                        // instead of BuildBuy again.
                        m_Step = eStep.None;
                        return (int)eStateID.BuildBuy;
                    }
                    break;
            }
            return -1;
        }
    }
}
