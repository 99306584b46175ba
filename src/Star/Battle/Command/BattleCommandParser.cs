/*
 * Fills a per-element table of damage coefficients for a defender of one element. Each entry
 * defaults to 1. The one element the defender is weak to gets the weak coefficient from the battle
 * define DB, and the one it resists gets the regist coefficient.
 */
namespace Star
{
	public static class BattleCommandParser
	{
		//属性ごとの弱点属性と耐性属性. 炎・水・土・風は 水>炎>風>土>水 の四すくみ、月と陽は互いに弱点.
		private static readonly eElementType[] WEAK_ELEMENTS = { eElementType.Water, eElementType.Earth, eElementType.Wind, eElementType.Fire, eElementType.Sun, eElementType.Moon };
		private static readonly eElementType[] REGIST_ELEMENTS = { eElementType.Wind, eElementType.Fire, eElementType.Water, eElementType.Earth, eElementType.None, eElementType.None };

		/// <summary>
		/// 固有属性から、各属性で攻撃されたときのデフォルト属性補正をセットする.
		/// </summary>
		public static void SetupDefaultElementCoef(eElementType elementType, ref float[] out_coefs)
		{
			for(int i = 0; i < out_coefs.Length; i++)
			{
				out_coefs[i] = 1.0f;
				// A defender with no element keeps 1 for every attacker.
				if(elementType == eElementType.None)
				{
					continue;
				}
				// The loop index is cast to eElementType as the attacking element, and the
				// defender's element picks one entry from each table, so at most one slot gets the
				// weak value and at most one gets the regist value.
				if((eElementType)i == WEAK_ELEMENTS[(int)elementType])
				{
					out_coefs[i] = BattleUtility.DefVal(eBattleDefineDB.ElementCoefWeak);
				}
				else if((eElementType)i == REGIST_ELEMENTS[(int)elementType])
				{
					out_coefs[i] = BattleUtility.DefVal(eBattleDefineDB.ElementCoefRegist);
				}
			}
		}
	}
}
