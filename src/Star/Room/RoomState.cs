/*
 * Base of the room states: keeps the RoomMain that built it and names the Init and Main IDs.
 */
namespace Star
{
    /// <summary>
    /// ルームのステートの基底
    /// </summary>
    public abstract class RoomState : GameStateBase
    {
        public enum eStateID
        {
            Init,
            Main,
        }

        protected RoomMain m_Owner;

        public RoomState(RoomMain owner)
        {
            m_Owner = owner;
        }
    }
}
