/*
 * Ten thin base classes for ADV text tags, one each for ruby, SE, voice, wait, motion,
 * wait-for-motion, emotion, pose, face and shake. Each one only passes its fixed
 * ADVParser.EventType to ADVTextRangeTagBase, together with the player, the parent parser and the
 * end-tag flag. A concrete tag therefore gets its event type by choosing which base to derive
 * from. The constructors are protected, so these types are only built through subclasses.
 */
namespace Star.ADV
{
    /// ルビタグベース
    public class ADVTextRubyTagBase : ADVTextRangeTagBase
    {
        /// <summary>
        /// The same event type is passed whether isEndTag is true or false, so an opening ruby tag
        /// and a closing ruby tag differ only by that flag.
        /// </summary>
        protected ADVTextRubyTagBase(ADVPlayer player, ADVParser parentParser, bool isEndTag) : base(player, parentParser, ADVParser.EventType.event_ruby, isEndTag) { }
    }

    /// SE再生タグベース
    public class ADVTextSeTagBase : ADVTextRangeTagBase
    {
        protected ADVTextSeTagBase(ADVPlayer player, ADVParser parentParser, bool isEndTag) : base(player, parentParser, ADVParser.EventType.event_se, isEndTag) { }
    }

    /// VOICE再生タグベース
    public class ADVTextVoiceTagBase : ADVTextRangeTagBase
    {
        protected ADVTextVoiceTagBase(ADVPlayer player, ADVParser parentParser, bool isEndTag) : base(player, parentParser, ADVParser.EventType.event_voice, isEndTag) { }
    }

    /// ウェイトタグベース
    public class ADVTextWaitTagBase : ADVTextRangeTagBase
    {
        protected ADVTextWaitTagBase(ADVPlayer player, ADVParser parentParser, bool isEndTag) : base(player, parentParser, ADVParser.EventType.event_wait, isEndTag) { }
    }

    /// モーション再生タグベース
    public class ADVTextMotionTagBase : ADVTextRangeTagBase
    {
        protected ADVTextMotionTagBase(ADVPlayer player, ADVParser parentParser, bool isEndTag) : base(player, parentParser, ADVParser.EventType.event_motion, isEndTag) { }
    }

    /// モーション待機タグベース
    public class ADVTextWaitMotionTagBase : ADVTextRangeTagBase
    {
        /// <summary>
        /// Uses event_waitmotion, which is separate from the event_motion used by the motion base,
        /// so waiting for a motion is an event of its own.
        /// </summary>
        protected ADVTextWaitMotionTagBase(ADVPlayer player, ADVParser parentParser, bool isEndTag) : base(player, parentParser, ADVParser.EventType.event_waitmotion, isEndTag) { }
    }

    /// 感情アイコンタグベース
    public class ADVTextEmotionTagBase : ADVTextRangeTagBase
    {
        protected ADVTextEmotionTagBase(ADVPlayer player, ADVParser parentParser, bool isEndTag) : base(player, parentParser, ADVParser.EventType.event_emotion, isEndTag) { }
    }

    /// ポーズ適用タグベース
    public class ADVTextPoseTagBase : ADVTextRangeTagBase
    {
        protected ADVTextPoseTagBase(ADVPlayer player, ADVParser parentParser, bool isEndTag) : base(player, parentParser, ADVParser.EventType.event_pose, isEndTag) { }
    }

    /// フェイスタグベース
    public class ADVTextFaceTagBase : ADVTextRangeTagBase
    {
        protected ADVTextFaceTagBase(ADVPlayer player, ADVParser parentParser, bool isEndTag) : base(player, parentParser, ADVParser.EventType.event_face, isEndTag) { }
    }

    /// シェイクタグベース
    public class ADVTextShakeTagBase : ADVTextRangeTagBase
    {
        protected ADVTextShakeTagBase(ADVPlayer player, ADVParser parentParser, bool isEndTag) : base(player, parentParser, ADVParser.EventType.event_shake, isEndTag) { }
    }
}
