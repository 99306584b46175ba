/*
 * Writes the current and post-merge levels, each with its maximum, as padded text and sets
 * limit-break icons for both. It also plays the animation on the post-merge level text and reports
 * its state. GetAfterLevelText hands callers the post-merge text component directly.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace Star.UI
{
    //キャラクタの最大レベル表示
    public class SelectedCharaInfoLevelData : MonoBehaviour
    {

        //▲上が現在のレベル,下が合成後のレベル.
        [SerializeField] LimitBreakIcon m_BeforeLimitBreakIcon = default;
        [SerializeField] Text m_BeforeLevelText = default;
        [SerializeField] LimitBreakIcon m_AfterLimitBreakIcon = default;
        [SerializeField] Text m_AfterLevelText = default;
        [SerializeField] AnimUIPlayer m_AfterLevelTextAnim = default;

        public void Setup()
        {

		}

        /// <summary>
        /// 現在の最大レベルをセット
        /// </summary>
        public void SetBeforeLevel(int nowLevel, int maxLevel)
        {
            StringBuilder sb = new StringBuilder();
            sb.Length = 0;
            // Each number is right-aligned to three characters and the slash has spaces on both
            // sides, so 5 and 80 give "  5 /  80". Numbers longer than three digits are not cut.
            sb.Append($"{nowLevel.ToString().PadLeft(3)} / {maxLevel.ToString().PadLeft(3)}");
            m_BeforeLevelText.text = sb.ToString();
        }

        /// <summary>
        /// 最大レベルをセット
        /// </summary>
        public void SetAfterLevel(int nowLevel, int maxLevel)
        {
            if (m_AfterLevelText != null)
            {
                StringBuilder sb = new StringBuilder();
                sb.Length = 0;
                // Unlike the current level, no spaces surround the slash here, so 5 and 80 give "
                // 5/ 80".
                sb.Append($"{nowLevel.ToString().PadLeft(3)}/{maxLevel.ToString().PadLeft(3)}");
                m_AfterLevelText.text = sb.ToString();
            }
        }

        /// <summary>
		/// 合成後レベルの演出を再生する.
		/// </summary>
		public void PlayAfterLevelAnimation()
        {
            if (m_AfterLevelTextAnim != null)
            {
                m_AfterLevelTextAnim.PlayIn();
            }
        }

        /// <summary>
		/// 演出状態を取得する.
		/// </summary>
		public int GetAfterLevelAnimationState()
        {
            if (m_AfterLevelTextAnim != null)
            {
                return m_AfterLevelTextAnim.State;
            }
            // Returns -1 when no animation component is assigned.
            return -1;
        }

        /// <summary>
        /// 現在の限界突破状態を表示
        /// </summary>
        public void SetBeforeLimitBreakIconValue(int value)
        {
            // Each icon setter does nothing when its icon is not assigned, so a layout without
            // that icon can still call it.
            if (m_BeforeLimitBreakIcon != null)
            {
                m_BeforeLimitBreakIcon.SetValue(value);
            }
        }

        /// <summary>
        /// 限界突破状態を表示
        /// </summary>
        public void SetAfterLimitBreakIconValue(int value)
        {
            if (m_AfterLimitBreakIcon != null)
            {
                m_AfterLimitBreakIcon.SetValue(value);
            }
        }

        /// <summary>
        /// 合成後テキスト用のコンポーネントを参照する
        /// </summary>
        public Text GetAfterLevelText()
        {
            return m_AfterLevelText;
        }
    }
}
