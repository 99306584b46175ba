using Xunit;

namespace Star.Tests
{
	// The schedule drop lottery (no scene calls it yet). Tags from src/Resources/Prefab/FldDB/ScheduleName.json:
	// 101 a normal row (drops 1 or 2 at 50/50), 102 a chara row (table 1000 plus the chara's m_DropItemKey).
	public class ScheduleDropTests : GameTest
	{
		/// <summary>
		/// Each test starts from a freshly loaded table, whatever an earlier test left set up.
		/// </summary>
		public ScheduleDropTests() { ScheduleNameUtil.DatabaseRelease(); ScheduleNameUtil.DatabaseSetUp(); }

		/// <summary>
		/// Release again so the next test class does not inherit this table.
		/// </summary>
		public override void Dispose() { ScheduleNameUtil.DatabaseRelease(); base.Dispose(); }

		/// <summary>
		/// Seeding just before the call fixes the draws, so each seed always gives the same drop.
		/// </summary>
		private static UserFieldCharaData.RoomInCharaData Drop(int seed, int tag, eTownMoveState move)
		{
			var chara = new UserFieldCharaData.RoomInCharaData(new WWWTypes.PlayerFieldPartyMember { managedCharacterId = 1, characterId = 1001 });
			UnityEngine.Random.InitState(seed);
			ScheduleNameUtil.CalcScheduleTagToDropItemKey(chara, tag, 60, 1001, move);
			return chara;
		}

		[Fact]
		public void SetUp_LoadsTheTags_AnUnknownIdGivesRowZero()
		{
			Assert.True(ScheduleNameUtil.IsSetUp());
			Assert.Equal(102, ScheduleNameUtil.GetScheduleNameTag(102).m_ID);
			// An unknown id does not fail: it gets the first row, whose ID is 101.
			Assert.Equal(101, ScheduleNameUtil.GetScheduleNameTag(999).m_ID);
		}

		[Fact]
		public void TargetMove_SetsTheDrawnDrop_ACharaRowAddsItsKey_OtherMovesNothing()
		{
			Assert.True(Host.Program.Boot());
			// normal row: the second draw picks the entry (seed 1 draws 11: the first; seed 0 draws 81: the second).
			UserFieldCharaData.RoomInCharaData chara = Drop(1, 101, eTownMoveState.TargetMove);
			Assert.Equal((1, 1.0f), (chara.m_ScheduleDropKey, chara.m_ScheduleDropMag));
			Assert.Equal(2, Drop(0, 101, eTownMoveState.TargetMove).m_ScheduleDropKey);
			// chara row: 1000 + ランプ's key 10, an item of FieldItemDropListDB.
			chara = Drop(1, 102, eTownMoveState.TargetMove);
			Assert.Equal((1010, 1.0f), (chara.m_ScheduleDropKey, chara.m_ScheduleDropMag));
			// Any move but TargetMove leaves the key at -1 for both kinds of row.
			Assert.Equal(-1, Drop(1, 101, eTownMoveState.Non).m_ScheduleDropKey);
			Assert.Equal(-1, Drop(1, 102, eTownMoveState.Non).m_ScheduleDropKey);
		}
	}
}
