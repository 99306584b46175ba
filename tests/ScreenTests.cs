/*
 * Checks how GameScreen fits a fixed-aspect area into the device screen and maps screen points
 * into UI space, for the default letterbox mode, the stretch mode and a portrait device.
 * aspectAdjustType is static, so each test reads whatever the previous one left in it.
 */
using UnityEngine;
using Xunit;

namespace Star.Tests
{
	public class ScreenTests : EngineTest
	{
		/// <summary>
		/// Puts the static aspect mode back so that a stretch test does not leak into the tests
		/// after it.
		/// </summary>
		public override void Dispose()
		{
			ProjDepend.aspectAdjustType = GameScreen.ASPECT_ADJUST_TYPE.DEFAULT;
			base.Dispose();
		}

		[Fact]
		public void GameScreen_LetterboxesAWiderLandscapeScreenAndMapsIntoUISpace()
		{
			Screen.SetResolution(2000, 750, true);
			GameScreen.Create();
			GameScreen gs = GameScreen.Instance;
			Assert.Equal(new Vector2(1334, 750), gs.screenSpace.fixedAspectSize);
			// A 2000 x 750 screen fits 1334 x 750 at full height, which leaves (2000 - 1334) / 2 =
			// 333 pixels of bar on each side.
			Assert.Equal(new Vector2(333, 0), gs.screenSpace.fixedAspectPos);
			Assert.Equal(new Vector2(0, 750), gs.ScreenToUI(new Vector2(333, 0)));	// bottom-left of the bars goes to the UI's top
			// The x value loses the 333-pixel bar (1000 - 333 = 667), and y = 375 stays at the
			// midpoint when the axis is flipped.
			Assert.Equal(new Vector2(667, 375), gs.ScreenToUI(new Vector2(1000, 375)));
			// The x value is scaled up by 2000 / 1334 and y is left at 10, so the conversion goes
			// from the 1334-wide UI width to the full screen width.
			Assert.Equal(new Vector2(2000f / 1334f * 10, 10), gs.CalcScreenPos(new Vector2(10, 10)));
		}

		[Fact]
		public void GameScreen_StretchFillsTheWholeScreen()
		{
			ProjDepend.aspectAdjustType = GameScreen.ASPECT_ADJUST_TYPE.STRETCH;
			Screen.SetResolution(2000, 750, true);
			GameScreen.Create();
			GameScreen gs = GameScreen.Instance;
			Assert.Equal(new Vector2(2000, 750), gs.screenSpace.fixedAspectSize);
			// When stretched, the full 2000 x 750 maps onto the 1334 x 750 UI, and the top-right
			// screen corner lands at UI x 1334, y 0.
			Assert.Equal(new Vector2(1334, 0), gs.ScreenToUI(new Vector2(2000, 750)));
		}

		[Fact]
		public void GameScreen_PortraitTakesWidthAndHeightAsTheDeviceHoldsThem()
		{
			Screen.orientation = ScreenOrientation.Portrait;
			Screen.SetResolution(1334, 750, true);	// reported sideways: swapped to 750 x 1334
			GameScreen.Create();
			GameScreen gs = GameScreen.Instance;
			Assert.Equal(new Vector2(750, 1334), gs.screenSpace.size);
			Assert.Equal(750f, gs.screenSpace.fixedAspectSize.x);	// narrower: bars above and below
			// The fixed area keeps the 750-wide side and scales its height by 750 / 1334, giving
			// about 421.7.
			Assert.Equal(750f * 750 / 1334, gs.screenSpace.fixedAspectSize.y, 3);
			Assert.Equal(0f, gs.screenSpace.fixedAspectPos.x);
		}
	}
}
