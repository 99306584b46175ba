/*
 * Ends the shop in one update: it sets the next scene to Town and returns the base End state, so
 * the shop scene finishes.
 */
namespace Star
{
    /// <summary>
    /// ショップトップへ戻る. ショップのトップ画面は無いので、タウンへ
    /// </summary>
    public class ShopState_BackToTop : ShopState
    {
        public ShopState_BackToTop(ShopMain owner) : base(owner) { }

        public override int GetStateID()
        {
            return (int)eStateID.BackToTop;
        }

        public override int OnStateUpdate()
        {
            m_Owner.NextTransitSceneID = SceneDefine.eSceneID.Town;
            return (int)eState.End;
        }
    }
}
