/*
 * Holds battle-wide enums and small serializable records for timed effects. BuffStack groups
 * BuffData entries and combines their values as a sum or a product, dropping each entry once its
 * turn count runs out on the matching side. StateAbnormal counts down only on its holder's turn.
 * NextBuff steps from None to Ready to Used and back to None. RegeneData holds a heal over time
 * along with the name of whoever cast it. Num, the last member of each enum, equals the number of
 * members before it.
 */
using System.Collections.Generic;

namespace Star {
	//*******************************************************
	// バトルの定義.
	//*******************************************************
	public static class BattleDefine {

		// ステータス.
		public enum eStatus {
			Atk,
			Mgc,
			Def,
			MDef,
			Spd,
			Luck,
			Num,
		}

		// 次のコマンドのバフ.
		public enum eNextBuff {
			Atk,
			Mgc,
			Critical,
			Num,
		}

		// 死亡の詳細. Hpが0でもAliveなら行動不能なだけで死亡ではない.
		public enum eDeadDetail {
			Alive,
			Dead_Ready,		// 死亡演出待ち.
			Dead_Complete,
		}

		// 属性耐性の増減.
		public enum eFluctuation {
			None,
			Up,
			Down,
		}

		// UIのステータスアイコンの種類.
		public enum eFlagForUIStatusIcon {
			StateAbnormal_Confusion,
			StateAbnormal_Paralysis,
			StateAbnormal_Poison,
			StateAbnormal_Bearish,
			StateAbnormal_Sleep,
			StateAbnormal_Unhappy,
			StateAbnormal_Silence,
			StateAbnormal_Isolation,
			StatusChange_Atk,
			StatusChange_Mgc,
			StatusChange_Def,
			StatusChange_MDef,
			StatusChange_Spd,
			StatusChange_Luck,
			ResistElement_Fire,
			ResistElement_Water,
			ResistElement_Earth,
			ResistElement_Wind,
			ResistElement_Moon,
			ResistElement_Sun,
			StateAbnormalDisable,
			StateAbnormalAdditionalProbability,
			WeakElementBonus,
			NextAtkUp,
			NextMgcUp,
			NextCritical,
			Barrier,
			HateChange,
			Regene,
			Num,
		}

		/// <summary>
		/// ターン制のバフ1つ.
		/// </summary>
		[System.Serializable]
		public class BuffData {
			public eSkillTurnConsume	TurnConsume;
			public int					Turn;
			public float				Val;

			public BuffData(eSkillTurnConsume turnConsume, int turn, float val) {
				TurnConsume = turnConsume;
				Turn = turn;
				Val = val;
			}
		}

		/// <summary>
		/// 重ね掛けされたバフ.
		/// </summary>
		[System.Serializable]
		public class BuffStack {
			public List<BuffData>	Datas = new List<BuffData>();

			public void Add(BuffData data) {
				Datas.Add(data);
			}

			/// <summary>
			/// 効果値. 通常は合計、isCoefなら係数の積(バフが無ければ0).
			/// </summary>
			public float GetValue(bool isCoef = false) {
				// An empty product would be 1, which reads as an active coefficient, so an empty
				// stack returns 0 instead and callers must treat 0 as no buff.
				if (isCoef && Datas.Count == 0) {
					return 0f;
				}
				float value = isCoef ? 1f : 0f;
				for (int i = 0; i < Datas.Count; i++) {
					// Buffs of 0.2 and 0.3 give 0.5 as a sum and 0.06 as a product.
					value = isCoef ? value * Datas[i].Val : value + Datas[i].Val;
				}
				return value;
			}

			/// <summary>
			/// ターン更新. 消費タイミングが合うバフのターンを減らし、0で消す.
			/// </summary>
			public void DecreaseTurn(bool isMyTurn) {
				eSkillTurnConsume turnConsume = isMyTurn ? eSkillTurnConsume.Self : eSkillTurnConsume.Other;
				// Iterates backward so RemoveAt cannot shift entries that have not been visited
				// yet. Only entries whose TurnConsume matches the side are decremented. A Self
				// buff with Turn 1 is removed at the end of its owner's turn and left untouched on
				// other turns, and a Turn already at 0 or below is removed the first time its side
				// comes up.
				for (int i = Datas.Count - 1; i >= 0; i--) {
					if (Datas[i].TurnConsume == turnConsume && --Datas[i].Turn <= 0) {
						Datas.RemoveAt(i);
					}
				}
			}

			public void Clear() {
				Datas.Clear();
			}
		}

		/// <summary>
		/// 状態異常. 残りターンがあれば有効.
		/// </summary>
		[System.Serializable]
		public class StateAbnormal {
			public bool	IsRegist;	// 耐性.
			public int	Turn;

			public StateAbnormal(bool isRegist, int turn) {
				IsRegist = isRegist;
				Turn = turn;
			}

			public bool IsEnable() {
				return Turn > 0;
			}

			public void Reset() {
				Turn = 0;
			}

			// 自分のターンで減る.
			public void DecreaseTurn(bool isMyTurn) {
				// Turn never drops below zero, and a state at zero turns stays disabled.
				if (isMyTurn && Turn > 0) {
					Turn--;
				}
			}
		}

		/// <summary>
		/// 次のコマンドのバフ. セットでReady、コマンドで発動してUsed、その後リセット.
		/// </summary>
		[System.Serializable]
		public class NextBuff {
			public enum eStep {
				None,
				Ready,
				Used,
			}

			public eStep	Step;
			public float	Val;

			// 補正. セットされていれば1+効果値.
			public float GetCoef() {
				// Ready and Used both apply the bonus, so Val 0.5 gives 1.5, and only None gives
				// 1. A Used buff keeps applying until ResetIfUsed runs.
				return Step == eStep.None ? 1f : 1f + Val;
			}

			public void SetUsedIfAvailable() {
				if (Step == eStep.Ready) {
					Step = eStep.Used;
				}
			}

			/// <summary>
			/// A Ready buff that was never spent survives this call; only a spent one is cleared.
			/// </summary>
			public void ResetIfUsed() {
				if (Step == eStep.Used) {
					Reset();
				}
			}

			public void Reset() {
				Step = eStep.None;
				Val = 0f;
			}
		}

		/// <summary>
		/// 継続回復.
		/// </summary>
		[System.Serializable]
		public class RegeneData {
			public string	OwnerName;	// 掛けたキャラ.
			public int		Turn;
			public int		Pow;

			public RegeneData(string ownerName, int turn, int pow) {
				OwnerName = ownerName;
				Turn = turn;
				Pow = pow;
			}

			public void Reset() {
				OwnerName = null;
				Turn = 0;
				Pow = 0;
			}
		}
	}
}
