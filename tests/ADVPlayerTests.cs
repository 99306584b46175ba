// The story player: the pages of the after-gacha ADV (1000001) with their tags' effects, played through
// ADVMain as the game does, and the parser's rules.
using System.Collections.Generic;
using System.Linq;
using Star.ADV;
using Star.UI.ADV;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Star.Tests
{
	public class ADVPlayerTests : GameTest
	{
		/// <summary>
		/// Exposes the protected ParseTag of ADVTextTag so a tag string's parameters can be checked
		/// directly.
		/// </summary>
		private class Tag : ADVTextTag
		{
			public Tag() : base(null, null, ADVParser.EventType.event_text, eTagType.OneShotAction) { }
			public List<string> Params(string tag) { return ParseTag(tag); }
		}

		/// <summary>
		/// Boots the game, sets story 1000001 as the one to play, loads the ADVMain scene and runs
		/// frames until its player has taken that ID, so every assertion starts on the first page.
		/// </summary>
		private static ADVPlayer Load()
		{
			Assert.True(Host.Program.Boot());
			Game.GlobalParam.SetAdvParam(1000001, SceneDefine.eSceneID.Town);
			SceneManager.LoadSceneAsync("ADVMain", LoadSceneMode.Single);
			RunUntil(() => Find<ADVMain>() != null && Find<ADVMain>().Player.AdvID == 1000001);
			return Find<ADVMain>().Player;
		}

		/// <summary>
		/// Taps the middle of the default 1334×750 screen (667, 375) and runs one frame, in which
		/// the queued tap becomes that frame's touch and mouse click.
		/// </summary>
		private static void Tap()
		{
			Player.QueueTap(667, 375);
			Player.RunFrame();
		}

		/// <summary>
		/// Reads what the talk window's text component shows on the current page.
		/// </summary>
		private static string Shown(ADVPlayer adv) { return adv.transform.Find("m_TalkWindow/m_Text").GetComponent<Text>().text; }

		// Logs the errors of the calls in between.
		private static List<string> Errors(System.Action action)
		{
			var errors = new List<string>();
			Application.LogCallback log = (message, stack, type) => { if (type == LogType.Error) errors.Add(message); };
			Application.logMessageReceived += log;
			// The handler is removed in finally, so errors of later tests are not collected even
			// if the action throws.
			try { action(); } finally { Application.logMessageReceived -= log; }
			return errors;
		}

		[Fact]
		public void Tags_EachPageShowsItsEffect_APoseOrMotionOffStageLogsAndTheTextGoesOn()
		{
			ADVPlayer adv = Load();
			ADVStandPic kirara = adv.StandPicManager.GetStandPic("kirara"), lamp = adv.StandPicManager.GetStandPic("lamp");
			// Before any tap she stands at the centre; the <move> page later puts her at the left.
			Assert.Equal(ADVUtility.GetStandPosition(eADVStandPosition.center), kirara.transform.localPosition);

			Assert.Equal("ようこそ、星の世界へ！", Shown(adv));
			Assert.True(adv.SoundManager.IsPlaying("Voice_Original_001", "voice_001"));
			Text ruby = adv.transform.Find("m_TalkWindow/m_Text/Ruby").GetComponent<Text>();
			Assert.Equal("ほし", ruby.text);
			Assert.Equal(new Vector3(5.5f * 32f, 32f, 0f), ruby.transform.localPosition);	// over 星, the 6th character

			Tap();
			Assert.Equal("わたしは<size=72>きらら</size>です。", Shown(adv));
			Assert.False(ruby.gameObject.activeSelf);
			Assert.True(adv.SoundManager.IsPlaying("ADV_SE", "se_adv_chime"));

			Tap();	// <wait=0.5>: 15 frames, or until a tap shows the rest
			Player.RunFrames(5);
			Assert.Equal("ちょっと待ってね", Shown(adv));
			Tap();
			Assert.Equal("ちょっと待ってね……はい、どうぞ！", Shown(adv));

			Tap();	// <move> then <waitmove>: a tap ends the hold, puts her at the left and shows the page at once
			Assert.Equal("", Shown(adv));
			Tap();
			Assert.Equal("ランプ、こっちこっち！", Shown(adv));
			Assert.Equal(ADVUtility.GetStandPosition(eADVStandPosition.left), kirara.transform.localPosition);

			Tap();	// the motion has no data: it ends at once
			Assert.Equal("わっ、びっくりした！", Shown(adv));
			Assert.Equal("jump", lamp.MotionID);
			Assert.NotNull(lamp.transform.Find("ef_adv_emo_surprise"));

			Tap();
			Assert.Equal(2, lamp.PoseID);
			Assert.Equal(eADVFace.Angry, lamp.Face);

			Tap();
			Transform stage = lamp.transform.parent;
			Assert.Equal("ドーン！", Shown(adv));
			Assert.NotEqual(0f, stage.localPosition.x);
			Assert.Equal(0f, stage.localPosition.y);
			RunUntil(() => stage.localPosition == Vector3.zero, 16);

			Tap();
			Assert.False(adv.IsEnd);
			Tap();
			Assert.True(adv.IsEnd);

			var rubyList = new List<ADVParser.RubyData>();
			string text = null;
			// Both the pose and the motion tag name the absent character sora, giving one error
			// each, while the face tag for lamp still takes effect and the tags are stripped from
			// the text.
			Assert.Equal(new[] { "指定されたキャラクタが存在しません. キャラクタ：sora", "指定されたキャラクタが存在しません. キャラクタ：sora" }, Errors(() =>
				text = new ADVParser(adv, null).ParseAll("<pose=sora,normal>あれ？<motion=sora,jump><face=lamp,angry>", true, false, null, ref rubyList)));
			Assert.Equal("あれ？", text);
			Assert.Equal(eADVFace.Angry, lamp.Face);
		}

		[Fact]
		public void Parser_TagParams_UnknownTagsStay_RubyAtTheBaseTextOrNoneWithoutItsEnd()
		{
			Assert.Equal(new[] { "kirara", "left", "0.5", "SlowInOut" }, new Tag().Params("<move=kirara,left,0.5,SlowInOut>"));
			Assert.Equal(new[] { "kirara" }, new Tag().Params("<waitmove=kirara>"));

			var parser = new ADVParser(null, null);
			var rubyList = new List<ADVParser.RubyData>();
			// Tags the parser does not handle, such as size and b, and a lone '<' stay in the text
			// unchanged.
			Assert.Equal("<size=72>大</size>きな<b>星</b> < 1", parser.ParseAll("<size=72>大</size>きな<b>星</b> < 1", true, false, null, ref rubyList));

			ADVCalcText calc = new GameObject("calc").AddComponent<ADVCalcText>();
			SetField(calc, "m_Text", calc.gameObject.AddComponent<Text>());
			Assert.Equal("ようこそ、星の\n世界", parser.ParseAll("ようこそ、<ruby=ほし>星</ruby>の\n<ruby=せかい>世界</ruby>", true, false, calc, ref rubyList));
			// 星 is the sixth character, so its ruby spans x 5×32=160 to 6×32=192; 世界 begins the
			// next line, spanning 0 to 2×32=64 at y −48.
			Assert.Equal(new[] { "ほし (160.0, 0.0) (192.0, 0.0)", "せかい (0.0, -48.0) (64.0, -48.0)" }, rubyList.Select(r => r.m_Text + " " + r.m_StartPos + " " + r.m_EndPos));

			rubyList.Clear();
			// Without </ruby> the tag is dropped, the base text kept and no ruby recorded.
			Assert.Equal("星の世界", parser.ParseAll("<ruby=ほし>星の世界", true, false, calc, ref rubyList));
			Assert.Empty(rubyList);
		}
	}
}
