using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using Star.UI;
using Star.UI.GachaSelect;
using Star.UI.Global;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Star.Tests
{
	public class GachaTests : GameTest
	{
		private static GachaSelectUI StartGacha()
		{
			Assert.True(Host.Program.Boot());
			return Load();
		}

		private static GachaSelectUI Load()
		{
			// Only one frame runs after the load starts; Screen then waits until the select UI
			// exists and has run two more frames.
			SceneManager.LoadSceneAsync("GachaMain", LoadSceneMode.Single);
			Player.RunFrame();
			return Screen<GachaSelectUI>();
		}

		private static string[] Texts(Component c) { return c.GetComponentsInChildren<UnityEngine.UI.Text>().Select(t => t.text).ToArray(); }

		/// <summary>
		/// Each gacha row has a text that starts with its ID and a space. Single fails the test
		/// when no such text, or more than one, is shown.
		/// </summary>
		private static string Row(int gachaID) { return Texts(Find<GachaSelectUI>()).Single(t => t.StartsWith(gachaID + " ")); }

		/// <summary>
		/// This is free and paid gems together, as the server holds them.
		/// </summary>
		private long Gems() { JToken p = ServerPlayer()["player"]; return (long)p["limitedGem"] + (long)p["unlimitedGem"]; }

		// Clicks, and answers the window it opens; gives that window's texts.
		private static string[] Answer(Action click, int answer)
		{
			click();
			Player.RunFrame();
			// The window's texts are read before answering, because the answer closes it. Ten
			// frames then let whatever the answer starts get under way.
			string[] texts = Texts(Game.CmnMsgWindow);
			Game.CmnMsgWindow.OnClickButton(answer);
			Player.RunFrames(10);
			return texts;
		}

		[Fact]
		public void Select_ShowsListCostsGemsAndNpc_ShortCutGachaOnlyResets_EditLeaves()
		{
			GachaSelectUI ui = StartGacha();
			Assert.Contains("星彩石 300 (無償 0 / 有償 300)", Texts(ui));
			Assert.Contains("単発 50", Row(1));
			Assert.Contains("10連 500", Row(1));
			Assert.Contains("10連 250(初回)", Row(2));
			Assert.Contains("ステップ 1/3 星彩石 50", Row(3));
			Assert.True(Find<NPCCharaDisplayUI>().gameObject.activeSelf);
			Assert.True(Game.VoiceCtrl.IsPlaying("Claire_in"));
			// Choosing the gacha shortcut while already on the gacha screen clears the selection
			// and keeps the screen; the edit shortcut moves to EditMain.
			Game.GlobalUI.OnClickShortCutButton(GlobalUI.eShortCutButton.Gacha);
			Player.RunFrames(10);
			Assert.False(Game.GlobalUI.IsSelectedShortCut);
			Assert.NotNull(Find<GachaSelectUI>());
			Game.GlobalUI.OnClickShortCutButton(GlobalUI.eShortCutButton.Edit);
			RunUntil(() => IsLoaded("EditMain"));
		}

		[Fact]
		public void Select_BackGoesToTown()
		{
			StartGacha();
			Game.GlobalUI.OnClickBackButton();
			RunUntil(() => IsLoaded("TownMain"));
			Assert.False(IsLoaded("GachaSelectUI"));
		}

		[Fact]
		public void Play_ConfirmsCostAndCount_ServerSpendsAndGives_ThenGachaPlay_NoTicketOnlyTells()
		{
			StartGacha();
			int charas = ServerPlayer()["managedCharacters"].Count();
			// With no ticket, the window only says so. Its button closes it, with no draw and no
			// gem spent.
			string[] window = Answer(() => Find<GachaSelectUI>().OnClickPlayButton(1, GachaDefine.ePlayType.Item), 0);
			Assert.Contains(window, t => t.Contains("チケット"));
			Assert.Null(Game.Gacha.GetResults().FirstOrDefault());
			Assert.Equal(300, Gems());

			// On gacha 1's single, button 0 goes ahead: the server takes 50 of the 300 gems and
			// adds one character before GachaPlayMain loads.
			window = Answer(() => Find<GachaSelectUI>().OnClickPlayButton(1, GachaDefine.ePlayType.Gem1), 0);
			Assert.Contains(window, t => t.Contains("50") && t.Contains("1"));
			RunUntil(() => IsLoaded("GachaPlayMain"));
			Assert.Equal(250, Gems());
			Assert.Equal(charas + 1, ServerPlayer()["managedCharacters"].Count());
			Assert.Single(Game.Gacha.GetResults());
		}

		[Fact]
		public void GemShort_OpensTheShop_UnpaidIsAReceiptError_PaidAddsGems_CloseRefreshes()
		{
			StartGacha();
			// Gacha 1's ten-draw costs 500, more than the 300 held, and button 0 on the offer
			// opens the gem shop.
			Assert.Contains("星彩石を購入しますか？", string.Concat(Answer(() => Find<GachaSelectUI>().OnClickPlayButton(1, GachaDefine.ePlayType.Gem10), 0)));
			GemShopPlayer shop = GemShopPlayer.Inst;
			Assert.Contains("星彩石 300 (有償 300)", Texts(shop));
			// While billing is unpaid, the first product ends in the invalid-receipt window and
			// the gems stay at 300.
			shop.OnClickProduct(0);
			RunUntil(() => Game.CmnMsgWindow.IsActive());
			Assert.Contains(WWWTypes.ResultCode.APP_STORE_INVALID_RECEIPT.ToMessageString(), Texts(Game.CmnMsgWindow));
			Game.CmnMsgWindow.OnClickButton(0);
			Assert.Equal(300, Gems());

			Server.Billing.IsPaid = true;
			shop.OnClickProduct(0);
			// After payment, the first product adds 100, which the shop shows at once; closing the
			// shop updates the select screen's header too.
			RunUntil(() => Game.UserDataMng.UserData.LimitedGem == 400);
			Assert.Equal(400, Gems());
			Assert.Contains("星彩石 400 (有償 400)", Texts(shop));
			shop.OnClickClose();
			Assert.Contains("星彩石 400 (無償 0 / 有償 400)", Texts(Find<GachaSelectUI>()));
		}

		[Fact]
		public void First10_CostsItsPrice_ThenTheLimitStopsAndTheSceneStays()
		{
			StartGacha();
			// Gacha 2's first ten-draw costs 250, leaving 50 of the 300.
			string[] window = Answer(() => Find<GachaSelectUI>().OnClickPlayButton(2, GachaDefine.ePlayType.Gem10), 0);
			Assert.Contains(window, t => t.Contains("250"));
			RunUntil(() => IsLoaded("GachaPlayMain"));
			Assert.Equal(50, Gems());

			Load();
			Assert.Contains("回数 10/10", Row(2));
			// The row already shows 10/10, yet the single is still offered. The server refuses it,
			// and after the window the select screen stays with no gem spent.
			window = Answer(() => Find<GachaSelectUI>().OnClickPlayButton(2, GachaDefine.ePlayType.Gem1), 0);
			RunUntil(() => Game.CmnMsgWindow.IsActive());
			Assert.Contains(WWWTypes.ResultCode.GACHA_DRAW_LIMIT.ToMessageString(), Texts(Game.CmnMsgWindow));
			Game.CmnMsgWindow.OnClickButton(0);
			Player.RunFrames(10);
			Assert.NotNull(Find<GachaSelectUI>());
			Assert.Equal(50, Gems());
		}

		[Fact]
		public void StepPlay_ConfirmsTheStep_ChargesIt_NextReadsTheNext()
		{
			StartGacha();
			// Step 1 of 3 costs 50. After reloading, the row shows step 2 at 100, and the next
			// confirmation names 2/3.
			string[] window = Answer(() => Find<GachaSelectUI>().OnClickStepPlayButton(3), 0);
			Assert.Contains(window, t => t.Contains("1/3"));
			RunUntil(() => IsLoaded("GachaPlayMain"));
			Assert.Equal(250, Gems());

			Load();
			Assert.Contains("ステップ 2/3 星彩石 100", Row(3));
			window = Answer(() => Find<GachaSelectUI>().OnClickStepPlayButton(3), 1);
			Assert.Contains(window, t => t.Contains("2/3"));
		}

		[Fact]
		public void OutOfPeriod_TellsThenReloadsWithoutIt()
		{
			StartGacha();
			// Gacha 1 is ended on the server after the list was loaded, so it stays on screen and
			// only the draw request finds it out of period.
			Server.EndGacha(1);
			Answer(() => Find<GachaSelectUI>().OnClickPlayButton(1, GachaDefine.ePlayType.Gem1), 0);
			RunUntil(() => Game.CmnMsgWindow.IsActive());
			Assert.Contains(WWWTypes.ResultCode.GACHA_OUT_OF_PERIOD.ToMessageString(), Texts(Game.CmnMsgWindow));
			Game.CmnMsgWindow.OnClickButton(0);
			// After the window, the select screen unloads and comes back without row 1, and no
			// gems were taken.
			RunUntil(() => !IsLoaded("GachaSelectUI"));
			Screen<GachaSelectUI>();
			Assert.DoesNotContain(Texts(Find<GachaSelectUI>()), t => t.StartsWith("1 "));
			Assert.Equal(300, Gems());
		}
	}
}
