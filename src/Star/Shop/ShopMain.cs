/*
 * Runs the shop scene as a state machine: Start queues Init, and ChangeState builds the state
 * object for the queued m_NextStateID, giving each state this owner. An ID with no case yields
 * null.
 */
namespace Star
{
    /// <summary>
    /// ショップ (建築物購入)
    /// </summary>
    public class ShopMain : GameStateMain
    {
        private void Start()
        {
            SetNextState((int)ShopState.eStateID.Init);
        }

        public override GameStateBase ChangeState(int stateID)
        {
            switch (m_NextStateID)
            {
                case (int)ShopState.eStateID.Init:
                    return new ShopState_Init(this);
                case (int)ShopState.eStateID.BuildBuy:
                    return new ShopState_BuildBuy(this);
                case (int)ShopState.eStateID.BackToTop:
                    return new ShopState_BackToTop(this);
                // eState.End belongs to the base machine and finishes the scene through
                // CommonState_Final.
                case (int)eState.End:
                    return new CommonState_Final(this);
            }
            return null;
        }
    }
}
