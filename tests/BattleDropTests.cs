using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Star.Tests
{
	public class BattleDropTests : GameTest
	{
		private const int QuestID = 1101001;

		// The quest's drops as the battle schedules them at its start.
		private static List<BattleDropItems> ScheduleDrops(float probAdd)
		{
			QuestListDB_Param quest = Game.DbMng.QuestListDB.GetParam(QuestID);
			// The enemies are drawn from the quest first; the drops are scheduled from them, with
			// probAdd added to each row.
			BattleUtility.CreateOccurEnemy(ref quest, out BattleOccurEnemy occur);
			BattleUtility.CreateScheduleDropItems(occur, probAdd, out List<BattleDropItems> drops);
			return drops;
		}

		[Fact]
		public void Drops_OnePerEnemyOfEachWave_ByTheRowsWithTheRarestBox()
		{
			Assert.True(Host.Program.Boot());
			List<BattleDropItems> drops = ScheduleDrops(0f);

			// Two enemies in wave 1, three in wave 2: one drop entry each, dropping or not.
			Assert.Equal(new[] { 2, 3 }, drops.Select(d => d.Items.Length));
			// wave 1: a 100% row drops 2 of the ★1 item (box 0); an enemy with drop ID -1 drops nothing.
			BattleDropItem first = drops[0].Items[0];
			Assert.Equal((2001, 2), (first.GetDropDataAt(0).ID, first.GetDropDataAt(0).Num));
			Assert.Equal(0, first.GetTreasureBoxIndex());
			Assert.False(drops[0].Items[1].IsDrop());
			Assert.Equal(-1, drops[0].Items[1].GetTreasureBoxIndex());
			// wave 2: a 0% row drops nothing; ★1 and ★5 together give the ★5 box.
			Assert.False(drops[1].Items[0].IsDrop());
			Assert.Equal(2, drops[1].Items[1].GetDropDataNum());
			// Box indices run 0 for ★1, 1 for ★3 and 2 for ★5; the rarest item present picks the
			// box.
			Assert.Equal(2, drops[1].Items[1].GetTreasureBoxIndex());
		}

		[Fact]
		public void DropProbAdd_OnlyWhenAListedCharaJoins_RaisesEveryRow()
		{
			Assert.True(Host.Program.Boot());
			QuestListDB_Param quest = Game.DbMng.QuestListDB.GetParam(QuestID);

			// Neither 1001 nor 1002 is listed for the quest; 1004 is, and adds 10.
			Assert.Equal(0f, BattleUtility.CalcDropItemProbAdd(new List<int> { 1001, 1002 }, ref quest));
			float add = BattleUtility.CalcDropItemProbAdd(new List<int> { 1001, 1004 }, ref quest);
			Assert.Equal(10f, add);
			// with 100 added the 0% row drops too: the ★3 item, box 1.
			BattleDropItem raised = ScheduleDrops(add * 10f)[1].Items[0];
			Assert.Equal(2002, raised.GetDropDataAt(0).ID);
			Assert.Equal(1, raised.GetTreasureBoxIndex());
		}

		[Fact]
		public void SavedBattle_KeepsQuestAndPhase_ABrokenSaveGivesNone()
		{
			string save = BattleUtility.BSDToSaveResponse(new BattleSystemData { QuestID = QuestID, Phase = 1 });

			BattleSystemData bsd = BattleUtility.SaveResponseToBSD(save);
			Assert.Equal((QuestID, 1), (bsd.QuestID, bsd.Phase));
			Assert.Equal(QuestID, BattleUtility.GetQuestIDFromSaveResponse(save));

			// Cutting off the last character is enough to make the save unreadable: null and -1.
			string broken = save.Substring(0, save.Length - 1);
			Assert.Null(BattleUtility.SaveResponseToBSD(broken));
			Assert.Equal(-1, BattleUtility.GetQuestIDFromSaveResponse(broken));
		}

		[Fact]
		public void Camera_MoveRangeClampsThePosition_PinchClampsTheSize()
		{
			GameCamera gameCamera = LoadScene("GameCamera").GetComponent<GameCamera>();
			Camera cam = gameCamera.GetComponentInChildren<Camera>();
			Transform tr = gameCamera.transform.Find("m_Transform");
			PinchEventListener pinch = gameCamera.GetComponentInChildren<PinchEventListener>();
			// the range less what the view covers at that size (height 2 * size, width that * aspect).
			float XMax(float size) { return (30f - 2f * size * cam.aspect) / 2f; }
			float YMax(float size) { return (20f - 2f * size) / 2f; }

			gameCamera.SetMoveRange(30f, 20f);
			tr.localPosition = new Vector3(100f, -100f, 0f);
			Player.RunFrame();
			// The clamp is applied within one frame, to the far +x and −y edges.
			Assert.Equal(XMax(5f), tr.localPosition.x, 3);
			Assert.Equal(-YMax(5f), tr.localPosition.y, 3);

			// fingers 100 px apart, then 400: 4x in stops at m_SizeMin.
			pinch.Pinch(new Vector2(600f, 375f), new Vector2(700f, 375f));
			pinch.Pinch(new Vector2(450f, 375f), new Vector2(850f, 375f));
			Assert.Equal(3f, cam.orthographicSize);
			pinch.Release();
			// 10x out stops at m_SizeMax, and the wider view pulls the position in.
			pinch.Pinch(new Vector2(450f, 375f), new Vector2(850f, 375f));
			// 400 px to 40 px is 10x out: 3 × 10 = 30, held to 5.5.
			pinch.Pinch(new Vector2(630f, 375f), new Vector2(670f, 375f));
			Assert.Equal(5.5f, cam.orthographicSize);
			Assert.Equal(XMax(5.5f), tr.localPosition.x, 3);
			Assert.Equal(-YMax(5.5f), tr.localPosition.y, 3);
			pinch.Release();
			// within the range the size follows the fingers: 5.5 / 1.25.
			pinch.Pinch(new Vector2(600f, 375f), new Vector2(700f, 375f));
			pinch.Pinch(new Vector2(590f, 375f), new Vector2(715f, 375f));
			Assert.Equal(4.4f, cam.orthographicSize, 3);

			// a drag starts only off the UI: a point is over a UI part in its size on the screen (its canvas scaled 2x).
			var canvas = new GameObject("Canvas");
			canvas.transform.localScale = new Vector3(2f, 2f, 1f);
			var button = new GameObject("Button").AddComponent<UnityEngine.UI.Image>();
			button.transform.SetParent(canvas.transform, false);
			button.transform.position = new Vector3(200f, 200f, 0f);
			((RectTransform)button.transform).sizeDelta = new Vector2(100f, 100f);
			// 100 wide scaled 2x is 200 on screen, so 100 either side of 200: 290 is inside, 310
			// outside.
			Assert.True(UIUtility.CheckPointOverUI(new Vector2(290f, 200f)));
			Assert.False(UIUtility.CheckPointOverUI(new Vector2(310f, 200f)));
		}
	}
}
