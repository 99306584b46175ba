/*
 * Checks the quest log request that a battle result sends to the in-process server. QuestLogSet
 * issues Request_QuestLogSet, runs until the callback hands over a response and returns its result
 * code. The test first removes the server's saved battle and gets INVALID_PARAMETERS. It then
 * saves a battle of quest 1101002 with a result holding two certain drops, and checks the clear,
 * the first-clear flag, the item totals on the server and the client, and that the save is ended
 * on both sides.
 */
using System.Linq;
using Galvitia;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Star.Tests
{
	public class BattleQuestTests : GameTest
	{
		// Sends the battle's result as its Result state does; the response's code.
		private static WWWTypes.ResultCode QuestLogSet()
		{
			PlayerResponseTypes.Questlogset res = null;
			Game.QuestMng.Request_QuestLogSet((w, r) => res = r);
			RunUntil(() => res != null);
			return res.GetResult();
		}

		[Fact]
		public void QuestLogSet_NoSavedBattleIsAnError_AClearMarksTheQuestAddsTheDropsAndEndsTheSave()
		{
			Assert.True(Host.Program.Boot());
			JObject p = ServerPlayer();
			string save = (string)p["questSaveResponse"];
			Assert.Equal(1101001, BattleUtility.GetQuestIDFromSaveResponse(save));	// the seed's, before any wave
			p["questSaveResponse"] = null;
			BattleResult result = Game.QuestMng.GetResult();
			result.Reset();
			result.m_Status = BattleResult.eStatus.Clear;
			Assert.Equal(WWWTypes.ResultCode.INVALID_PARAMETERS, QuestLogSet());

			p["questSaveResponse"] = BattleUtility.BSDToSaveResponse(new BattleSystemData { QuestID = 1101002 });
			var drop = new BattleDropItem();
			var row = new QuestWaveDropItemDB_Param { m_DropItemIDs = new[] { 2001, 3001 }, m_DropItemNums = new[] { 2, 1 }, m_DropProbabilitys = new[] { 100f, 100f } };
			// With 100% rows and 0 added probability, both items are certain to drop.
			drop.Setup(ref row, 0f);
			result.m_DropItems.Add(drop);
			Assert.Equal(WWWTypes.ResultCode.SUCCESS, QuestLogSet());
			Assert.True(Game.QuestMng.GetResult().m_IsFirstClear);
			Assert.Equal(new[] { 1101001, 1101002 }, p["clearedQuestIds"].Values<int>());
			Assert.Equal(new[] { 5, 1 }, new[] { 2001, 3001 }.Select(id => (int)p["itemSummary"].First(i => (int)i["id"] == id)["amount"]));
			Assert.Equal(5, Game.UserDataMng.UserItemDatas.Find(d => d.ItemID == 2001).ItemNum);
			Assert.Equal(JTokenType.Null, p["questSaveResponse"].Type);
			Assert.False(Game.QuestMng.IsExistSaveResponse());
		}
	}
}
