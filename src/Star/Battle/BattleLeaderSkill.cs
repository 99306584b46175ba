/*
 * Wraps a LeaderSkillListDB row as a battle leader skill. The parser looks up a leader skill ID
 * through the game system's database manager and returns null when the ID is -1.
 */
namespace Star {
	//*******************************************************
	// リーダースキル. LeaderSkillListDB の行.
	//*******************************************************
	public class BattleLeaderSkill {
		public LeaderSkillListDB_Param	m_Param;

		public BattleLeaderSkill(LeaderSkillListDB_Param param) {
			m_Param = param;
		}
	}

	public static class BattleLeaderSkillParser {
		/// <summary>
		/// リーダースキルIDからリーダースキルを作る. -1なら無し(null).
		/// </summary>
		public static BattleLeaderSkill Parse(int leaderSkillID, CharacterHandler owner) {
			if (leaderSkillID == -1) {
				return null;
			}
			return new BattleLeaderSkill(SingletonMonoBehaviour<GameSystem>.Inst.DbMng.LeaderSkillListDB.GetParam(leaderSkillID));
		}
	}
}
