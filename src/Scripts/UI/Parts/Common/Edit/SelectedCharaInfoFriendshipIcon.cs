/*
 * Shows one friendship icon as filled, empty or absent by switching two child objects on or off.
 */
using UnityEngine;

namespace Star.UI.Edit
{
    /// <summary>
    /// キャラ詳細画面用の友情ゲージ.
    /// </summary>
    public class SelectedCharaInfoFriendshipIcon : MonoBehaviour
    {
        public enum eState
        {
            Complete,
            NotComplete,
            NotExist,
        }

        [SerializeField] GameObject m_Complete = default;
        [SerializeField] GameObject m_NotComplete = default;

        public void Setup()
        {

        }

        public void Destroy()
        {

        }

        // 状態を設定する.
        public void SetState(eState state)
        {
            // Complete shows only the filled object and NotComplete shows only the empty one.
            // NotExist hides both, so an icon beyond the maximum friendship shows nothing.
            if (state == eState.Complete)
            {
                m_Complete.SetActive(true);
                m_NotComplete.SetActive(false);
            }
            else if (state == eState.NotComplete)
            {
                m_Complete.SetActive(false);
                m_NotComplete.SetActive(true);
            }
            else
            {
                m_Complete.SetActive(false);
                m_NotComplete.SetActive(false);
            }
        }
    }
}
