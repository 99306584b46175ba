/*
 * Checks the character wrappers used by the edit result screens and the support data. Each wrapper
 * answers getters from its result or simulation data where that data has a value, and falls back
 * to the user's character or the master data otherwise. Two local subclasses cover a simulation
 * with no data and an upgrade result that counts how often it is converted.
 */
using System.Collections.Generic;
using Xunit;

namespace Star.Tests
{
	public class WrapperTests : GameTest
	{
		// 進化シミュレーションのパラメータが無いとき.
		private class NoParamEvolutionWrapper : AfterEvolutionParamWrapper
		{
			/// <summary>
			/// Clears the simulation data after the base constructor has run, so every getter has
			/// to fall back to the user's character.
			/// </summary>
			public NoParamEvolutionWrapper(EditUtility.SimulateEvolutionParam param) : base(param) { m_Param = null; }
		}

		// 強化結果の出力パラメータ. 計算した回数を数える.
		private class UpgradeAfterWrapper : CharacterEditResultSceneBeforeAfterPairPartBasedOutputCharaParamCharacterDataWrapper<EditMain.UpgradeResultData>
		{
			/// <summary>
			/// Counts how many times the result is turned into a character parameter.
			/// </summary>
			public int m_CalcCount;
			public UpgradeAfterWrapper(EditMain.UpgradeResultData result) : base(eCharacterDataType.AfterUpgradeParam, result) { }

			protected override EditUtility.OutputCharaParam ConvertResultDataToCharaParam(EditMain.UpgradeResultData result)
			{
				m_CalcCount++;
				// The next-level exp is fixed at 500 so that it can be checked.
				return new EditUtility.OutputCharaParam { Lv = result.m_AfterLv, NowExp = result.m_AfterExp, NextMaxExp = 500 };
			}
		}

		[Fact]
		public void EditResultWrappers_GiveTheAfterValuesOverTheUserChara()
		{
			Assert.True(Host.Program.Boot());
			UserCharacterData chara = Game.UserDataMng.GetUserCharaData(1);	// ランプ Lv20/40, 限界突破0.

			var limitBreak = new LimitBreakResultBeforeAfterPairAfterPartCharacterWrapper(new EditMain.LimitBreakResultData { m_CharaMngID = 1, m_AfterMaxLv = 50, m_AfterMaxUniqueSkillLv = 6, m_AfterMaxClassSkillLv = new[] { 6, 0 } });
			// The level, 20, comes from the user's character. The max level and skill caps come
			// from the limit break result.
			Assert.Equal(new object[] { 1001, 20, 50, 6, 6 }, new object[] { limitBreak.GetCharaId(), limitBreak.GetLv(), limitBreak.GetMaxLv(), limitBreak.GetUniqueSkillMaxLv(), limitBreak.GetClassSkillLevels()[0] });

			var evolution = new EditUtility.SimulateEvolutionParam { nowUserCharaData = chara, afterCharaId = 1002, afterMaxLv = 60, afterLimitBreak = 1 };
			var after = new AfterEvolutionParamWrapper(evolution);
			// The evolved chara, max level, limit break and class come from the simulation, while
			// the level, 20, is still the current character's.
			Assert.Equal(new object[] { 1002, 60, 1, eClassType.Magician, 20 }, new object[] { after.GetCharaId(), after.GetMaxLv(), after.GetLimitBreak(), after.GetClassType(), after.GetLv() });
			var noParam = new NoParamEvolutionWrapper(evolution);
			// With no simulation data, the values fall back to the user's current character: 1001,
			// max level 40, limit break 0, Fighter.
			Assert.Equal(new object[] { 1001, 40, 0, eClassType.Fighter }, new object[] { noParam.GetCharaId(), noParam.GetMaxLv(), noParam.GetLimitBreak(), noParam.GetClassType() });

			var upgrade = new UpgradeAfterWrapper(new EditMain.UpgradeResultData { m_CharaMngID = 1, m_AfterLv = 22, m_AfterExp = 120 });
			Assert.Equal(new object[] { 22, 120L, 500L, 22 }, new object[] { upgrade.GetLv(), upgrade.GetNowExp(), upgrade.GetNowMaxExp(), upgrade.GetCharaParamLvOnly().Lv });
			// Four getters ran, but the conversion ran once, so the converted parameter is kept
			// and reused.
			Assert.Equal(1, upgrade.m_CalcCount);
			// The max level is not in an upgrade result, so it comes from the user's character.
			Assert.Equal(40, upgrade.GetMaxLv());
		}

		[Fact]
		public void UserSupportDataWrapper_ReadsTheMasterData()
		{
			Assert.True(Host.Program.Boot());
			var support = new UserSupportDataWrapper(new UserSupportData { MngID = 7, CharaID = 1004, Lv = 30, MaxLv = 50, LimitBreak = 1, UniqueSkillLv = 3, ClassSkillLvs = new[] { 2 }, WeaponID = -1, FriendShip = 2 });
			Assert.Equal(new object[] { eClassType.Knight, eCharaNamedType.Named_0003, eRare.Star5, 15, 5, 6, 2 },
				new object[] { support.GetClassType(), support.GetCharaNamedType(), support.GetRarity(), support.GetCost(), support.GetFriendshipMax(), support.GetUniqueSkillMaxLv(), support.GetClassSkillLevel(0) });
			Assert.Equal(0, support.GetClassSkillLearnDatas()[0].ExpTableID);	// the chara's skill exp table
			Assert.Equal(4, support.GetWeaponId());			// 武器無しはクラスの初期装備.
			Assert.Equal(-1, support.GetWeaponLv());
			// The cost is 17 with weapon 4, against the 15 reported without a weapon above.
			Assert.Equal(17, EditUtility.CalcCharaCostFromUserSupportData(new UserSupportData { CharaID = 1004, WeaponID = 4 }, true));
		}
	}
}
