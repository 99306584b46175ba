/*
 * Turns inline tags in ADV dialogue text into effects and strips each tag out of the string. The
 * effects are rich-text size markup, ruby position records, sound and voice playback, waits,
 * stand-picture moves, motions, emotions, poses, faces and screen shakes. A caller passes the
 * text, an index sitting just past the tag, and the tag string; handlers edit text and idx by ref
 * so scanning can resume at the returned idx. The base Analyze is a template:
 * IsExecuteAnalyzeGeneral gates AnalyzeProcess, and AnalyzeEndProcess runs afterwards either way,
 * by default deleting the tag. Most subclasses replace Analyze outright, read values between '=',
 * ',' and '>', act only when execTag is set on a begin tag, then delete the tag and report through
 * the bool result whether an event occurred.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Star.ADV
{
    /// <summary>
    /// テキストタグベースクラス
    /// </summary>
    public class ADVTextTag
    {
        /// <summary>
        /// タグ種別
        /// </summary>
        public enum eTagType
        {
            Error = 0,	//タグ以外ならerror

            OneShotAction = 1,  //単発タグ
            RangeBegin = 2,     //範囲タグ　開始
            RangeEnd = 3,       //範囲タグ　終了
        };

        //================================================
        //メンバー変数
        //================================================

        protected ADVPlayer m_Player = null;
        /// <summary>
        /// Used by the ruby tag to re-parse text prefixes and by the wait tag to reach the talk
        /// window.
        /// </summary>
        protected ADVParser m_ParentParser = null;

        /// <summary>
        /// Field initializers run before the constructor body, so these defaults are replaced by
        /// the constructor arguments on every construction.
        /// </summary>
        protected ADVParser.EventType m_EventType = ADVParser.EventType.event_text;
        protected eTagType m_TagType = eTagType.Error;

        /// <summary>
        /// Starts false on each construction and changes only through SetTapWaitWithTapFlag;
        /// ADVTextMoveTag tests it ahead of execTag.
        /// </summary>
        protected bool m_IsTapWaitWithTap = false;          //タップ待ちを（タップする度に）とばすかどうか

        /// <summary>
        /// Protected, so tags are only created through subclasses, each fixing its event type and
        /// tag type here.
        /// </summary>
        protected ADVTextTag(ADVPlayer player, ADVParser parentParser, ADVParser.EventType eventType, eTagType tagType)
        {
            m_Player = player;
            m_ParentParser = parentParser;

            m_EventType = eventType;
            m_TagType = tagType;

            m_IsTapWaitWithTap = false;
        }

        /// <summary>
        /// タグ文字列を解析
        /// </summary>
        /// <param name="text">アナライズ対象の文字列</param>
        /// <param name="idx">文字列要素のインデックス</param>
        /// <param name="evList">発生したイベント格納</param>
        /// <param name="tag">ひっかかったタグ文字列</param>
        /// <param name="execTag">タグ制御を実行するかどうか</param>
        /// <param name="calcTextObj">計算用テキストオブジェクト</param>
        /// <returns>true:イベントが発生した</returns>
        virtual public bool Analyze(ref string text, ref int idx, ref List<ADVParser.EventType> evList, string tag, bool execTag, UI.ADV.ADVCalcText calcTextObj, ref List<ADVParser.RubyData> rubyList)
        {
            // The gate decides only whether AnalyzeProcess runs; AnalyzeEndProcess runs
            // regardless, so a skipped tag is still removed by default while the result stays
            // false.
            bool eventOccurred = false;
            if(IsExecuteAnalyzeGeneral(ref text, ref idx, ref evList, tag, execTag, calcTextObj, ref rubyList)){
                eventOccurred = AnalyzeProcess(ref text, ref idx, ref evList, tag, execTag, calcTextObj, ref rubyList);
            }

            AnalyzeEndProcess(ref text, ref idx, ref evList, tag, execTag, calcTextObj, ref rubyList);

            return eventOccurred;
        }

        /// <summary>
        /// 共通のAnalyze()を実行するかどうかの判定
        /// </summary>
        virtual public bool IsExecuteAnalyzeGeneral(ref string text, ref int idx, ref List<ADVParser.EventType> evList, string tag, bool execTag, UI.ADV.ADVCalcText calcTextObj, ref List<ADVParser.RubyData> rubyList)
        {
            // By default the effect runs only when the caller asked for tags to be executed;
            // overrides may ignore execTag (strong tags) or test other inputs (ruby tag).
            return execTag;
        }
        /// <summary>
        /// アナライズ後処理
        /// </summary>
        virtual public void AnalyzeEndProcess(ref string text, ref int idx, ref List<ADVParser.EventType> evList, string tag, bool execTag, UI.ADV.ADVCalcText calcTextObj, ref List<ADVParser.RubyData> rubyList)
        {
            // Assumes idx sits just past the tag's closing character: removes tag.Length
            // characters before it and moves idx back to where the tag began.
            DeleteTag(ref text, ref idx, tag.Length);
        }
        /// <summary>
        /// アナライズ処理
        /// </summary>
        virtual public bool AnalyzeProcess(ref string text, ref int idx, ref List<ADVParser.EventType> evList, string tag, bool execTag, UI.ADV.ADVCalcText calcTextObj, ref List<ADVParser.RubyData> rubyList)
        {
            // The base tag has no effect and reports no event; subclasses put their work here.
            return false;
        }
        /// <summary>
        /// パラメータをパースして返す
        /// </summary>
        protected List<string> ParseTag(string tag)
        {
            // Splits a tag such as '<name=a,b,c>' into its values: the text before the first '='
            // is dropped, each piece ending at ',' is collected, and the last piece is taken up to
            // '>'.
            List<string> parameters = new List<string>();

            string work = tag;
            int tagidx = -1;
            string next = "=";

            // tagidx is assigned before the || test, so it always reflects the current search.
            // Trace for '<move=x,left,1.0,SlowIn>': '=' at 5 is skipped, then 'x', 'left' and
            // '1.0' end at commas; with no comma left next becomes '>' and 'SlowIn' is added; the
            // next '>' search fails with next already '>', ending the loop with four entries.
            while (0 <= (tagidx = work.IndexOf(next)) || next != ">")
            {
                // The current separator is exhausted, so switch to reading the final piece. When
                // the tag has no '=', this jumps straight from '=' to '>', so '<name>' yields the
                // single entry '<name'.
                if (tagidx < 0)
                {
                    next = ">";
                }
                else
                {
                    // The text before '=' is the tag name, not a value, so it is never collected.
                    if (next != "=")
                    {
                        parameters.Add(work.Substring(0, tagidx));
                    }

                    //タグ文字列を除去
                    work = work.Remove(0, tagidx + 1);

                    // After '=' the separator becomes ',' and turns to '>' only once no comma
                    // remains; a tag without '>' returns only the comma-ended pieces, so '<a=x,y'
                    // gives just 'x'.
                    if (next == "=")
                    {
                        next = ",";
                    }
                }
            }

            return parameters;
        }

        /// <summary>
        /// タグ文字列削除
        /// </summary>
        protected void DeleteTag(ref string text, ref int idx, int charNum)
        {
            // Example: text 'abc<wait=1.5>def' with idx 13 and a 10-character tag; Remove(3, 10)
            // leaves 'abcdef' and idx becomes 3, so scanning resumes at 'd'. idx must be at least
            // charNum and within the text, or Remove throws ArgumentOutOfRangeException.
            text = text.Remove(idx - charNum, charNum);
            idx = idx - charNum;
            // Keeps idx no larger than the shortened text's length.
            if (idx > text.Length)
            {
                idx = text.Length;
            }
        }

        /// <summary>
        /// タップ待ちをとばすかどうか設定
        /// </summary>
        public void SetTapWaitWithTapFlag(bool flag)
        {
            // Among these tags only ADVTextMoveTag reads the flag, making the character jump to
            // its destination instead of animating there.
            m_IsTapWaitWithTap = flag;
        }


        /// <summary>
        /// イベントタイプ取得
        /// </summary>
        public ADVParser.EventType GetEventType()
        {
            return m_EventType;
        }

        /// <summary>
        /// タグタイプ取得
        /// </summary>
        public eTagType GetTagType()
        {
            return m_TagType;
        }
    }

    /// 範囲タグ
    public class ADVTextRangeTagBase : ADVTextTag
    {
        /// <summary>
        /// Only RangeEnd counts as an end tag; OneShotAction and Error are treated as begin tags.
        /// </summary>
        protected ADVTextRangeTagBase(ADVPlayer player, ADVParser parentParser, ADVParser.EventType eventType, eTagType tagType) : base(player, parentParser, eventType, tagType)
        {
            m_IsEndTag = (tagType == eTagType.RangeEnd) ? true : false;
        }
        /// <summary>
        /// Works the other way round: the flag picks the tag type, true giving RangeEnd and false
        /// RangeBegin.
        /// </summary>
        protected ADVTextRangeTagBase(ADVPlayer player, ADVParser parentParser, ADVParser.EventType eventType, bool isEndTag) : base(player, parentParser, eventType, isEndTag?eTagType.RangeEnd:eTagType.RangeBegin)
        {
            m_IsEndTag = isEndTag;
        }

        /// <summary>
        /// Declared after the constructors, but its initializer still runs first, so the
        /// constructor's assignment is the value that remains. Subclasses test it to skip effects
        /// for end tags.
        /// </summary>
        protected bool m_IsEndTag = false;
    }

    /// <summary>
    /// 太字タグ
    /// </summary>
    public class ADVTextStrongTagBase : ADVTextRangeTagBase
    {
        /// <summary>
        /// Both the begin and end strong tags carry event_strong.
        /// </summary>
        protected ADVTextStrongTagBase(ADVPlayer player, ADVParser parentParser,bool isEndTag) : base(player, parentParser, ADVParser.EventType.event_strong, isEndTag)
        {
        }
        /// <summary>
        /// Runs AnalyzeProcess even when execTag is false, so the size markup is inserted whether
        /// or not tag effects are executed.
        /// </summary>
        override public bool IsExecuteAnalyzeGeneral(ref string text, ref int idx, ref List<ADVParser.EventType> evList, string tag, bool execTag, UI.ADV.ADVCalcText calcTextObj, ref List<ADVParser.RubyData> rubyList)
        {
            return true;
        }

        /// <summary>
        /// Left empty because AnalyzeProcess already deleted the tag and moved idx past the
        /// inserted markup; deleting tag.Length characters again would cut into that markup or the
        /// preceding text.
        /// </summary>
        override public void AnalyzeEndProcess(ref string text, ref int idx, ref List<ADVParser.EventType> evList, string tag, bool execTag, UI.ADV.ADVCalcText calcTextObj, ref List<ADVParser.RubyData> rubyList)
        {
            //何もしない
        }
    }

    /// <summary>
    /// 太字タグ
    /// </summary>
    public class ADVTextStrongTag : ADVTextStrongTagBase
    {
        public ADVTextStrongTag(ADVPlayer player, ADVParser parentParser) : base(player, parentParser,false)
        {}

        override public bool AnalyzeProcess(ref string text, ref int idx, ref List<ADVParser.EventType> evList, string tag, bool execTag, UI.ADV.ADVCalcText calcTextObj, ref List<ADVParser.RubyData> rubyList)
        {
            //タグを除去
            DeleteTag(ref text, ref idx, tag.Length);

            //太字タグを入れる
            string work = "<size=72>";
            // Replaces the tag with a Unity rich-text size opening tag at the tag's old start; idx
            // then moves past it so the caller continues after the markup instead of reading it
            // again as a tag.
            text = text.Insert(idx, work);
            idx += work.Length;

            // Only the begin tag records this event; the end tag adds nothing to evList.
            evList.Add(ADVParser.EventType.event_strong);

            return true;
        }
    }

    /// <summary>
    /// 太字終了タグ
    /// </summary>
    public class ADVTextStrongTagEnd : ADVTextStrongTagBase
    {
        public ADVTextStrongTagEnd(ADVPlayer player, ADVParser parentParser) : base(player, parentParser, true)
        {}

        /// <summary>
        /// Replaces the whole template, so it runs regardless of execTag: the closing markup is
        /// always inserted, pairing with the opening one the begin tag always inserts.
        /// </summary>
        override public bool Analyze(ref string text, ref int idx, ref List<ADVParser.EventType> evList, string tag, bool execTag, UI.ADV.ADVCalcText calcTextObj, ref List<ADVParser.RubyData> rubyList)
        {
            //タグを除去
            DeleteTag(ref text, ref idx, tag.Length);

            // Same pattern as the begin tag: delete the tag, insert '</size>' at its start and
            // advance idx past it.
            string work = "</size>";
            text = text.Insert(idx, work);
            idx += work.Length;

            // Returns true although nothing is added to evList.
            return true;
        }
    }


    /// <summary>
    /// ルビ開始タグ
    /// </summary>
    public class ADVTextRubyTag : ADVTextRubyTagBase
    {
        public ADVTextRubyTag(ADVPlayer player, ADVParser parentParser) : base(player, parentParser, false)
        { }

        override public bool AnalyzeProcess(ref string text, ref int idx, ref List<ADVParser.EventType> evList, string tag, bool execTag, UI.ADV.ADVCalcText calcTextObj, ref List<ADVParser.RubyData> rubyList)
        {
            //ルビ貼り付け
            int paramstart = tag.IndexOf("=") + 1;
            // paramEnd is a length, not an index: for '<ruby=abc>' '=' is at 5, so paramstart is
            // 6; '>' is at 9, giving length 3 and rubyText 'abc'.
            int paramEnd = tag.IndexOf(">") - paramstart;

            string rubyText = tag.Substring(paramstart, paramEnd);

            // idx is still just past the ruby tag here because AnalyzeProcess runs before any
            // deletion, so headText ends with the tag itself and tailText starts at the ruby base
            // text.
            string headText = text.Substring(0, idx);
            string tailText = text.Substring(idx, text.Length - idx);

            //ルビの終わり位置特定
            int rubyEndIdx = tailText.IndexOf("</ruby>");

            // Without a closing tag no ruby is registered and the method still returns false.
            if (rubyEndIdx == -1)
            {
                Debug.Log("not found </ruby>");
            }
            else
            {
                // Scratch list, so ruby entries produced while re-parsing the prefixes never land
                // in the caller's rubyList.
                List<ADVParser.RubyData> tmpRubyData = new List<ADVParser.RubyData>();

                //ルビの始まり位置計算
                UnityEngine.UI.Text calcText;
                string parsed = m_ParentParser.ParseAll(headText, false, false, null, ref tmpRubyData); //この時点ではルビ開始タグまでなので、解析結果は問題ない
                // The position measured at the end of the parsed prefix is taken as the ruby's
                // start.
                Vector2 rubyStartPos = calcTextObj.CalcLastPosition(parsed, out calcText);

                //ルビの終わり位置計算
                parsed = m_ParentParser.ParseAll(text.Substring(0, idx + rubyEndIdx), false, false, null, ref tmpRubyData);
                // Measures everything up to but not including '</ruby>', i.e. through the base
                // text, for the end position; the calcText from this second call is the one
                // stored.
                Vector2 rubyEndPos = calcTextObj.CalcLastPosition(parsed, out calcText);

                //ルビデータを登録
                ADVParser.RubyData data = new ADVParser.RubyData();
                data.Set(rubyText, rubyStartPos, rubyEndPos, calcText);
                // Each ruby tag with a closing tag adds exactly one entry holding its text, both
                // positions and the measuring Text.
                rubyList.Add(data);
            }

            // Ruby never reports an event; it only contributes position data.
            return false;
        }
        override public bool IsExecuteAnalyzeGeneral(ref string text, ref int idx, ref List<ADVParser.EventType> evList, string tag, bool execTag, UI.ADV.ADVCalcText calcTextObj, ref List<ADVParser.RubyData> rubyList)
        {
            // Measurement needs a calculation object, so without one the ruby is neither measured
            // nor registered.
            return (calcTextObj != null);
        }
    }

    /// <summary>
    /// ルビ終了タグ
    /// </summary>
    public class ADVTextRubyTagEnd : ADVTextRubyTagBase
    {
        public ADVTextRubyTagEnd(ADVPlayer player, ADVParser parentParser) : base(player, parentParser, true)
        { }
    }

    /// <summary>
    /// SE再生タグ
    /// </summary>
    public class ADVTextSeTag : ADVTextSeTagBase
    {
        public ADVTextSeTag(ADVPlayer player, ADVParser parentParser) : base(player, parentParser, false)
        {}

        /// <summary>
        /// Plays the cue named between '=' and '&gt;' only for an executed begin tag; the tag is
        /// deleted either way and the result is always false.
        /// </summary>
        override public bool Analyze(ref string text, ref int idx, ref List<ADVParser.EventType> evList, string tag, bool execTag, UI.ADV.ADVCalcText calcTextObj, ref List<ADVParser.RubyData> rubyList)
        {
            if (execTag)
            {
                if (!m_IsEndTag)
                {
                    //SE再生
                    int paramstart = tag.IndexOf("=") + 1;
                    int paramEnd = tag.IndexOf(">") - paramstart;

                    // For '<se=x>' paramstart is 4 and the length is 1, so the cue name is 'x'.
                    string cueName = tag.Substring(paramstart, paramEnd);
                    m_Player.SoundManager.PlaySE(cueName);
                }
            }

            DeleteTag(ref text, ref idx, tag.Length);

            return false;
        }
    }

    public class ADVTextVoiceTag : ADVTextVoiceTagBase
    {
        public ADVTextVoiceTag(ADVPlayer player,ADVParser parentParser) : base(player, parentParser, false)
        { }

        override public bool Analyze(ref string text, ref int idx, ref List<ADVParser.EventType> evList, string tag, bool execTag, UI.ADV.ADVCalcText calcTextObj, ref List<ADVParser.RubyData> rubyList)
        {
            if (execTag)
            {
                if (!m_IsEndTag)
                {
                    //VOICE再生
                    string work = tag;
                    int paramstart = tag.IndexOf("=") + 1;
                    int paramEnd = tag.IndexOf(",") - paramstart;
                    // chara is the text between '=' and the first ','; the tag needs a comma after
                    // '=', otherwise paramEnd goes negative and Substring throws.
                    string chara = tag.Substring(paramstart, paramEnd);
                    work.Remove(paramstart, paramEnd);

                    // Searching work finds the same first comma as in tag, so the id spans from it
                    // to '>': '<voice=a,b>' yields chara 'a' and voiceID_str 'b'.
                    paramstart = work.IndexOf(",") + 1;
                    paramEnd = work.IndexOf(">") - paramstart;
                    string voiceID_str = work.Substring(paramstart, paramEnd);


                    ADVCharacterListDB_Param param = m_Player.GetADVCharacterParam(chara);
                    eCharaNamedType namedType = (eCharaNamedType)param.m_NamedType;
                    // With named type None the voice is played from the character's own cue sheet
                    // even if the id is empty; otherwise the named-type overload is used, and only
                    // when an id is present.
                    if (namedType == eCharaNamedType.None)
                    {
                        m_Player.SoundManager.PlayVOICE(param.m_CueSheet, voiceID_str);
                    }
                    else if (!string.IsNullOrEmpty(voiceID_str))
                    {
                        m_Player.SoundManager.PlayVOICE(namedType, voiceID_str);
                    }
                }
            }

            // Voice playback is never reported as an event.
            DeleteTag(ref text, ref idx, tag.Length);

            return false;
        }
    }

    /// <summary>
    /// ウェイトタグ
    /// </summary>
    public class ADVTextWaitTag : ADVTextWaitTagBase
    {
        public ADVTextWaitTag(ADVPlayer player, ADVParser parentParser) : base(player, parentParser, false)
        {}

        override public bool Analyze(ref string text, ref int idx, ref List<ADVParser.EventType> evList, string tag, bool execTag, UI.ADV.ADVCalcText calcTextObj, ref List<ADVParser.RubyData> rubyList)
        {
            bool eventOccurred = false;
            if (execTag)
            {
                if (!m_IsEndTag)
                {
                    //ウェイトタグ
                    int paramstart = tag.IndexOf("=") + 1;
                    int paramEnd = tag.IndexOf(">") - paramstart;
                    string time = tag.Substring(paramstart, paramEnd);
                    // InvariantCulture makes '1.5' parse as 1.5 on any device locale; a
                    // non-numeric value throws FormatException.
                    float waitTime = System.Convert.ToSingle(time, System.Globalization.CultureInfo.InvariantCulture);

                    // The wait goes to the parent parser's talk window, and returning true reports
                    // it as an event.
                    m_ParentParser.GetTalkWindow().SetWait(waitTime);

                    eventOccurred = true;
                }
            }

            DeleteTag(ref text, ref idx, tag.Length);

            return eventOccurred;
        }
    }

    /// <summary>
    /// タレント移動再生タグ
    /// 
    /// <move チャラ名, 座標[left][left_out][center][right][right_out], 速度[数値], 加減速[0:Linear][1:ConstantSpeed][2:SlowIn][3:SlowOut][4:SlowInOut]>
    /// 
    /// </summary>
    public class ADVTextMoveTag : ADVTextRangeTagBase
    {
        public ADVTextMoveTag(ADVPlayer player, ADVParser parentParser) : base(player, parentParser, ADVParser.EventType.event_move, false)
        { }

        override public bool Analyze(ref string text, ref int idx, ref List<ADVParser.EventType>evList, string tag, bool execTag, UI.ADV.ADVCalcText calcTextObj, ref List<ADVParser.RubyData> rubyList)
        {
            bool eventOccurred = false;

            // parameters holds [character, position name, speed, curve name]. Parsing and the
            // stand-picture lookup happen even when execTag is false, so the tag needs at least
            // one value every time it is analyzed.
            List<string> parameters = this.ParseTag(tag);

            ADVStandPic sp = m_Player.StandPicManager.GetStandPic(parameters[0]);

            // An unknown character skips every effect; the tag is still deleted.
            if (sp != null)
            {
                //タップ待ち飛ばし
                if (m_IsTapWaitWithTap)
                {
                        // The tap-skip path takes priority over execTag: any running motion stops
                        // and the character is placed at the destination at once, reporting no
                        // event.
                        sp.StopMotion();

                        // The position name resolves through the text-tag parameter table to an
                        // eADVStandPosition, which GetStandPosition turns into the value
                        // SetPosition takes.
                        sp.SetPosition(ADVUtility.GetStandPosition((eADVStandPosition)m_Player.GetADVTextTagParam(parameters[1]).m_EnumID));

						eventOccurred = false;
                }else
                if (execTag)
                {
                    if (!m_IsEndTag)
                    {
                        // Speed is parsed culture-invariantly; the curve name resolves through the
                        // same table to eADVCurveType. Only this animated move reports an event.
                        sp.MoveTo(ADVUtility.GetStandPosition((eADVStandPosition)m_Player.GetADVTextTagParam(parameters[1]).m_EnumID), float.Parse(parameters[2], System.Globalization.CultureInfo.InvariantCulture), (eADVCurveType)m_Player.GetADVTextTagParam(parameters[3]).m_EnumID, false);

                        eventOccurred = true;
                    }
                }else
                {
                    // Not executing: the character is left untouched and no event is reported.
                    if (!m_IsEndTag)
                    {
                        eventOccurred = false;
                    }
                }
            }
            DeleteTag(ref text, ref idx, tag.Length);
            return eventOccurred;
        }
    }

    /// <summary>
    /// 移動待機タグ（アニメ除去機能付き)
    /// </summary>
    public class ADVTextWaitMoveTag : ADVTextRangeTagBase
    {
        /// <summary>
        /// Shares event_move with ADVTextMoveTag.
        /// </summary>
        public ADVTextWaitMoveTag(ADVPlayer player, ADVParser parentParser) : base(player, parentParser, ADVParser.EventType.event_move, false)
        {}

        override public bool Analyze(ref string text, ref int idx, ref List<ADVParser.EventType> evList, string tag, bool execTag, UI.ADV.ADVCalcText calcTextObj, ref List<ADVParser.RubyData> rubyList)
        {
            bool eventOccurred = false;

            if (execTag)
            {
                if (!m_IsEndTag)
                {
                    List<string> parameters = this.ParseTag(tag);

                    // Only parameters[0], the character, is used; further values are ignored.
                    m_Player.WaitCharaMove(parameters[0]);     //キャラの引数しか必要ない

                    eventOccurred = true;
                }
            }

            DeleteTag(ref text, ref idx, tag.Length);

            return eventOccurred;
        }
    }

    /// <summary>
    /// モーション再生タグ
    /// 
    /// <motion チャラ名,モーション名>
    /// 
    /// </summary>
    public class ADVTextMotionTag : ADVTextMotionTagBase
    {
        public ADVTextMotionTag(ADVPlayer player, ADVParser parentParser) : base(player, parentParser, false)
        { }

        override public bool Analyze(ref string text, ref int idx, ref List<ADVParser.EventType> evList, string tag, bool execTag, UI.ADV.ADVCalcText calcTextObj, ref List<ADVParser.RubyData> rubyList)
        {
            bool eventOccurred = false;

            if (execTag)
            {
                if (!m_IsEndTag)
                {
                    string work = tag;

                    int paramstart = tag.IndexOf("=") + 1;
                    int paramEnd = tag.IndexOf(",") - paramstart;
                    // Same layout as the voice tag: character before the first ',', motion name
                    // from there up to '>'.
                    string chara = tag.Substring(paramstart, paramEnd);
                    work.Remove(paramstart, paramEnd);

                    paramstart = work.IndexOf(",") + 1;
                    paramEnd = work.IndexOf(">") - paramstart;
                    string motion = work.Substring(paramstart, paramEnd);

                    ADVStandPic stndPic = m_Player.StandPicManager.GetStandPic(chara);

                    // A missing character is only logged; the tag still counts as an event.
                    if (stndPic == null)
                    {
                        Debug.LogError("指定されたキャラクタが存在しません. キャラクタ：" + chara);
                    }
                    else
                    {
                        stndPic.PlayMotion(motion);
                    }

                    eventOccurred = true;
                }
            }

            DeleteTag(ref text, ref idx, tag.Length);

            return eventOccurred;
        }
    }

    /// <summary>
    /// モーション待機タグ
    /// </summary>
    public class ADVTextWaitMotionTag : ADVTextWaitMotionTagBase
    {
        public ADVTextWaitMotionTag(ADVPlayer player, ADVParser parentParser) : base(player, parentParser, false)
        {}

        override public bool Analyze(ref string text, ref int idx, ref List<ADVParser.EventType> evList, string tag, bool execTag, UI.ADV.ADVCalcText calcTextObj, ref List<ADVParser.RubyData> rubyList)
        {
            bool eventOccurred = false;

            if (execTag)
            {
                if (!m_IsEndTag)
                {
                    m_Player.WaitMotion();

                    eventOccurred = true;
                }
            }

            DeleteTag(ref text, ref idx, tag.Length);

            return eventOccurred;
        }
    }

    /// <summary>
    /// 感情アイコンタグ
    /// </summary>
    public class ADVTextEmotionTag : ADVTextEmotionTagBase
    {
        public ADVTextEmotionTag(ADVPlayer player, ADVParser parentParser) : base(player, parentParser, false)
        {}

        override public bool Analyze(ref string text, ref int idx, ref List<ADVParser.EventType> evList, string tag, bool execTag, UI.ADV.ADVCalcText calcTextObj, ref List<ADVParser.RubyData> rubyList)
        {
            bool eventOccurred = false;

            if (execTag)
            {
                if (!m_IsEndTag)
                {
                    string work = tag;

                    int paramstart = tag.IndexOf("=") + 1;
                    int paramEnd = tag.IndexOf(",") - paramstart;
                    string chara = tag.Substring(paramstart, paramEnd);
                    work.Remove(paramstart, paramEnd);

                    paramstart = work.IndexOf(",") + 1;
                    paramEnd = work.IndexOf(">") - paramstart;
                    // Everything after the first ',' up to '>' becomes the id, so a third value
                    // would be carried along inside it.
                    string emotionID = work.Substring(paramstart, paramEnd);
                    work.Remove(paramstart, paramEnd);

                    // Always shown at the character's default emotion position.
                    m_Player.PlayEmotion(chara, emotionID, eADVEmotionPosition.CharaDefault);

                    eventOccurred = true;
                }
            }

            DeleteTag(ref text, ref idx, tag.Length);

            return eventOccurred;
        }
    }

    /// <summary>
    /// ポーズ適用タグ
    /// </summary>
    public class ADVTextPoseTag : ADVTextPoseTagBase
    {
        public ADVTextPoseTag(ADVPlayer player, ADVParser parentParser) : base(player, parentParser, false)
        { }

        override public bool Analyze(ref string text, ref int idx, ref List<ADVParser.EventType> evList, string tag, bool execTag, UI.ADV.ADVCalcText calcTextObj, ref List<ADVParser.RubyData> rubyList)
        {
            bool eventOccurred = false;

            if (execTag)
            {
                if (!m_IsEndTag)
                {
                    string work = tag;

                    int paramstart = tag.IndexOf("=") + 1;
                    int paramEnd = tag.IndexOf(",") - paramstart;
                    string chara = tag.Substring(paramstart, paramEnd);
                    work.Remove(paramstart, paramEnd);

                    paramstart = work.IndexOf(",") + 1;
                    paramEnd = work.IndexOf(">") - paramstart;
                    string posePrefix = work.Substring(paramstart, paramEnd);

                    ADVStandPic stndPic = m_Player.StandPicManager.GetStandPic(chara);

                    if (stndPic == null)
                    {
                        Debug.LogError("指定されたキャラクタが存在しません. キャラクタ：" + chara);
                    }
                    else
                    {
                        // posePrefix is looked up together with the character in the character
                        // list data, and that entry's pose id is applied.
                        stndPic.ApplyPose(m_Player.GetADVCharacterListDBData(chara,posePrefix).m_PoseID);
                    }

                    eventOccurred = true;
                }
            }

            DeleteTag(ref text, ref idx, tag.Length);

            return eventOccurred;
        }
    }

    /// <summary>
    /// フェイスタグ
    /// </summary>
    public class ADVTextFaceTag : ADVTextFaceTagBase
    {
        public ADVTextFaceTag(ADVPlayer player, ADVParser parentParser) : base(player, parentParser, false)
        { }

        override public bool Analyze(ref string text, ref int idx, ref List<ADVParser.EventType> evList, string tag, bool execTag, UI.ADV.ADVCalcText calcTextObj, ref List<ADVParser.RubyData> rubyList)
        {
            bool eventOccurred = false;

            if (execTag)
            {
                if (!m_IsEndTag)
                {
                    string work = tag;

                    int paramstart = tag.IndexOf("=") + 1;
                    int paramEnd = tag.IndexOf(",") - paramstart;
                    string chara = tag.Substring(paramstart, paramEnd);
                    work.Remove(paramstart, paramEnd);

                    paramstart = work.IndexOf(",") + 1;
                    paramEnd = work.IndexOf(">") - paramstart;
                    string face = work.Substring(paramstart, paramEnd);

                    ADVStandPic stndPic = m_Player.StandPicManager.GetStandPic(chara);

                    if (stndPic == null)
                    {
                        Debug.LogError("指定されたキャラクタが存在しません. キャラクタ：" + chara);
                    }
                    else
                    {
                        // The face name maps through the text-tag parameter table to an eADVFace
                        // value.
                        stndPic.ApplyFace((eADVFace)m_Player.GetADVTextTagParam(face).m_EnumID);
                    }

                    eventOccurred = true;
                }
            }

            DeleteTag(ref text, ref idx, tag.Length);

            return eventOccurred;
        }
    }

    /// <summary>
    /// シェイクタグ
    /// </summary>
    public class ADVTextShakeTag : ADVTextShakeTagBase
    {
        public ADVTextShakeTag(ADVPlayer player, ADVParser parentParser) : base(player, parentParser, false)
        {}

        override public bool Analyze(ref string text, ref int idx, ref List<ADVParser.EventType> evList, string tag, bool execTag, UI.ADV.ADVCalcText calcTextObj, ref List<ADVParser.RubyData> rubyList)
        {
            bool eventOccurred = false;

            // Everything depends on this tag carrying event_shake; with any other event type the
            // tag is not deleted, idx stays put and false is returned.
            if (m_EventType== ADVParser.EventType.event_shake)
            {
                if (execTag)
                {
                    if (!m_IsEndTag)
                    {
                        string work = tag;

                        int paramstart = tag.IndexOf("=") + 1;
                        int paramEnd = tag.IndexOf(",") - paramstart;
                        string shakeDir = tag.Substring(paramstart, paramEnd);
                        work.Remove(paramstart, paramEnd);

                        paramstart = work.IndexOf(",") + 1;
                        paramEnd = work.IndexOf(">") - paramstart;
                        string power = work.Substring(paramstart, paramEnd);

                        // shakeDir resolves to eADVShakeType through the tag table and power is
                        // parsed culture-invariantly, so a power value of '0.5' shakes with
                        // strength 0.5f.
                        m_Player.ShakeAll((eADVShakeType)m_Player.GetADVTextTagParam(shakeDir).m_EnumID, System.Convert.ToSingle(power, System.Globalization.CultureInfo.InvariantCulture));

                        eventOccurred = true;
                    }
                }

                DeleteTag(ref text, ref idx, tag.Length);
            }

            return eventOccurred;
        }
    }
}
