namespace Star
{
	public static class EditUtility
	{
		/// <summary>
		/// パーティのメンバーのコストの合計.
		/// </summary>
		public static int CalcPartyTotalCostAt(int partyIndex)
		{
			GameSystem gameSystem = SingletonMonoBehaviour<GameSystem>.Inst;
			UserBattlePartyData party = gameSystem.UserDataMng.UserBattlePartyDatas[partyIndex];
			int cost = 0;
			for (int i = 0; i < party.GetSlotNum(); i++)
			{
				UserCharacterData chara = gameSystem.UserDataMng.GetUserCharaData(party.GetMemberAt(i));
				if (chara != null)
				{
					cost += gameSystem.DbMng.CharaListDB.GetParam(chara.Param.CharaID).m_Cost;
				}
			}
			return cost;
		}
	}
}
