/*
 * Shows a character's friendship on a gauge, then asks Unity's layout system to rebuild a layout
 * group for 30 frames so the children settle. Three overloads take a data controller, a named type
 * or user named data. Each looks up friendship, experience and the friendship table ID through
 * GameSystem's data, then passes them to the (int, long, sbyte) overload. That overload applies
 * the gauge and sets the counter that Update counts down. The older (int, int, long) overload
 * draws icons and a next-experience value instead, and it sets the same counter.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Star.UI.Edit
{
    public class SelectedCharaInfoFriendship : SelectedCharaInfoHaveTitleField
    {
        [SerializeField] private FriendshipGauge m_FriendshipGauge = default;

        //友情度.
        [SerializeField] Text m_FriendshipText = default;
        [SerializeField] SelectedCharaInfoFriendshipIcon[] m_FriendshipIcons = default;
        [SerializeField] GameObject m_NextTextGameObject = default;
        [SerializeField] Text m_NextExpValue = default;
        [SerializeField]
        [Tooltip("レイアウト崩れが起こるため,子のレイアウト再計算を呼び出す際に必要.")]
        RectTransform m_LayoutGroupTransform = default;

        // 破綻防止用のカウンタ.
        int m_frame = 0;

        //-------------------------------------------------------------------

        /// <summary>
        /// 友情情報を登録
        /// </summary>
        public void SetFriendship(EquipWeaponCharacterDataController cdc)
        {
            if (cdc == null)
            {
                return;
            }
            SetFriendship(cdc.GetFriendship(), cdc.GetFriendshipExp(), SingletonMonoBehaviour<GameSystem>.Inst.DbMng.NamedListDB.GetParam(cdc.GetCharaNamedType()).m_FriendshipTableID);
        }

        /// <summary>
        /// 友情情報を登録.
        /// </summary>
        public void SetFriendship(eCharaNamedType charaNamed)
        {
            // Returns without drawing when GameSystem has no instance, since the user data lookup
            // needs it.
            if (SingletonMonoBehaviour<GameSystem>.Inst == null)
            {
                return;
            }
            SetFriendship(SingletonMonoBehaviour<GameSystem>.Inst.UserDataMng.GetUserNamedData(charaNamed));
        }

        //-------------------------------------------------------------------

        /// <summary>
        /// 友情情報を登録.
        /// </summary>
        public void SetFriendship(UserNamedData und)
        {
            if (SingletonMonoBehaviour<GameSystem>.Inst == null)
            {
                return;
            }
            if (und == null)
            {
                return;
            }
            NamedListDB_Param param = SingletonMonoBehaviour<GameSystem>.Inst.DbMng.NamedListDB.GetParam(und.NamedType);
            SetFriendship(und.FriendShip, und.FriendShipExp, param.m_FriendshipTableID);
        }
        /// <summary>
        /// 友情情報を登録.
        /// </summary>
        public void SetFriendship(int friendship, long exp, sbyte expTableID)
        {
            if (m_FriendshipGauge == null)
            {
                return;
            }
            m_FriendshipGauge.Apply(friendship, exp, expTableID);
            // Every gauge update is followed by thirty frames of rebuild requests; see Update.
            m_frame = 30;
        }

        /// <summary>
        /// 友情情報を登録.
        /// </summary>
        [Obsolete("旧仕様.")]
        public void SetFriendship(int friendship, int maxFriendship, long nextExp)
        {
            m_FriendshipText.text = friendship.ToString();

            // Each icon's state depends on its index. With maxFriendship 5, friendship 3 and seven
            // icons, indices 0–2 are Complete, 3–4 NotComplete and 5–6 NotExist.
            for (int i = 0; i < m_FriendshipIcons.Length; i++)
            {
                //最大友情度以上.
                if (maxFriendship <= i)
                {
                    m_FriendshipIcons[i].SetState(SelectedCharaInfoFriendshipIcon.eState.NotExist);
                }
                //満たす.
                else if (i < friendship)
                {
                    m_FriendshipIcons[i].SetState(SelectedCharaInfoFriendshipIcon.eState.Complete);
                }
                //満たしていない.
                else
                {
                    m_FriendshipIcons[i].SetState(SelectedCharaInfoFriendshipIcon.eState.NotComplete);
                }
            }

            bool active = false;

            // The next-experience value and its caption object show only when the value label
            // exists and nextExp is above zero. At zero or below, both are hidden.
            if (m_NextExpValue != null && 0 < nextExp)
            {
                active = true;
                m_NextExpValue.text = nextExp.ToString();
            }

            m_NextTextGameObject.SetActive(active);
            if (m_NextExpValue != null)
            {
                m_NextExpValue.gameObject.SetActive(active);
            }
            m_frame = 30;
        }

        // カウンタが入っているときは子の再レイアウトを呼ぶ.
        private void Update()
        {
            // While the counter is positive, each frame marks the layout group for rebuild and
            // takes one off, so a value of 30 asks for 30 rebuilds.
            if (0 < m_frame)
            {
                m_frame--;
                LayoutRebuilder.MarkLayoutForRebuild(m_LayoutGroupTransform);
            }
        }
    }
}
