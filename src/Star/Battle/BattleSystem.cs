/*
 * Runs a simplified battle loop frame by frame. SystemAwake restores the quest from the save
 * response, builds up to three party members and the enemy waves, and starts wave 0. SystemUpdate
 * then lets a flying projectile finish, checks for defeat, wave clear and victory, and otherwise
 * fires a projectile from the turn owner. Damage is applied in OnArrival when the projectile
 * lands. EndTurn then ages every living character's timed effects, and NextTurn picks the next
 * living character by speed. Only one projectile exists at a time, so turns never overlap.
 */
using System.Collections.Generic;
using Star.UI.Battle;
using UnityEngine;

namespace Star
{
	/// <summary>
	/// バトルの進行. 速い順の手番で、味方は攻撃ボタン、敵は先頭の味方へ. 弾が着いたらダメージ.
	/// </summary>
	public class BattleSystem : MonoBehaviour
	{
		private const float PROJECTILE_SPEED = 10f;
		private const string PROJECTILE_EFFECT_ID = "ef_btl_projectile";

		private QuestListDB_Param m_QuestParam;
		private BattleResult m_QuestResult;
		private CharacterManager m_CharaMng;
		private List<CharacterHandler> m_Party = new List<CharacterHandler>();
		private List<CharacterHandler> m_Enemies = new List<CharacterHandler>();
		private BattleOccurEnemy m_OccurEnemy;
		private List<BattleDropItems> m_ScheduleDropItems;
		private BattleDropObjectManager m_DropObjMng = new BattleDropObjectManager();
		/// <summary>
		/// Turn order for the current round. NextTurn rebuilds it once m_OrderIdx reaches the end.
		/// </summary>
		private List<CharacterHandler> m_Order = new List<CharacterHandler>();
		private int m_OrderIdx;
		/// <summary>
		/// Stays -1 until the first wave starts.
		/// </summary>
		private int m_WaveIdx = -1;
		private SkillActionProjectile m_Projectile;
		private CharacterHandler m_TurnOwner;
		private BattleUI m_UI;
		private BattlePosLocator m_PlayerLocator, m_EnemyLocator;
		/// <summary>
		/// SystemUpdate does nothing before SystemAwake completes or after SystemDestroy. An awake
		/// that fails at the quest check leaves m_IsAwake false.
		/// </summary>
		private bool m_IsAwake, m_IsDestroyed;

		public QuestListDB_Param QuestParam { get { return m_QuestParam; } }
		public BattleResult QuestResult { get { return m_QuestResult; } }
		public List<CharacterHandler> Party { get { return m_Party; } }
		public List<CharacterHandler> Enemies { get { return m_Enemies; } }
		public CharacterHandler TurnOwner { get { return m_TurnOwner; } }
		public int WaveIdx { get { return m_WaveIdx; } }
		public BattleCommandSolveResult LastSolveResult { get; private set; }

		public void SystemAwake()
		{
			GameSystem gs = SingletonMonoBehaviour<GameSystem>.Inst;
			QuestManager.QuestData quest = gs.QuestMng.GetQuestData(BattleUtility.GetQuestIDFromSaveResponse(gs.QuestMng.SaveResponse));
			if (quest == null)
			{	// 中断したバトルが無い(終わった)か、そのクエストが無い: エラーを出して街へ.
				APIUtility.ShowErrorWindowOk(gs.DbMng.GetTextMessage(eText_MessageDB.QuestRestartFailedMessage), () => SingletonMonoBehaviour<SceneLoader>.Inst.TransitSceneAsync(SceneDefine.eSceneID.Town));
				return;
			}
			m_QuestParam = quest.m_Param;
			m_QuestResult = gs.QuestMng.GetResult();
			// The same result object that BattleState_Result later reads is reset here and filled
			// in place.
			m_QuestResult.Reset();

			Transform root = transform.parent;
			m_UI = root.GetComponentInChildren<BattleUI>();
			m_PlayerLocator = root.Find("PlayerPosLocator").GetComponent<BattlePosLocator>();
			m_EnemyLocator = root.Find("EnemyPosLocator").GetComponent<BattlePosLocator>();
			m_CharaMng = new CharacterManager();

			// パーティ(選択中のバトルパーティ. 空きは詰める).
			UserDataManager udm = gs.UserDataMng;
			UserBattlePartyData party = udm.UserBattlePartyDatas[LocalSaveData.Inst.SelectedPartyIndex];
			List<int> charaIDs = new List<int>();
			// Walks the slots in order and stops once three members are built. Empty or unknown
			// slots are skipped, so slots [A, empty, B, C] give the party A, B, C.
			for (int i = 0; i < party.GetSlotNum() && m_Party.Count < 3; i++)
			{
				UserCharacterData uc = udm.GetUserCharaData(party.GetMemberAt(i));
				if (uc == null)
				{
					continue;
				}
				CharacterListDB_Param db = gs.DbMng.CharaListDB.GetParam(uc.Param.CharaID);
				CharacterParam cp = new CharacterParam { CharaID = db.m_CharaID, Lv = uc.Param.Lv, NamedType = (eCharaNamedType)db.m_NamedType, ClassType = (eClassType)db.m_Class, ElementType = (eElementType)db.m_Element, Hp = db.m_Hp, Atk = db.m_Atk, Def = db.m_Def, Spd = db.m_Spd };
				WeaponParam wp = new WeaponParam();
				// Finds the slot's weapon by management ID. With no match, the class default
				// weapon is set up instead, and in both cases the stats come from the weapon DB
				// row.
				UserWeaponData uw = udm.UserWeaponDatas.Find((UserWeaponData w) => w.MngID == party.GetWeaponAt(i));
				if (uw != null)
				{
					wp.WeaponID = uw.WeaponID;
				}
				else
				{
					CharacterUtility.SetupDefaultWeaponParam(wp, cp.ClassType);
				}
				WeaponListDB_Param wdb = gs.DbMng.WeaponListDB.GetParam(wp.WeaponID);
				wp.Atk = wdb.m_Atk; wp.Mgc = wdb.m_Mgc; wp.Def = wdb.m_Def; wp.MDef = wdb.m_MDef;
				UserNamedData und = udm.GetUserNamedData(cp.NamedType);
				// Characters without named data get no NamedParam.
				NamedParam np = und == null ? null : new NamedParam { FriendShip = und.FriendShip };
				// The locator index is the current party count, so placement follows the packed
				// order rather than the slot number.
				m_Party.Add(CreateChara(cp, np, wp, true, m_PlayerLocator.GetLocator(m_Party.Count)));
				// Only IDs of members actually built are collected, and they feed the drop
				// probability bonus below.
				charaIDs.Add(cp.CharaID);
			}
			// Leader index 0 makes the first built member the leader.
			BattlePartyData partyData = new BattlePartyData(m_Party, 0);
			foreach (CharacterHandler h in m_Party)
			{
				h.CharaBattle.MyParty = partyData;
				h.CharaBattle.Param.SetupParams(h, null);
			}
			BattleUtility.SetupCharaNameOnBattle(m_Party);

			// 敵とドロップ.
			BattleUtility.CreateOccurEnemy(ref m_QuestParam, out m_OccurEnemy);
			float probAdd = BattleUtility.CalcDropItemProbAdd(charaIDs, ref m_QuestParam);
			// Drops for every wave are rolled up front. OnArrival looks them up by wave and enemy
			// index, so each wave's item list must follow that wave's enemy order.
			BattleUtility.CreateScheduleDropItems(m_OccurEnemy, probAdd, out m_ScheduleDropItems);
			m_DropObjMng.Setup(transform);

			StartWave(0);
			m_IsAwake = true;
		}

		private CharacterHandler CreateChara(CharacterParam cp, NamedParam np, WeaponParam wp, bool isUser, Transform locator)
		{
			// The object name is the side prefix followed by the chara ID.
			CharacterHandler h = m_CharaMng.InstantiateCharacter(cp, np, wp, isUser ? eCharaResourceType.Player : eCharaResourceType.Enemy, cp.CharaID, CharacterDefine.eMode.Battle, isUser, CharacterDefine.eFriendType.None, (isUser ? "Player" : "Enemy") + cp.CharaID, transform);
			h.PrepareWithoutResourceSetup(true);
			h.CacheTransform.position = locator.position;
			return h;
		}

		private void StartWave(int waveIdx)
		{
			m_WaveIdx = waveIdx;
			// Enemies from the previous wave are destroyed, status icons included, before a new
			// list replaces the old one.
			foreach (CharacterHandler e in m_Enemies)
			{
				m_UI.RemoveStateIcons((int)e.UniqueID);
				m_CharaMng.DestroyChara(e);
			}
			m_Enemies = new List<CharacterHandler>();
			// enemyParty holds this list by reference, so each enemy added below is part of the
			// party.
			BattlePartyData enemyParty = new BattlePartyData(m_Enemies, -1);
			DatabaseManager db = SingletonMonoBehaviour<GameSystem>.Inst.DbMng;
			foreach (BattleOccurEnemy.OneEnemy oe in m_OccurEnemy.GetWaves()[waveIdx].m_Enemies)
			{
				QuestEnemyListDB_Param ep = db.QuestEnemyListDB.GetParam(oe.m_EnemyID);
				CharacterParam cp = new CharacterParam { CharaID = ep.m_ID, Lv = oe.m_EnemyLv, ElementType = (eElementType)ep.m_Element, Hp = ep.m_Hp, Atk = ep.m_Atk, Def = ep.m_Def, Spd = ep.m_Spd };
				// m_Enemies.Count is the index the new enemy will take, so locators and drop items
				// share the wave's enemy order.
				CharacterHandler h = CreateChara(cp, null, null, false, m_EnemyLocator.GetLocator(m_Enemies.Count));
				h.CharaBattle.MyParty = enemyParty;
				h.CharaBattle.Param.SetupParams(h, null);
				m_Enemies.Add(h);
			}
			BattleUtility.SetupCharaNameOnBattle(m_Enemies);
			Debug.LogFormat("[battle] wave {0}", waveIdx + 1);
			// An empty order makes NextTurn build a fresh round from the new enemies, so each wave
			// opens with the fastest living character.
			m_Order.Clear();
			m_OrderIdx = 0;
			NextTurn();
		}

		public void SystemUpdate()
		{
			if (!m_IsAwake || m_IsDestroyed)
			{
				return;
			}
			m_DropObjMng.Update();
			if (m_Projectile != null)
			{	// 弾が飛んでいる間の攻撃ボタンは無視.
				m_UI.ResetClickAttack();
				m_Projectile.Update();
				// Once the movement stops, the projectile is destroyed and EndTurn passes the turn
				// on. Nothing else runs this frame.
				if (m_Projectile != null && !m_Projectile.Movement.IsMoving)
				{
					m_Projectile.Destroy();
					m_Projectile = null;
					EndTurn();
				}
				return;
			}
			// After a result is set the battle stops acting, and IsBattleFinished then waits for
			// the projectile and the treasure boxes.
			if (m_QuestResult.m_Status != BattleResult.eStatus.None)
			{
				return;
			}
			if (GetFirstAlive(m_Party) == null)
			{	// 全滅. 敗北時のADVがあるクエストは敗北でのクリア.
				m_QuestResult.m_IsLoserClear = m_QuestParam.m_AdvID_AfterBranch != -1;
				m_QuestResult.m_Status = m_QuestResult.m_IsLoserClear ? BattleResult.eStatus.Clear : BattleResult.eStatus.Lose;
				m_UI.SetTargetMarker(null, 1f, false);
				return;
			}
			if (GetFirstAlive(m_Enemies) == null)
			{
				// Waits for the treasure boxes of the last kills, so their drops are collected
				// before the next wave or the clear.
				if (m_DropObjMng.IsPlayingTreasureBox())
				{
					return;
				}
				// With 3 waves, clearing wave index 1 starts index 2, and clearing index 2 sets
				// Clear.
				if (m_WaveIdx + 1 < m_OccurEnemy.GetWaves().Count)
				{
					StartWave(m_WaveIdx + 1);
				}
				else
				{
					m_QuestResult.m_Status = BattleResult.eStatus.Clear;
					m_UI.SetTargetMarker(null, 1f, false);
				}
				return;
			}

			if (m_TurnOwner.IsUserControl)
			{
				CharacterHandler target = GetTarget();
				// The marker shows the turn owner's element coefficient against the current
				// target, the same value OnArrival uses for damage.
				m_UI.SetTargetMarker(target.CacheTransform, target.CharaBattle.Param.FixedElementCoef(m_TurnOwner.CharaParam.ElementType), true);
				// A click fires at most one attack: the flag is reset before Attack, and the
				// projectile it creates holds off later frames.
				if (m_UI.IsClickAttack)
				{
					m_UI.ResetClickAttack();
					Attack(m_TurnOwner, target);
				}
			}
			else
			{	// 敵のターンの攻撃ボタンは無視.
				m_UI.ResetClickAttack();
				m_UI.SetTargetMarker(null, 1f, false);
				// Enemies always aim at the first living party member, which exists because defeat
				// was checked above.
				Attack(m_TurnOwner, GetFirstAlive(m_Party));
			}
		}

		public void SystemLateUpdate()
		{
		}

		// 選んだ敵(倒れていれば先頭の生きている敵).
		private CharacterHandler GetTarget()
		{
			// An out-of-range or dead selection falls back, so a selection left over from an
			// earlier wave still yields a living target.
			int i = m_UI.TargetIndex;
			if (i >= 0 && i < m_Enemies.Count && !m_Enemies[i].CharaBattle.Param.IsDead())
			{
				return m_Enemies[i];
			}
			return GetFirstAlive(m_Enemies);
		}

		private static CharacterHandler GetFirstAlive(List<CharacterHandler> charas)
		{
			// List order decides which one comes first. Returns null when everyone in the list is
			// dead.
			return charas.Find((CharacterHandler h) => !h.CharaBattle.Param.IsDead());
		}

		private void Attack(CharacterHandler attacker, CharacterHandler target)
		{
			// The target list has a single entry, so the projectile reaches exactly one character.
			m_Projectile = new SkillActionProjectile(attacker.IsUserControl ? "Player" : "Enemy", PROJECTILE_EFFECT_ID, 0, transform, new List<CharacterHandler> { target });
			m_Projectile.OnArrival = OnArrival;
			m_Projectile.MoveStraight(false, attacker.CacheTransform.position, target.CacheTransform.position, PROJECTILE_SPEED);
		}

		private void OnArrival(string callbackKey, Vector3 pos, CharacterHandler target)
		{
			CharacterBattleParam ap = m_TurnOwner.CharaBattle.Param;
			CharacterBattleParam tp = target.CharaBattle.Param;
			float coef = tp.FixedElementCoef(m_TurnOwner.CharaParam.ElementType);
			// FixedAtk 100, FixedDef 40 and a coefficient of 1.5 give (100 - 20) * 1.5 = 120. The
			// int cast truncates toward zero, and the result is at least 1 even when half the
			// defence exceeds the attack.
			int damage = Mathf.Max(1, (int)((ap.FixedAtk() - tp.FixedDef() / 2f) * coef));
			tp.CalcHp(-damage);
			// +1 for a coefficient above 1, -1 below 1, and 0 at exactly 1. It also chooses the
			// fluctuation recorded for the hit.
			int hit = coef > 1f ? 1 : coef < 1f ? -1 : 0;
			BattleCommandSolveResult result = new BattleCommandSolveResult();
			result.AddCharaResult_Safe(target).AddDamageHitData(new BattleCommandSolveResult.HitData(damage, false, hit, hit > 0 ? BattleDefine.eFluctuation.Up : hit < 0 ? BattleDefine.eFluctuation.Down : BattleDefine.eFluctuation.None));
			// Set even when the target survives, so this always describes the latest hit.
			LastSolveResult = result;
			Debug.LogFormat("[battle] {0} -> {1}: {2} damage, hp {3}", m_TurnOwner.CharaBattle.Name, target.CharaBattle.Name, damage, tp.GetHp());
			if (tp.GetHp() > 0)
			{
				return;
			}
			tp.SetDeadDetail(BattleDefine.eDeadDetail.Dead_Ready);
			result.AddCharaDiedWithThisCommand_Safe(target);
			tp.UpdateDeadDetailIfReady();
			m_UI.RemoveStateIcons((int)target.UniqueID);
			// Only enemies have an index in m_Enemies. A fallen party member gives -1 and drops
			// nothing.
			int enemyIdx = m_Enemies.IndexOf(target);
			if (enemyIdx >= 0)
			{
				// Indexed by wave and by the enemy's position within the wave, matching the order
				// in which StartWave built the enemies.
				BattleDropItem item = m_ScheduleDropItems[m_WaveIdx].Items[enemyIdx];
				if (item.IsDrop())
				{
					// The item joins the quest result only when the box finishes its flight toward
					// the first player locator.
					m_DropObjMng.PlayTreasureBox(item, target.CacheTransform.position, m_PlayerLocator.GetLocator(0).position, transform, 0, (BattleDropItem di) => m_QuestResult.m_DropItems.Add(di));
				}
			}
		}

		// 手番の後: 全員のターン経過(手番のキャラは isMyTurn)と使った次バフの解除、アイコンの更新.
		private void EndTurn()
		{
			foreach (CharacterHandler h in m_CharaMng.GetCharas())
			{
				CharacterBattleParam p = h.CharaBattle.Param;
				// Dead characters keep their timers unchanged.
				if (p.IsDead())
				{
					continue;
				}
				// isMyTurn is true only for the character whose turn just ended.
				bool isMyTurn = h == m_TurnOwner;
				p.DecreaseTurnResistElementAll(isMyTurn);
				p.DecreaseTurnStatusBuffAll(isMyTurn);
				p.DecreaseTurnStateAbnormalAll(isMyTurn);
				if (isMyTurn)
				{
					// Only the turn owner's spent next-command buff is cleared, so a Ready buff on
					// anyone else stays.
					p.ResetNextBuffIfUsed();
				}
			}
			NextTurn();
		}

		// 次の手番. 一巡したら生きている全員を FixedSpd の高い順に並べ直す.
		private void NextTurn()
		{
			while (true)
			{
				// An index past the end means the round is over. At wave start the cleared list
				// triggers this branch at once.
				if (m_OrderIdx >= m_Order.Count)
				{
					m_Order = new List<CharacterHandler>(m_Party);
					m_Order.AddRange(m_Enemies);
					m_Order.RemoveAll((CharacterHandler h) => h.CharaBattle.Param.IsDead());
					// Sorts by descending FixedSpd, so speeds 12, 30 and 18 act as 30, 18, 12.
					// List.Sort gives ties no fixed order. Characters who die mid-round stay in
					// the list and are skipped by the check below.
					m_Order.Sort((CharacterHandler a, CharacterHandler b) => b.CharaBattle.Param.FixedSpd() - a.CharaBattle.Param.FixedSpd());
					m_OrderIdx = 0;
					// With nobody alive, the turn owner becomes null and the loop ends.
					if (m_Order.Count == 0)
					{
						m_TurnOwner = null;
						break;
					}
				}
				m_TurnOwner = m_Order[m_OrderIdx++];
				if (!m_TurnOwner.CharaBattle.Param.IsDead())
				{
					break;
				}
			}
			// Icons for every living character are refreshed after each turn change.
			foreach (CharacterHandler h in m_CharaMng.GetCharas())
			{
				if (!h.CharaBattle.Param.IsDead())
				{
					m_UI.UpdateStateIcons((int)h.UniqueID, h.CharaBattle.Param, h.CacheTransform);
				}
			}
		}

		public bool IsBattleFinished()
		{
			// True only after a result is set, with no projectile in flight and no treasure box
			// playing.
			return m_IsAwake && m_QuestResult.m_Status != BattleResult.eStatus.None && m_Projectile == null && !m_DropObjMng.IsPlayingTreasureBox();
		}

		public void SystemDestroy()
		{
			if (m_Projectile != null)
			{
				m_Projectile.Destroy();
				m_Projectile = null;
			}
			m_DropObjMng.Destroy();
			if (m_CharaMng != null)
			{
				m_CharaMng.DestroyCharaAll();
			}
			m_IsDestroyed = true;
		}

		public bool IsCompleteDestroy()
		{
			// A null character manager means the awake step stopped early, so nothing is left to
			// wait for.
			return m_IsDestroyed && (m_CharaMng == null || m_CharaMng.GetCharaNum() == 0);
		}
	}
}
