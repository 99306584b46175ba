/*
 * ScriptableObject holding the gacha cut-in rows as a plain array.
 */
using UnityEngine;

namespace Star
{
	// ガチャ演出のカットイン(キャラごとの台詞とボイス).
	public class GachaCutInListDB : ScriptableObject
	{
		public GachaCutInListDB_Param[] m_Params;
	}
}
