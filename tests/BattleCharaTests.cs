/*
 * Builds player characters outside any battle scene through a test-owned CharacterManager.
 * Instantiate copies a user character's param, fills in the master-data fields and fixed stats
 * that a battle would supply, then instantiates the character and prepares it within one frame.
 * SetupBattle puts the members into one BattlePartyData, sets up each member's battle params,
 * names them, and returns the first member's param. The tests check friendship and weapon
 * corrections, lookup by unique ID and destruction, menu idle animations, buff turns and
 * coefficients, abnormal states, the barrier, HP clamping, death and member-change recast.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Star.Tests
{
	public class BattleCharaTests : GameTest
	{
		/// <summary>
		/// xUnit creates a new class instance for each test, so this manager only ever holds that
		/// test's characters.
		/// </summary>
		private readonly CharacterManager m_CharaMng = new CharacterManager();

		// プレイヤーのキャラを生成して準備を終える. ステータスはバトルが成長テーブルから入れる値.
		private CharacterHandler Instantiate(long mngID, CharacterDefine.eMode mode, WeaponParam weapon = null)
		{
			// The deep copy keeps the edits below away from the param held in UserDataMng.
			CharacterParam param = (CharacterParam)Copy.DeepCopy(Game.UserDataMng.GetUserCharaData(mngID).Param);
			CharacterListDB_Param row = Game.DbMng.CharaListDB.GetParam(param.CharaID);
			param.NamedType = (eCharaNamedType)row.m_NamedType;
			param.ClassType = (eClassType)row.m_Class;
			param.ElementType = (eElementType)row.m_Element;
			// Fixed stats keep the expected numbers exact. For example, Hp 1000 with the +4% of
			// friendship 3 gives 1040, and Atk 200 gives 208, or 258 with a weapon of Atk 50.
			param.Hp = 1000; param.Atk = 200; param.Mgc = 150; param.Def = 100; param.MDef = 80; param.Spd = 100; param.Luck = 50;
			param.LeaderSkillID = 1;
			// This Poison resistance is why the Poison set later in AbnormalsHpBarrierAndRecast
			// never becomes active.
			param.IsRegistAbnormals[(int)eStateAbnormal.Poison] = true;
			NamedParam named = new NamedParam { FriendShip = Game.UserDataMng.GetUserNamedData(param.NamedType).FriendShip };

			CharacterHandler chara = m_CharaMng.InstantiateCharacter(param, named, weapon, eCharaResourceType.Player, param.CharaID, mode, true, CharacterDefine.eFriendType.None);
			chara.Prepare();
			Player.RunFrame();
			// Preparation must complete within the single frame run above, or the helper fails the
			// test.
			Assert.True(chara.IsDonePreparePerfect());
			return chara;
		}

		// パーティに入れてバトルのステータスを作る.
		private CharacterBattleParam SetupBattle(params CharacterHandler[] members)
		{
			BattlePartyData party = new BattlePartyData(new List<CharacterHandler>(members), 0);
			foreach (CharacterHandler chara in members)
			{
				chara.CharaBattle.MyParty = party;
				// Each member is given the party before its params are set up.
				chara.CharaBattle.Param.SetupParams(chara, null);
			}
			// Runs after all members exist because it takes every character the manager holds.
			BattleUtility.SetupCharaNameOnBattle(m_CharaMng.GetCharas());
			return members[0].CharaBattle.Param;
		}

		[Fact]
		public void BattleChara_IsPreparedWithFriendshipAndWeapon_AndFoundByItsOwnID()
		{
			Assert.True(Host.Program.Boot());
			CharacterHandler lamp = Instantiate(1, CharacterDefine.eMode.Battle, new WeaponParam { WeaponID = 1, Atk = 50 });	// ランプ 友情度3.
			CharacterHandler kirara = Instantiate(2, CharacterDefine.eMode.Battle);
			CharacterBattleParam param = SetupBattle(lamp, kirara);

			// 1000 × 1.04 = 1040, and current HP starts equal to the maximum.
			Assert.Equal(new[] { 1040, 1040 }, new[] { param.GetHp(), param.FixedMaxHp() });	// 友情度3の補正 +4%.
			Assert.Equal(208 + 50, param.FixedAtk());
			Assert.Equal(204, kirara.CharaBattle.Param.FixedAtk());	// 武器無し, 友情度2 は +2%.
			Assert.Equal(new[] { "ランプ", "ランプ" }, new[] { lamp.CharaBattle.Name, lamp.GetNickName() });

			// After DestroyChara and one frame, the manager no longer finds the character, one
			// character remains, and Unity's overloaded == reports the destroyed object as null.
			Assert.NotEqual(lamp.UniqueID, kirara.UniqueID);
			Assert.Same(lamp, m_CharaMng.FindChara(lamp.UniqueID));
			Assert.Same(kirara, m_CharaMng.FindChara(kirara.UniqueID));
			m_CharaMng.DestroyChara(lamp);
			Player.RunFrame();
			Assert.Null(m_CharaMng.FindChara(lamp.UniqueID));
			Assert.Equal(1, m_CharaMng.GetCharaNum());
			Assert.True(lamp == null);
		}

		[Fact]
		public void MenuChara_FacesLeftInItsIdle_TheSkirtIdleForBody1()
		{
			Assert.True(Host.Program.Boot());
			CharacterHandler lamp = Instantiate(1, CharacterDefine.eMode.Menu);
			CharacterHandler kirara = Instantiate(2, CharacterDefine.eMode.Menu);	// 体型1.
			Player.RunFrames(30);

			// In menu mode the character faces left, body type 1 uses the skirt idle clip, and the
			// first model set is active.
			Assert.Equal(CharacterDefine.eDir.L, lamp.CharaAnim.Dir);
			Assert.True(lamp.CharaAnim.IsPlayingAnim("room_idle_L"));
			Assert.True(kirara.CharaAnim.IsPlayingAnim("room_idle_skirt_L"));
			Assert.True(lamp.CharaAnim.ModelSets[0].m_Obj.activeSelf);
		}

		[Fact]
		public void Buffs_LastTheirTurns_AndChangeTheStatus()
		{
			Assert.True(Host.Program.Boot());
			CharacterBattleParam param = SetupBattle(Instantiate(1, CharacterDefine.eMode.Battle));

			// A +0.5 Atk buff for 2 turns on self: 208 × 1.5 = 312.
			param.SetStatusBuff(BattleDefine.eStatus.Atk, eSkillTurnConsume.Self, 2, 0.5f);
			Assert.Equal(312, param.FixedAtk());
			param.DecreaseTurnStatusBuffAll(false);	// 他のターンでは減らない.
			// The turn the buff was set in counts as well, so a 2-turn buff survives two own-turn
			// decrements and ends on the third, bringing Atk back to 208.
			param.DecreaseTurnStatusBuffAll(true);
			param.DecreaseTurnStatusBuffAll(true);
			Assert.Equal(0.5f, param.GetStatusBuffValue(BattleDefine.eStatus.Atk));
			param.DecreaseTurnStatusBuffAll(true);
			Assert.Equal(208, param.FixedAtk());

			int spd = (int)BattleDefine.eStatus.Spd;
			Assert.Equal(0, param.GetStatusBuffFlags()[spd]);
			// A 0.8 coefficient alone sets the flag to 1. A second buff multiplies into it rather
			// than replacing it, and the product flips the flag to -1.
			param.SetStatusBuff(BattleDefine.eStatus.Spd, eSkillTurnConsume.Self, 2, 0.8f);
			Assert.Equal(1, param.GetStatusBuffFlags()[spd]);
			param.SetStatusBuff(BattleDefine.eStatus.Spd, eSkillTurnConsume.Self, 2, 1.5f);	// 係数の積 1.2.
			Assert.Equal(-1, param.GetStatusBuffFlags()[spd]);

			// ランプは炎: 水が弱点(x2)、風に耐性(x0.5).
			Assert.Equal(new[] { 1f, 2f, 1f, 0.5f }, new[] { param.FixedElementCoef(eElementType.Fire), param.FixedElementCoef(eElementType.Water), param.FixedElementCoef(eElementType.Earth), param.FixedElementCoef(eElementType.Wind) });
			// The 0.5 resistance multiplies the water weakness of 2 down to 1.
			param.SetResistElement(eElementType.Water, eSkillTurnConsume.Self, 2, 0.5f);
			Assert.Equal(1f, param.FixedElementCoef(eElementType.Water));

			param.SetNextBuff(BattleDefine.eNextBuff.Atk, 0.3f);
			// A buff that is only Ready is not cleared by this reset; only a Used one is.
			param.ResetNextBuffIfUsed();
			Assert.Equal(BattleDefine.NextBuff.eStep.Ready, param.GetNextBuff(BattleDefine.eNextBuff.Atk).Step);
			param.SetUsedNextBuffIfAvailable(BattleDefine.eNextBuff.Atk);
			Assert.Equal(BattleDefine.NextBuff.eStep.Used, param.GetNextBuff(BattleDefine.eNextBuff.Atk).Step);
			// Once used, the coefficient is 1 + 0.3, and the reset after use returns it to 1.
			Assert.Equal(1.3f, param.GetNextBuffCoef(BattleDefine.eNextBuff.Atk));
			param.ResetNextBuffIfUsed();
			Assert.Equal(1f, param.GetNextBuffCoef(BattleDefine.eNextBuff.Atk));
		}

		[Fact]
		public void AbnormalsHpBarrierAndRecast_FollowTheRules()
		{
			Assert.True(Host.Program.Boot());
			CharacterBattleParam param = SetupBattle(Instantiate(1, CharacterDefine.eMode.Battle));

			param.SetStateAbnormal(eStateAbnormal.Poison, 3);	// 耐性あり.
			param.SetStateAbnormal(eStateAbnormal.Sleep, 2);
			Assert.Equal(new[] { false, true }, new[] { param.IsEnableStateAbnormal(eStateAbnormal.Poison), param.IsEnableStateAbnormal(eStateAbnormal.Sleep) });
			// Sleep can only be cancelled after the character has been attacked while sleeping.
			Assert.False(param.CanPossibleCancelSleep());
			param.SetWasAttackedOnSleeping(true);
			Assert.True(param.CanPossibleCancelSleep());
			// Three own-turn decrements end the 2-turn Sleep, counting the turn it was set in, and
			// no other abnormal remains.
			for (int i = 0; i < 3; i++) param.DecreaseTurnStateAbnormalAll(true);
			Assert.False(param.IsEnableStateAbnormalAny());

			// A barrier cutting 0.5 for 2 counts: each DecreaseBarrier uses one count, and after
			// the second both the ratio and the count read 0.
			param.SetBarrier(0.5f, 2);
			param.DecreaseBarrier();
			Assert.Equal(0.5f, param.GetBarrierCutRatio());
			param.DecreaseBarrier();
			Assert.Equal(new[] { 0f, 0f }, new[] { param.GetBarrierCutRatio(), param.GetBarrierCount() });

			// CalcHp clamps to the range 0 to the maximum: 1040 + 500 stays 1040, and a loss of
			// 5000 stops at 0.
			Assert.Equal(1040, param.CalcHp(500));
			Assert.Equal(0, param.CalcHp(-5000));
			Assert.False(param.IsDead());	// 行動不能なだけ.
			param.SetDeadDetail(BattleDefine.eDeadDetail.Dead_Ready);
			Assert.True(param.IsDead());

			param.MemberChangeRecastFull();
			// A full recast equals the MemberChangeRecast value in BattleDefineDB, and one
			// decrement leaves the maximum less one.
			Assert.Equal((int)Game.DbMng.BattleDefineDB.m_Params[(int)eBattleDefineDB.MemberChangeRecast].m_Value, param.GetMemberChangeRecast());
			param.MemberChangeRecastDecrement();
			Assert.Equal(param.GetMemberChangeRecastMax() - 1, param.GetMemberChangeRecast());
		}
	}
}
