/*
 * Base of the shop states: lists their IDs and keeps the ShopMain that created them.
 */
namespace Star
{
    /// <summary>
    /// ショップのステートの基底
    /// </summary>
    public abstract class ShopState : GameStateBase
    {
        public enum eStateID
        {
            Init,
            BuildBuy,
            BackToTop,
        }

        protected ShopMain m_Owner;

        public ShopState(ShopMain owner)
        {
            m_Owner = owner;
        }
    }
}
