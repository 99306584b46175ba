using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using Star.UI;
using Xunit;

namespace Star.Tests
{
	// GachaUtility's cost checks and the server's gacha and store rules, through Game.Gacha from a booted game.
	public class GachaRuleTests : GameTest
	{
		/// <summary>
		/// These hold the last draw callback's result and message. Play and StepPlay return the
		/// result, and tests read the message after a refused draw to compare it with the result
		/// code's text.
		/// </summary>
		private static GachaDefine.eReturnGachaPlay s_Ret;
		private static string s_Message;

		private static void GetAll()
		{
			bool done = false;
			// The callback fires on a later frame, so RunUntil advances frames until it has.
			// RunUntil fails the test if that takes more than 300 frames.
			Game.Gacha.Request_GachaGetAll(() => done = true);
			RunUntil(() => done);
		}

		private GachaDefine.eReturnGachaPlay Play(int id, GachaDefine.ePlayType type)
		{
			bool done = false;
			Game.Gacha.Request_GachaPlay(id, type, (ret, msg) => { s_Ret = ret; s_Message = msg; done = true; });
			RunUntil(() => done);
			return s_Ret;
		}

		private GachaDefine.eReturnGachaPlay StepPlay(int id)
		{
			bool done = false;
			Game.Gacha.Request_StepGachaPlay(id, (ret, msg) => { s_Ret = ret; s_Message = msg; done = true; });
			RunUntil(() => done);
			return s_Ret;
		}

		private JObject Boot()
		{
			// Boot must succeed before any request. GetAll then fills the client's gacha list, so
			// local checks and GetGachaData have data to read.
			Assert.True(Host.Program.Boot());
			GetAll();
			return ServerPlayer();
		}

		private static GachaDefine.eCheckPlay Check(int id, GachaDefine.ePlayType type, out CommonMessageWindow.eType window, out string message)
		{
			// The title output is dropped; only the check result, window type and message are
			// compared.
			return GachaUtility.CheckPlay(Game.Gacha.GetGachaData(id), type, out window, out string title, out message);
		}

		[Fact]
		public void CheckPlay_GemItemAndFreeBranchesAndTheFirst10Price()
		{
			// The booted player holds 300 paid gems and no free ones, so a single draw of gacha 1
			// at 50 passes.
			Boot();
			UserData user = Game.UserDataMng.UserData;
			Assert.Equal(GachaDefine.eCheckPlay.Ok, Check(1, GachaDefine.ePlayType.Gem1, out var window, out string message));
			Assert.Equal((CommonMessageWindow.eType.YES_NO, "星彩石を50個使って1回ガチャを引きますか？"), (window, message));
			Assert.Equal(GachaDefine.eCheckPlay.GemIsShort, Check(1, GachaDefine.ePlayType.Gem10, out window, out message));	// 500 > 300
			Assert.Equal((CommonMessageWindow.eType.YES_NO, "星彩石が足りません。\n星彩石を購入しますか？"), (window, message));
			Assert.Equal(GachaDefine.eCheckPlay.GemIsShort, Check(1, GachaDefine.ePlayType.Unlimited, out window, out message));	// free gems 0 < 5
			Assert.Equal(GachaDefine.eCheckPlay.ItemIsShort, Check(1, GachaDefine.ePlayType.Item, out window, out message));
			Assert.Equal((CommonMessageWindow.eType.OK, "ガチャチケットが足りません。"), (window, message));
			// Gacha 2 charges 250 for its first ten-draw, so the same 300 gems are enough where
			// gacha 1's 500 were not.
			Assert.Equal(GachaDefine.eCheckPlay.Ok, Check(2, GachaDefine.ePlayType.Gem10, out window, out message));
			Assert.Equal("星彩石を250個使って10回ガチャを引きますか？", message);
			// These edits touch only the client's data, which is all CheckPlay reads; the server
			// is not asked.
			user.UnlimitedGem = 5;
			Assert.Equal(GachaDefine.eCheckPlay.Ok, Check(1, GachaDefine.ePlayType.Unlimited, out window, out message));
			// One of item 4001 is the ticket that the Item check asks for.
			Game.UserDataMng.UserItemDatas.Add(new UserItemData { ItemID = 4001, ItemNum = 1 });
			Assert.Equal(GachaDefine.eCheckPlay.Ok, Check(1, GachaDefine.ePlayType.Item, out window, out message));
			Assert.Equal("ガチャチケットを1個使って1回ガチャを引きますか？", message);
		}

		[Fact]
		public void CheckStepPlay_TheCurrentStepsCostAndShort_GetPlayNumResetsOnAResetWon()
		{
			Boot();
			// Gacha 3 is a step gacha and gacha 1 is not, so the step lookup gives null for gacha
			// 1.
			Gacha.StepGachaData step = Game.Gacha.GetStepGachaData(3);
			Assert.Null(Game.Gacha.GetStepGachaData(1));
			Assert.Equal(GachaDefine.eCheckPlay.Ok, GachaUtility.CheckStepPlay(step, out var window, out string title, out string message));
			Assert.Equal("星彩石を50個使ってガチャを引きますか？\nステップ 1/3", message);
			// Index 2 is the third step, whose cost is 150 according to the step draw test below,
			// so 149 gems are one short.
			step.m_StepCurrent = 2;
			Game.UserDataMng.UserData.LimitedGem = 149;
			Assert.Equal(GachaDefine.eCheckPlay.GemIsShort, GachaUtility.CheckStepPlay(step, out window, out title, out message));
			step.m_Steps[2].m_Cost_UnlimitedGem = 0;	// free gems offered: those are checked
			// With that step's free-gem cost set to zero, the same 149 gems now pass.
			Assert.Equal(GachaDefine.eCheckPlay.Ok, GachaUtility.CheckStepPlay(step, out window, out title, out message));

			// Three singles and one ten-draw count as 3 + 1 × 10 = 13 against a limit of 10. With
			// the reset flag set, GetPlayNum gives 3 instead.
			var won = new Gacha.GachaData { m_Type = eGachaType.Won, m_WonLimit = 10, m_PlayNum_Gem1Total = 3, m_PlayNum_Gem10Total = 1 };
			Assert.Equal(13, GachaUtility.GetPlayNum(won));
			won.m_WonIsReset = true;
			Assert.Equal(3, GachaUtility.GetPlayNum(won));
		}

		[Fact]
		public void Draw_SpendsFreeGemsFirstGivesTheTablesCharactersCountsAndLogs()
		{
			// Free gems are seeded only on the server; the draw's answer carries the new totals
			// back to the client.
			JObject p = Boot();
			p["player"]["unlimitedGem"] = 20;
			Assert.Empty(Game.Gacha.GetResults());
			int charas = Game.UserDataMng.UserCharaDatas.Count;
			// Gem1 costs 50. The 20 free gems go first and the other 30 come from the 300 paid
			// ones, leaving 0 free and 270 paid.
			Assert.Equal(GachaDefine.eReturnGachaPlay.Success, Play(1, GachaDefine.ePlayType.Gem1));
			Assert.Equal((0L, 270L), (Game.UserDataMng.UserData.UnlimitedGem, Game.UserDataMng.UserData.LimitedGem));
			Assert.Equal(1001, Game.Gacha.GetResults().Single().m_CharaID);
			UserCharacterData chara = Game.UserDataMng.UserCharaDatas.Last();
			// The drawn character becomes the last entry in the client's list, with management ID
			// 6, level 1 of 40, no limit break and unique skill 10010.
			Assert.Equal((charas + 1, 6L, 1001, 1, 40, 0, 10010), (Game.UserDataMng.UserCharaDatas.Count, chara.MngID, chara.Param.CharaID, chara.Param.Lv, chara.Param.MaxLv, chara.Param.LimitBreak, chara.Param.UniqueSkillLearnData.SkillID));
			Assert.Equal(1, Game.Gacha.GetGachaData(1).m_PlayNum_Gem1Total);

			((JArray)p["itemSummary"]).Add(new JObject { ["id"] = 4001, ["amount"] = 1 });
			// The ticket is added only to the server's item summary; after the draw, the client's
			// count of it reads 0.
			Assert.Equal(GachaDefine.eReturnGachaPlay.Success, Play(1, GachaDefine.ePlayType.Item));	// table[(1 + 0) % 5]
			Assert.Equal((1002, 0), (Game.Gacha.GetResults().Single().m_CharaID, Game.UserDataMng.GetItemNum(4001)));
			// With the ticket used up the server refuses, and the message is the text of its
			// result code.
			Assert.Equal(GachaDefine.eReturnGachaPlay.ItemIsShort, Play(1, GachaDefine.ePlayType.Item));
			Assert.Equal(WWWTypes.ResultCode.ITEM_IS_SHORT.ToMessageString(), s_Message);

			bool done = false;
			// This fetches the latest draw log. After the gem single and the ticket draw, it lists
			// only 1002, which is the ticket draw's character.
			Game.Gacha.Request_GachaLogGetLatest(() => done = true, true);
			RunUntil(() => done);
			Assert.Equal(new[] { 1002 }, Game.Gacha.GetGachaLog().Select(r => r.m_CharaID));
		}

		// The tutorial's step on both sides (eTutorialSeq 2 draw, 3 decide); a decision with no draw or at another step is refused.
		[Fact]
		public void Tutorial_ADrawOnlyAtItsStepMakesTheNext_TheDecisionNeedsADrawAndItsStep()
		{
			JObject p = Boot();
			// This sets the tutorial step on the server and the client together, so both sides
			// start in agreement; expect checks that they still agree after each request.
			Action<int> step = n => { p["tutorialStep"] = n; Game.TutorialMng.SetTutorialSeq((eTutorialSeq)n); };
			Action<int> expect = n => Assert.Equal((n, n), ((int)p["tutorialStep"], (int)Game.TutorialMng.GetTutorialSeq()));
			Func<bool> decide = () =>
			{
				bool done = false;
				Game.Gacha.Request_GachaDecide(() => done = true);
				// A refused decision opens a message window instead of calling back. Pressing the
				// window's first button closes it, and decide then reports false.
				RunUntil(() => done || Game.CmnMsgWindow.IsActive());
				if (!done) Game.CmnMsgWindow.OnClickButton(0);
				return done;
			};
			step(3);
			Assert.False(decide());	// no draw yet
			expect(3);
			step(2);
			// A draw at step 2 moves both sides to step 3.
			Play(1, GachaDefine.ePlayType.Gem1);
			expect(3);
			// A second draw, now at step 3, leaves the step unchanged.
			Play(1, GachaDefine.ePlayType.Gem1);
			expect(3);
			// Deciding at step 3 after a draw succeeds and moves to step 4; a second decision at
			// step 4 is refused.
			Assert.True(decide());
			expect(4);
			Assert.False(decide());
			expect(4);
		}

		[Fact]
		public void Draw_ShortCodesTheFreeSinglesDailyLimitAndTheWonLimit()
		{
			JObject p = Boot();
			// With 300 paid gems and no free ones, gacha 1's 500-gem ten-draw and its free-gem
			// single are both refused, each with its own code.
			Assert.Equal(GachaDefine.eReturnGachaPlay.GemIsShort, Play(1, GachaDefine.ePlayType.Gem10));
			Assert.Equal(WWWTypes.ResultCode.GEM_IS_SHORT.ToMessageString(), s_Message);
			Assert.Equal(GachaDefine.eReturnGachaPlay.UnlimitedGemIsShort, Play(1, GachaDefine.ePlayType.Unlimited));
			p["player"]["unlimitedGem"] = 10;
			// The free-gem single costs 5 free gems and leaves paid gems alone: 10 free becomes 5,
			// and 300 paid stays.
			Assert.Equal(GachaDefine.eReturnGachaPlay.Success, Play(1, GachaDefine.ePlayType.Unlimited));
			Assert.Equal((5L, 300L), (Game.UserDataMng.UserData.UnlimitedGem, Game.UserDataMng.UserData.LimitedGem));
			Assert.Equal(GachaDefine.eReturnGachaPlay.GachaDrawLimit, Play(1, GachaDefine.ePlayType.Unlimited));	// once a day

			Assert.Equal(GachaDefine.eReturnGachaPlay.Success, Play(2, GachaDefine.ePlayType.Gem10));	// the first 10-draw: 250
			// The 250 takes the 5 free gems first, then 245 paid gems: 300 - 245 = 55.
			Assert.Equal((0L, 55L), (Game.UserDataMng.UserData.UnlimitedGem, Game.UserDataMng.UserData.LimitedGem));
			// The ten results walk the five-character table in order, starting here from 1003.
			Assert.Equal(new[] { 1003, 1004, 1005, 1001, 1002, 1003, 1004, 1005, 1001, 1002 }, Game.Gacha.GetResults().Select(r => r.m_CharaID));
			Assert.Equal(10, GachaUtility.GetPlayNum(Game.Gacha.GetGachaData(2)));
			// Those ten draws fill the count of 10, and the first-ten price is no longer offered.
			Assert.False(GachaUtility.IsEnablePlayFirst10(Game.Gacha.GetGachaData(2)));
			Assert.Equal(GachaDefine.eReturnGachaPlay.GachaDrawLimit, Play(2, GachaDefine.ePlayType.Gem1));
			Assert.Equal(WWWTypes.ResultCode.GACHA_DRAW_LIMIT.ToMessageString(), s_Message);
			// This zeroes the ten-draw total on the server's second gacha entry, which the gacha 2
			// draws below depend on, and raises the paid gems. GetAll copies both changes to the
			// client.
			p["gachas"][1]["gem10Total"] = 0;
			p["player"]["limitedGem"] = 1000;
			GetAll();
			Assert.Equal(GachaDefine.eReturnGachaPlay.Success, Play(2, GachaDefine.ePlayType.Gem1));
			Assert.Equal(GachaDefine.eReturnGachaPlay.GachaDrawLimit, Play(2, GachaDefine.ePlayType.Gem10));	// 1 + 10 > 10
			// The refused ten-draw is not counted, so the count stays at 1.
			Assert.Equal(1, GachaUtility.GetPlayNum(Game.Gacha.GetGachaData(2)));
			for (int i = 0; i < 9; i++) Assert.Equal(GachaDefine.eReturnGachaPlay.Success, Play(2, GachaDefine.ePlayType.Gem1));
			Assert.Equal(10, GachaUtility.GetPlayNum(Game.Gacha.GetGachaData(2)));
			p["gachas"][1]["gacha"]["wonReset"] = 1;	// a resetting one goes on
			Assert.Equal(GachaDefine.eReturnGachaPlay.Success, Play(2, GachaDefine.ePlayType.Gem1));
		}

		[Fact]
		public void StepDraw_ChargesEachStepAndStopsPastTheLast_OutOfPeriodOrNotStartedIsNotListed()
		{
			JObject p = Boot();
			p["player"]["limitedGem"] = 1000;
			// The first step costs 50 and gives 1005, and the client's step counter moves to 1.
			Assert.Equal(GachaDefine.eReturnGachaPlay.Success, StepPlay(3));
			Assert.Equal((950L, 1, 1005), (Game.UserDataMng.UserData.LimitedGem, Game.Gacha.GetStepGachaData(3).m_StepCurrent, Game.Gacha.GetResults().Single().m_CharaID));
			Assert.Equal(GachaDefine.eReturnGachaPlay.Success, StepPlay(3));
			Assert.Equal(GachaDefine.eReturnGachaPlay.Success, StepPlay(3));
			Assert.Equal(700L, Game.UserDataMng.UserData.LimitedGem);	// 50 + 100 + 150
			// After the third step there is no next step, so a fourth draw is refused.
			Assert.Equal(GachaDefine.eReturnGachaPlay.GachaStepDrawLimit, StepPlay(3));
			// Putting the server's step back to 0 with only 10 gems shows that the first step's 50
			// is still charged.
			p["gachaSteps"][0]["step"] = 0;
			p["player"]["limitedGem"] = 10;
			Assert.Equal(GachaDefine.eReturnGachaPlay.GemIsShort, StepPlay(3));

			// Ending gacha 1 and moving gacha 2's start a day ahead both give the out-of-period
			// code; ending gacha 3 does the same for the step draw.
			Server.EndGacha(1);
			p["gachas"][1]["gacha"]["startAt"] = System.DateTime.UtcNow.AddDays(1);	// not started yet
			Assert.Equal(GachaDefine.eReturnGachaPlay.GachaOutOfPeriod, Play(1, GachaDefine.ePlayType.Gem1));
			Assert.Equal(WWWTypes.ResultCode.GACHA_OUT_OF_PERIOD.ToMessageString(), s_Message);
			Assert.Equal(GachaDefine.eReturnGachaPlay.GachaOutOfPeriod, Play(2, GachaDefine.ePlayType.Gem1));
			Server.EndGacha(3);
			Assert.Equal(GachaDefine.eReturnGachaPlay.GachaOutOfPeriod, StepPlay(3));
			// Refreshing after that leaves the client's gacha list empty.
			GetAll();
			Assert.Empty(Game.Gacha.GetGachaDataList());
		}

		[Fact]
		public void StorePurchase_UnpaidIsAReceiptErrorPaidGivesTheProductsGems()
		{
			JObject p = Boot();
			var req = new JObject { ["productId"] = "gem100" };
			// The session comes straight from the server's login call, so these purchases do not
			// go through the game client.
			string session = (string)Server.Handle("player/login", null, new JObject { ["uuid"] = LocalSaveData.Inst.UUID })["sessionId"];
			// Without payment, the purchase answers 903 and the stored paid gems stay at 300.
			Assert.Equal(903, (int)Server.Handle("store/purchase", session, req)["resultCode"]);
			Assert.Equal(300L, (long)p["player"]["limitedGem"]);
			// Once billing reports payment, gem100 answers result code 0 and adds 100 paid gems,
			// so 300 becomes 400.
			Server.Billing.IsPaid = true;
			JObject res = Server.Handle("store/purchase", session, req);
			Assert.Equal((0, 400L), ((int)res["resultCode"], (long)res["player"]["limitedGem"]));
			// An unknown product id answers 102.
			Assert.Equal(102, (int)Server.Handle("store/purchase", session, new JObject { ["productId"] = "none" })["resultCode"]);
		}
	}
}
