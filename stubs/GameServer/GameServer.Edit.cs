// The server stand-in's character upgrade and evolution rules, by the master data the game ships (CharacterExpDB,
// ItemListDB's m_Exp, CharacterEvolutionListDB, CharacterListDB).
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Star.GameServer
{
	public partial class GameServer
	{
		public const int CHARACTER_UPGRADE_LIMIT = 302;

		private void AddEditRoutes()
		{
			m_Routes["player/characterupgrade"] = CharacterUpgrade;
			m_Routes["player/characterevolution"] = CharacterEvolution;
		}

		// The items (itemIds, amounts each) give their exp and cost the level's m_UpgradeAmount each; the level rises by
		// m_NextExp (the exp is a total) up to the cap, where the exp stops. At the cap: CHARACTER_UPGRADE_LIMIT. The
		// success type is always normal (0).
		private static JObject CharacterUpgrade(JObject req, JObject p)
		{
			JObject chara = Find(p["managedCharacters"], "managedCharacterId", (long?)req["managedCharacterId"]);
			var ids = req["itemIds"] as JArray;
			var nums = req["amounts"] as JArray;
			if (chara == null || ids == null || nums == null || ids.Count == 0 || ids.Count != nums.Count) return Error(INVALID_PARAMETERS);
			int lv = (int)chara["level"], cap = (int)chara["levelLimit"];
			if (lv >= cap) return Error(CHARACTER_UPGRADE_LIMIT);
			long exp = (long)chara["exp"];
			int count = 0;
			var items = new List<JObject>();	// the player's (a JArray would copy them)
			for (int i = 0; i < ids.Count; i++) {
				JObject row = Find(Db("ItemListDB"), "m_ID", (long)ids[i]);
				int num = (int)nums[i];
				if (row == null || ((int?)row["m_Exp"] ?? 0) <= 0 || num <= 0) return Error(INVALID_PARAMETERS);
				JObject item = Find(p["itemSummary"], "id", (long)ids[i]);
				if (item == null || (int)item["amount"] < num) return Error(ITEM_IS_SHORT);
				exp += (int)row["m_Exp"] * num;
				count += num;
				items.Add(item);
			}
			JToken table = Db("CharacterExpDB"), player = p["player"];
			long gold = (long)table[lv - 1]["m_UpgradeAmount"] * count;
			if ((long)player["gold"] < gold) return Error(GOLD_IS_SHORT);
			player["gold"] = (long)player["gold"] - gold;
			for (int i = 0; i < ids.Count; i++) items[i]["amount"] = (int)items[i]["amount"] - (int)nums[i];
			while (lv < cap && exp >= TotalExp(table, lv + 1)) lv++;
			chara["level"] = lv;
			chara["exp"] = Math.Min(exp, TotalExp(table, cap));
			return Ok(new JObject { ["managedCharacter"] = chara, ["itemSummary"] = new JArray(items), ["gold"] = player["gold"], ["successType"] = 0 });
		}

		// The exp a level starts at: the m_NextExp of the levels below it.
		private static long TotalExp(JToken table, int lv) { return table.Take(lv - 1).Sum(row => (long)row["m_NextExp"]); }

		// The recipe (recipeId) of the character's chara spends its gold and all its items; the character becomes the
		// destination chara, with the destination's max level (m_InitLimitLv).
		private static JObject CharacterEvolution(JObject req, JObject p)
		{
			JObject chara = Find(p["managedCharacters"], "managedCharacterId", (long?)req["managedCharacterId"]);
			JObject recipe = Find(Db("CharacterEvolutionListDB"), "m_RecipeID", (long?)req["recipeId"]);
			if (chara == null || recipe == null || (long)recipe["m_SrcCharaID"] != (long)chara["characterId"]) return Error(INVALID_PARAMETERS);
			JToken player = p["player"];
			if ((long)player["gold"] < (long)recipe["m_Amount"]) return Error(GOLD_IS_SHORT);
			var items = new List<JObject>();	// the player's (a JArray would copy them)
			for (int i = 0; i < ((JArray)recipe["m_ItemIDs"]).Count; i++) {
				JObject item = Find(p["itemSummary"], "id", (long)recipe["m_ItemIDs"][i]);
				if (item == null || (int)item["amount"] < (int)recipe["m_ItemNums"][i]) return Error(ITEM_IS_SHORT);
				items.Add(item);
			}
			player["gold"] = (long)player["gold"] - (long)recipe["m_Amount"];
			for (int i = 0; i < items.Count; i++) items[i]["amount"] = (int)items[i]["amount"] - (int)recipe["m_ItemNums"][i];
			chara["characterId"] = recipe["m_DestCharaID"];
			chara["levelLimit"] = Find(Db("CharacterListDB"), "m_CharaID", (long)recipe["m_DestCharaID"])["m_InitLimitLv"];
			return Ok(new JObject { ["managedCharacter"] = chara, ["itemSummary"] = new JArray(items), ["gold"] = player["gold"] });
		}
	}
}
