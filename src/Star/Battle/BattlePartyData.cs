/*
 * Ties a party's member list to the index of its leader and reports the leader's leader skill ID.
 * It returns -1 when the index is out of range or that slot is null. The list is held by
 * reference, so members added later are seen too.
 */
using System.Collections.Generic;

namespace Star
{
	/// <summary>
	/// バトルのパーティ. メンバーとリーダー.
	/// </summary>
	public class BattlePartyData
	{
		private List<CharacterHandler>	m_Members;
		private int						m_LeaderIndex;

		public BattlePartyData(List<CharacterHandler> members, int leaderIndex)
		{
			m_Members = members;
			m_LeaderIndex = leaderIndex;
		}

		/// <summary>
		/// リーダースキルID. リーダーがいないかスキルが無ければ-1.
		/// </summary>
		public int GetLeaderSkillID()
		{
			if(m_LeaderIndex < 0 || m_LeaderIndex >= m_Members.Count || m_Members[m_LeaderIndex] == null)
			{
				return -1;
			}
			return m_Members[m_LeaderIndex].CharaParam.LeaderSkillID;
		}
	}
}
