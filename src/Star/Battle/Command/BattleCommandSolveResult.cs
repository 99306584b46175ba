/*
 * Records what resolving one battle command did to each character. Each character handle maps to a
 * CharaResult that holds its damage hits, its recovery hits, one flag per eSpecialReason and a
 * facial ID. A separate handle set marks the characters that died, and a flag notes whether a card
 * was created. Callers fetch or create a character's entry with AddCharaResult_Safe and append
 * HitData to it. The Total methods then sum over every character. Consumers can also pull hits one
 * at a time in insertion order through the cursor-based ...New getters, which return null once
 * every hit has been read.
 */
using System.Collections.Generic;

namespace Star
{
    /// <summary>
    /// 一つのコマンドを解いた時の各キャラの結果
    /// </summary>
    public class BattleCommandSolveResult
    {
        //各キャラの結果
        public Dictionary<CharacterHandler, CharaResult> m_CharaResults;

        //このコマンドによって死んだキャラ
        public Dictionary<CharacterHandler, bool> m_CharaDiedWithThisCommand;

        //カードが生成されたかどうか
        public bool m_IsCreatedCard;

        //-------------------------------------------------------
        public BattleCommandSolveResult()
        {
            // Both dictionaries exist from construction, so the _Safe methods and totals work at
            // once; with no entries every total returns 0.
            m_CharaResults = new Dictionary<CharacterHandler, CharaResult>();
            m_CharaDiedWithThisCommand = new Dictionary<CharacterHandler, bool>();
        }

        //-------------------------------------------------------
        public enum eSpecialReason
        {
            BecameStateAbnormal,    //状態異常になった
            MissStateAbnormal,      //状態異常が効かなかった
            RecoverdStateAbnormal,  //状態異常から回復した
            RecoveryValueIsZeroBecauseUnhappy,    //機嫌が悪いので回復できなかった(ペットのみ)

            /// <summary>
            /// Num is the count of reasons, not a reason itself; CharaResult sizes its flag array
            /// with it, so new reasons must be placed above it.
            /// </summary>
            Num
        }

        //-------------------------------------------------------
        public void Clear()
        {
            // The CharaResult objects are dropped, not cleared, so a reference obtained earlier
            // from AddCharaResult_Safe keeps its data but is no longer reachable from this result.
            m_CharaResults.Clear();
            m_CharaDiedWithThisCommand.Clear();
            m_IsCreatedCard = false;
        }

        //-------------------------------------------------------
        //指定したキャラの結果を安全に取得する
        public CharaResult AddCharaResult_Safe(CharacterHandler hndl)
        {
            // A handle seen before returns its existing entry, so several hits on one character
            // within one command accumulate in a single CharaResult; a null handle throws from
            // Dictionary.
            if (!m_CharaResults.ContainsKey(hndl))
            {
                //追加
                m_CharaResults.Add(hndl, new CharaResult());
            }
            return m_CharaResults[hndl];
        }

        //-------------------------------------------------------
        //指定したキャラが死んだことを安全にセットする
        public void AddCharaDiedWithThisCommand_Safe(CharacterHandler hndl)
        {
            // The stored value is always true, so the dictionary acts as a set; a second call for
            // the same handle changes nothing.
            if (!m_CharaDiedWithThisCommand.ContainsKey(hndl))
            {
                //追加
                m_CharaDiedWithThisCommand.Add(hndl, true);
            }
        }

        //-------------------------------------------------------
        //ダメージを与えられた回数
        public int GetTotalDamageHitNum()
        {
            // Counts hit entries, not characters: one character hit 3 times and another hit 2
            // times gives 5.
            int result = 0;
            foreach (CharaResult charaResult in m_CharaResults.Values)
            {
                result += charaResult.GetDamageHitDataNum();
            }
            return result;
        }

        //-------------------------------------------------------
        //ダメージ合計値
        public int GetTotalDamageHitValue()
        {
            // Adds m_Value of every damage hit across all characters, e.g. hits of 120 and 80 on
            // one character and 50 on another give 250.
            int result = 0;
            foreach (CharaResult charaResult in m_CharaResults.Values)
            {
                result += charaResult.GetTotalDamageValue();
            }
            return result;
        }

        //-------------------------------------------------------
        //回復を与えられた回数
        public int GetTotalRecoverHitNum()
        {
            // Same counting as the damage version, but over each character's recovery list.
            int result = 0;
            foreach (CharaResult charaResult in m_CharaResults.Values)
            {
                result += charaResult.GetRecoverHitDataNum();
            }
            return result;
        }

        //-------------------------------------------------------
        //回復合計値
        public int GetTotalRecoverHitValue()
        {
            // Sums recovery m_Value across all characters, independent of the damage totals.
            int result = 0;
            foreach (CharaResult charaResult in m_CharaResults.Values)
            {
                result += charaResult.GetTotalRecoverValue();
            }
            return result;
        }

        //============================================================================
        /// <summary>
        /// ヒットデータ
        /// </summary>
        public class HitData
        {
            //--------------------------------------------------
            public HitData(int value, bool isCritical, int registHit_Or_defaultHit_Or_weakHit, BattleDefine.eFluctuation elementFluctuation)
            {
                // Values are stored as given with no range check; a hit of 0 still counts toward
                // the hit totals.
                m_Value = value;
                m_IsCritical = isCritical;
                m_registHit_Or_defaultHit_Or_weakHit = registHit_Or_defaultHit_Or_weakHit;
                m_ElementFluctuation = elementFluctuation;
            }

            public int m_Value;
            public bool m_IsCritical;
            public int m_registHit_Or_defaultHit_Or_weakHit;
            public BattleDefine.eFluctuation m_ElementFluctuation { get; set; }
        }

        //============================================================================
        /// <summary>
        /// キャラの攻防結果
        /// </summary>
        public class CharaResult
        {
            //--------------------------------------------------
            public CharaResult()
            {
                m_DamageHitDatas = new List<HitData>();
                m_RecoverHitDatas = new List<HitData>();
                // One flag per eSpecialReason, all false until SetIsSpecialReasonFlg is called.
                m_IsSpecialReasonFlg = new bool[(int)eSpecialReason.Num];
            }

            //--------------------------------------------------
            public void Clear()
            {
                m_DamageHitDatas.Clear();
                m_RecoverHitDatas.Clear();
                // Besides emptying the lists, Clear rewinds both read cursors so the ...New
                // getters start again from the first hit, and restores the facial ID to -1.
                m_IsSpecialReasonFlg = new bool[(int)eSpecialReason.Num];
                m_ReadDamageHitDataIndex = 0;
                m_ReadRecoverHitDataIndex = 0;
                m_AutoFacialID = -1;
            }

            //--------------------------------------------------
            public void AddDamageHitData(HitData hitData)
            {
                m_DamageHitDatas.Add(hitData);
            }

            //--------------------------------------------------
            public int GetDamageHitDataNum()
            {
                return m_DamageHitDatas.Count;
            }

            //--------------------------------------------------
            public HitData GetDamageHitDataAt(int index)
            {
                return m_DamageHitDatas[index];
            }

            //--------------------------------------------------
            public HitData GetDamageHitDataNew()
            {
                // The cursor only moves forward: with 3 damage hits, calls return hits 0, 1 and 2,
                // then null; hits added afterwards are returned by later calls. GetDamageHitDataAt
                // and the counts ignore the cursor.
                if (m_DamageHitDatas.Count > m_ReadDamageHitDataIndex)
                {
                    HitData hitData = m_DamageHitDatas[m_ReadDamageHitDataIndex];
                    ++m_ReadDamageHitDataIndex;
                    return hitData;
                }
                return null;
            }

            //--------------------------------------------------
            public int GetTotalDamageValue()
            {
                int value = 0;
                for (int i = 0; i < m_DamageHitDatas.Count; ++i)
                {
                    // Adds every stored damage hit regardless of how far the read cursor has
                    // advanced.
                    value += m_DamageHitDatas[i].m_Value;
                }
                return value;
            }

            //--------------------------------------------------
            public void AddRecoverHitData(HitData hitData)
            {
                m_RecoverHitDatas.Add(hitData);
            }

            //--------------------------------------------------
            public int GetRecoverHitDataNum()
            {
                return m_RecoverHitDatas.Count;
            }

            //--------------------------------------------------
            public HitData GetRecoverHitDataAt(int index)
            {
                return m_RecoverHitDatas[index];
            }

            //--------------------------------------------------
            public HitData GetRecoverHitDataNew()
            {
                // Uses its own cursor, so reading recovery hits does not move the damage cursor,
                // and the reverse also holds.
                if (m_RecoverHitDatas.Count > m_ReadRecoverHitDataIndex)
                {
                    HitData hitData = m_RecoverHitDatas[m_ReadRecoverHitDataIndex];
                    ++m_ReadRecoverHitDataIndex;
                    return hitData;
                }
                return null;
            }

            //--------------------------------------------------
            public int GetTotalRecoverValue()
            {
                int value = 0;
                for (int i = 0; i < m_RecoverHitDatas.Count; ++i)
                {
                    // Like the damage total, this adds every recovery hit regardless of the
                    // cursor.
                    value += m_RecoverHitDatas[i].m_Value;
                }
                return value;
            }

            //--------------------------------------------------
            List<HitData> m_DamageHitDatas;
            List<HitData> m_RecoverHitDatas;
            bool[] m_IsSpecialReasonFlg;
            ushort m_ReadDamageHitDataIndex;
            ushort m_ReadRecoverHitDataIndex;
            /// <summary>
            /// -1 is both the initial value and the value Clear restores.
            /// </summary>
            int m_AutoFacialID = -1;

            //--------------------------------------------------
            public void SetIsSpecialReasonFlg(eSpecialReason reason, bool flg)
            {
                // The enum value is the array index, so any reason below Num is valid; passing Num
                // itself throws an index-out-of-range exception.
                m_IsSpecialReasonFlg[(int)reason] = flg;
            }

            //--------------------------------------------------
            public bool GetIsSpecialReasonFlg(eSpecialReason reason)
            {
                return m_IsSpecialReasonFlg[(int)reason];
            }

            //--------------------------------------------------
            public void SetAutoFacialID(int facialID)
            {
                m_AutoFacialID = facialID;
            }

            //--------------------------------------------------
            public int GetAutoFacialID()
            {
                return m_AutoFacialID;
            }
        };
    };
}
