/*
 * Loads or builds small UI and scene components one at a time and checks what each does after a
 * frame runs. Covered are the level text split, the title animation that hides itself, the battle
 * locator lookups, and the orthographic camera fitter that removes itself.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Star.Tests
{
	public class PartsTests : EngineTest
	{
		[Fact]
		public void SelectedCharaInfoLevelNewLine_SplitsTheLevelOnTheSlash()
		{
			// The split runs during a frame, so each new source text needs `RunFrame` before the
			// outputs are read.
			GameObject go = LoadScene("SelectedCharaInfoLevelNewLine");
			var part = go.GetComponent<SelectedCharaInfoLevelNewLine>();
			Text[] texts = go.GetComponentsInChildren<Text>();
			Text source = texts.Single(t => t.name == "m_Source"), before = texts.Single(t => t.name == "m_BeforeDestination"), after = texts.Single(t => t.name == "m_AfterDestination");
			source.text = "12/80";
			Player.RunFrame();
			Assert.Equal("12", before.text);
			// With the default split the slash goes to the second text: "12/80" becomes "12" and
			// "/80".
			Assert.Equal("/80", after.text);
			SetField(part, "m_NewLineType", SelectedCharaInfoLevelNewLine.eNewLineType.AfterSlash);
			source.text = "13/80";
			Player.RunFrame();
			// AfterSlash keeps the slash on the first text: "13/80" becomes "13/" and "80".
			Assert.Equal("13/", before.text);
			Assert.Equal("80", after.text);
			source.text = "max";	// no slash: left as it was
			Player.RunFrame();
			Assert.Equal("13/", before.text);
		}

		[Fact]
		public void TitlePlayer_PlaysAndHidesItselfAtTheEnd()
		{
			GameObject go = LoadScene("TitlePlayer");
			var player = go.GetComponent<UI.TitlePlayer>();
			SetField(player, "m_RenderOffOnPlayEnd", true);
			var anim = go.GetComponentInChildren<Animation>();
			anim.AddClip(new AnimationClip { length = 0.2f }, "Title");
			player.Play();
			Player.RunFrame();
			Assert.True(player.IsPlaying());
			Assert.True(go.activeSelf);
			// A 0.2 s clip is expected to end within these seven frames; the object then
			// deactivates because `m_RenderOffOnPlayEnd` is set.
			Player.RunFrames(7);
			Assert.False(player.IsPlaying());
			Assert.False(go.activeSelf);
		}

		[Fact]
		public void BattlePosLocator_ReturnsItsLocatorsAndTheirPositions()
		{
			var go = Resources.Load<GameObject>("Test/BattlePosLocator");
			var locator = Object.Instantiate(go).GetComponent<BattlePosLocator>();
			locator.transform.localScale = new Vector3(2, 2, 2);
			Assert.Equal("Front1", locator.GetLocator(1).name);
			// The object is scaled by 2, so positions are read back as world positions divided by
			// that scale.
			Assert.Equal(new Vector3(3, 0, 1), locator.GetLocatorPos(1));	// world position / scale
			Assert.Equal(new Vector3(-4, 0, 0), locator.GetBackLocatorPos(0));
			// Out-of-range indices, such as 2, -1 or 5, give null locators and a zero position
			// rather than throwing.
			Assert.Null(locator.GetLocator(2));
			Assert.Null(locator.GetBackLocator(-1));
			Assert.Equal(Vector3.zero, locator.GetBackLocatorPos(5));
		}

		[Fact]
		public void AdjustOrthographicCamera_FitsTheCameraToTheScreenAndRemovesItself()
		{
			Screen.SetResolution(1920, 1440, true);	// taller than 16:9: width decides
			var go = new GameObject("Camera");
			var cam = go.AddComponent<Camera>();
			go.AddComponent<AdjustOrthographicCamera>();
			Player.RunFrame();
			Assert.True(cam.orthographic);
			// 1440 / 2 / 100 = 7.2; after fitting once, the component removes itself.
			Assert.Equal(1440 / 2f / 100f, cam.orthographicSize, 4);
			Assert.Null(go.GetComponent<AdjustOrthographicCamera>());

			Screen.SetResolution(2400, 1080, true);	// wider: height decides
			go.AddComponent<AdjustOrthographicCamera>();
			Player.RunFrame();
			// A fresh component is needed for the second fit; 1080 / 2 / 100 = 5.4.
			Assert.Equal(5.4f, cam.orthographicSize, 4);
		}
	}
}
