/*
 * Message text IDs numbered 1 to 22 with explicit values, so reordering the members changes no ID.
 * Most come in pairs of a title and a body with the next number. Entries whose text takes
 * arguments note the meaning of each {n} marker.
 */
using UnityEngine;

namespace Star
{
	public enum eText_MessageDB
	{
		PartyCostOverTitle = 1,
		PartyCostOver = 2,
		QuestRestartConfirmTitle = 3,
		QuestRestartConfirmMessage = 4,
		QuestRestartFailedTitle = 5,
		QuestRestartFailedMessage = 6,
		QuestRestartDeleteTitle = 7,
		QuestRestartDeleteMessage = 8,
		AppQuitConfirmTitle = 9,
		AppQuitConfirmMessage = 10,
		GachaPlayConfirmTitle = 11,
		GachaPlayConfirm = 12,		// {0}: 石, {1}: 回数.
		GachaPlayConfirmItem = 13,	// {0}: アイテム名, {1}: 個数, {2}: 回数.
		GachaPlayConfirmStep = 14,	// {0}: 石, {1}: ステップ, {2}: 最大ステップ.
		GachaPlayGemIsShortTitle = 15,
		GachaPlayGemIsShort = 16,
		GachaPlayItemIsShortTitle = 17,
		GachaPlayItemIsShort = 18,	// {0}: アイテム名.
		RoomObjSellConfirmTitle = 19,
		RoomObjSellConfirm = 20,	// {0}: 家具の名前, {1}: 売却の値段.
		EvolutionNoRecipeTitle = 21,
		EvolutionNoRecipe = 22,
	}

	public class Text_MessageDB : ScriptableObject
	{
		public Text_MessageDB_Param[] m_Params;
	}
}
