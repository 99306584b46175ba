/*
 * Steps through a page string one tag at a time: each Parse call finds the next complete tag after
 * idx, looks its name up in the table built in the constructor, and lets that tag's handler
 * rewrite the text and move idx. ParseAll repeats this to the end and returns the rewritten text,
 * while ADVPlayer calls Parse one step at a time so it can stop at a wait.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Star.ADV
{
    /// <summary>
    /// ページ文字列のタグ解析. "<名前=引数,...>" の名前でタグを引き、idx をタグのすぐ後ろにして Analyze を呼ぶ.
    /// 表に無いタグ(<size=72> などのリッチテキスト)は文字列のまま残す.
    /// </summary>
    public class ADVParser
    {
        public enum EventType
        {
            event_text,
            event_strong,
            event_ruby,
            event_se,
            event_voice,
            event_wait,
            event_move,
            event_motion,
            event_waitmotion,
            event_emotion,
            event_pose,
            event_face,
            event_shake,
        }

        /// <summary>
        /// ルビ. 親文字の始まりと終わりの位置.
        /// </summary>
        public class RubyData
        {
            public string m_Text;
            public Vector2 m_StartPos;
            public Vector2 m_EndPos;
            public UnityEngine.UI.Text m_CalcText;     //位置を計算したテキスト

            public void Set(string text, Vector2 startPos, Vector2 endPos, UnityEngine.UI.Text calcText)
            {
                m_Text = text;
                m_StartPos = startPos;
                m_EndPos = endPos;
                m_CalcText = calcText;
            }
        }

        private UI.ADV.ADVTalkWindow m_TalkWindow;
        private Dictionary<string, ADVTextTag> m_Tags;

        public ADVParser(ADVPlayer player, UI.ADV.ADVTalkWindow talkWindow)
        {
            m_TalkWindow = talkWindow;
            // Names match exactly, including the slash of closing tags, so "</ruby>" finds the
            // entry "/ruby".
            m_Tags = new Dictionary<string, ADVTextTag>
            {
                { "ruby", new ADVTextRubyTag(player, this) },
                { "/ruby", new ADVTextRubyTagEnd(player, this) },
                { "strong", new ADVTextStrongTag(player, this) },
                { "/strong", new ADVTextStrongTagEnd(player, this) },
                { "se", new ADVTextSeTag(player, this) },
                { "voice", new ADVTextVoiceTag(player, this) },
                { "wait", new ADVTextWaitTag(player, this) },
                { "move", new ADVTextMoveTag(player, this) },
                { "waitmove", new ADVTextWaitMoveTag(player, this) },
                { "motion", new ADVTextMotionTag(player, this) },
                { "waitmotion", new ADVTextWaitMotionTag(player, this) },
                { "emotion", new ADVTextEmotionTag(player, this) },
                { "pose", new ADVTextPoseTag(player, this) },
                { "face", new ADVTextFaceTag(player, this) },
                { "shake", new ADVTextShakeTag(player, this) },
            };
        }

        public UI.ADV.ADVTalkWindow GetTalkWindow()
        {
            return m_TalkWindow;
        }

        /// <summary>
        /// 全部解析した文字列を返す
        /// </summary>
        /// <param name="isTapWaitWithTap">タップ待ちをとばすかどうか</param>
        public string ParseAll(string text, bool execTag, bool isTapWaitWithTap, UI.ADV.ADVCalcText calcTextObj, ref List<RubyData> rubyList)
        {
            int idx = 0;
            // The length is read again on each pass, because handlers may lengthen or shorten the
            // text.
            while (idx < text.Length)
            {
                Parse(ref text, ref idx, execTag, isTapWaitWithTap, calcTextObj, ref rubyList);
            }
            return text;
        }

        /// <summary>
        /// idx から次のタグ1つまで解析. タグが無ければ idx は末尾へ
        /// </summary>
        public void Parse(ref string text, ref int idx, bool execTag, bool isTapWaitWithTap, UI.ADV.ADVCalcText calcTextObj, ref List<RubyData> rubyList)
        {
            int start = text.IndexOf('<', idx);
            int end = (start < 0) ? -1 : text.IndexOf('>', start);
            // A string with no "<", or with a "<" that has no ">" after it, is treated as plain
            // text to the end.
            if (end < 0)
            {
                idx = text.Length;
                return;
            }

            // In "ab<wait=1>cd" from idx 0, start is 2 and end is 9, so the tag is "<wait=1>" and
            // idx becomes 10.
            string tag = text.Substring(start, end - start + 1);
            idx = end + 1;

            ADVTextTag textTag;
            // The name runs from after "<" to the first "=" or ">", so "<voice=a,b>" looks up
            // "voice"; an unknown name leaves the tag in the text.
            if (m_Tags.TryGetValue(tag.Substring(1, tag.IndexOfAny(new char[] { '=', '>' }) - 1), out textTag))
            {
                // A new event list is made for each tag and is not read after Analyze.
                List<EventType> evList = new List<EventType>();
                // One handler serves every tag of its name, so the skip flag is set again before
                // each call.
                textTag.SetTapWaitWithTapFlag(isTapWaitWithTap);
                textTag.Analyze(ref text, ref idx, ref evList, tag, execTag, calcTextObj, ref rubyList);
            }
        }
    }
}
