// The server stand-in's gacha and store rules. The player's gachas ("gachas", "gachaSteps" in Seed.json) keep the
// gacha (its costs, -1 = not offered; its period; its character "table") and the player's counts.
using System;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Star.GameServer
{
	public partial class GameServer
	{
		public const int GACHA_DRAW_LIMIT = 316, GACHA_STEP_DRAW_LIMIT = 321, UNLIMITED_GEM_IS_SHORT = 403, GEM_IS_SHORT = 405,
			GACHA_OUT_OF_PERIOD = 502, APP_STORE_INVALID_RECEIPT = 903;
		private const int PLAY_UNLIMITED = 1, PLAY_GEM1 = 2, PLAY_GEM10 = 3, PLAY_ITEM = 4;	// GachaDefine.ePlayType

		// The billing stand-in the store asks (unpaid unless a test sets it).
		public Billing Billing { get; } = new Billing();

		private void AddGachaRoutes()
		{
			m_Routes["gacha/getall"] = GachaGetAll;
			m_Routes["gacha/draw"] = GachaDraw;
			m_Routes["gacha/step_draw"] = GachaStepDraw;
			m_Routes["gacha/log/get_latest"] = (req, p) => Ok(new JObject { ["gachaLog"] = p["gachaLog"] });
			m_Routes["gacha/decide"] = GachaDecide;
			m_Routes["store/purchase"] = StorePurchase;
		}

		// Ends the gacha (or step gacha) of that id now, for every player (a test's call: the operator's part).
		public void EndGacha(int gachaID)
		{
			lock (m_Players) {
				foreach (JObject p in m_Players.Values) {
					foreach (JToken g in p["gachas"].Select(g => g["gacha"]).Concat(p["gachaSteps"].Select(g => g["gachaStep"]))) {
						if ((int)g["id"] == gachaID) g["endAt"] = DateTime.UtcNow;
					}
				}
			}
		}

		// The free single's daily count goes back to 0 on the next day (UTC).
		private static JObject Daily(JObject g)
		{
			if (((DateTime?)g["unlimitedGem1At"])?.Date != DateTime.UtcNow.Date) g["unlimitedGem1Daily"] = 0;
			return g;
		}

		// The gachas and step gachas in period, with the player's counts and step.
		private static JObject GachaGetAll(JObject req, JObject p)
		{
			return Ok(new JObject {
				["gachas"] = new JArray(p["gachas"].Where(g => IsInPeriod(g["gacha"])).Select(g => Daily((JObject)g).DeepClone())),
				["gachaSteps"] = new JArray(p["gachaSteps"].Where(g => IsInPeriod(g["gachaStep"])).Select(g => g.DeepClone())),
			});
		}

		// gachaId, drawType: the cost as GachaUtility.CheckPlay takes it (the first 10-draw's price while no 10-draw was made).
		private JObject GachaDraw(JObject req, JObject p)
		{
			var list = (JObject)p["gachas"].FirstOrDefault(g => (int)g["gacha"]["id"] == ((int?)req["gachaId"] ?? -1));
			int type = (int?)req["drawType"] ?? 0;
			if (list == null || type < PLAY_UNLIMITED || type > PLAY_ITEM) return Error(INVALID_PARAMETERS);
			JToken gacha = list["gacha"];
			if (!IsInPeriod(gacha)) return Error(GACHA_OUT_OF_PERIOD);
			Daily(list);
			int plays = (int)list["gem1Total"] + (int)list["gem10Total"] * 10 + (int)list["unlimitedGem1Total"] + (int)list["item1Total"];
			if (((int)gacha["type"] == 1 && (int)gacha["wonReset"] == 0 && plays + (type == PLAY_GEM10 ? 10 : 1) > (int)gacha["wonLimit"])
				|| (type == PLAY_UNLIMITED && (int)list["unlimitedGem1Daily"] > 0)) return Error(GACHA_DRAW_LIMIT);
			int cost = (int)gacha[type == PLAY_UNLIMITED ? "unlimitedGem1" : type == PLAY_GEM1 ? "gem1" : type == PLAY_ITEM ? "itemAmount"
				: (int)gacha["first10"] != -1 && (int)list["gem10Total"] == 0 ? "first10" : "gem10"];
			if (cost < 0) return Error(INVALID_PARAMETERS);
			JObject item = type == PLAY_ITEM ? Find(p["itemSummary"], "id", (long)gacha["itemId"]) : null;
			int code = type == PLAY_ITEM ? (item == null || (int)item["amount"] < cost ? ITEM_IS_SHORT : SUCCESS) : Spend(p, cost, type == PLAY_UNLIMITED);
			if (code != SUCCESS) return Error(code);
			if (item != null) item["amount"] = (int)item["amount"] - cost;
			string count = type == PLAY_UNLIMITED ? "unlimitedGem1Total" : type == PLAY_GEM1 ? "gem1Total" : type == PLAY_ITEM ? "item1Total" : "gem10Total";
			list[count] = (int)list[count] + 1;
			if (type == PLAY_UNLIMITED) { list["unlimitedGem1Daily"] = 1; list["unlimitedGem1At"] = DateTime.UtcNow; }
			return Draw(p, gacha, type, plays, type == PLAY_GEM10 ? 10 : 1, new JObject { ["gacha"] = list.DeepClone() });
		}

		// gachaId: the current step's cost (its free gems if offered, else gems); past the last step the gacha starts over if
		// it resets, else GACHA_STEP_DRAW_LIMIT.
		private JObject GachaStepDraw(JObject req, JObject p)
		{
			var list = (JObject)p["gachaSteps"].FirstOrDefault(g => (int)g["gachaStep"]["id"] == ((int?)req["gachaId"] ?? -1));
			if (list == null) return Error(INVALID_PARAMETERS);
			JToken gacha = list["gachaStep"];
			if (!IsInPeriod(gacha)) return Error(GACHA_OUT_OF_PERIOD);
			int step = (int)list["step"], max = (int)gacha["steps"];
			if (step >= max && (int)gacha["reset"] == 0) return Error(GACHA_STEP_DRAW_LIMIT);
			JToken cost = gacha["gachaSteps"][step % max];
			bool unlimited = (int)cost["unlimitedGem"] != -1;
			int code = Spend(p, (int)cost[unlimited ? "unlimitedGem" : "limitedGem"], unlimited);
			if (code != SUCCESS) return Error(code);
			list["step"] = (int)gacha["reset"] != 0 ? (step + 1) % max : step + 1;
			int plays = (int)list["total"];
			list["total"] = plays + 1;
			return Draw(p, gacha, PLAY_GEM1, plays, 1, new JObject { ["gachaStep"] = list.DeepClone() });
		}

		// Spends the gems: only free ones (unlimited), else free ones first, then paid ones.
		private static int Spend(JObject p, int cost, bool unlimited)
		{
			JToken player = p["player"];
			long free = (long)player["unlimitedGem"], paid = (long)player["limitedGem"];
			if (unlimited ? free < cost : free + paid < cost) return unlimited ? UNLIMITED_GEM_IS_SHORT : GEM_IS_SHORT;
			long fromFree = Math.Min(free, cost);
			player["unlimitedGem"] = free - fromFree;
			player["limitedGem"] = paid - (cost - fromFree);
			return SUCCESS;
		}

		// Draws n as table[(plays + k) % length], gives the characters (level 1, the seed's skills for that character) and
		// keeps the log; the tutorial's draw makes its next step.
		private JObject Draw(JObject p, JToken gacha, int type, int plays, int n, JObject res)
		{
			var table = (JArray)gacha["table"];
			var chars = (JArray)p["managedCharacters"];
			var results = new JArray();
			for (int k = 0; k < n; k++) {
				int charaID = (int)table[(plays + k) % table.Count];
				results.Add(new JObject { ["characterId"] = charaID, ["itemId"] = -1, ["itemAmount"] = 0 });
				JToken seed = m_Seed["managedCharacters"].FirstOrDefault(c => (int)c["characterId"] == charaID);
				chars.Add(new JObject {
					["managedCharacterId"] = chars.Select(c => (long)c["managedCharacterId"]).DefaultIfEmpty(0).Max() + 1, ["characterId"] = charaID,
					["level"] = 1, ["exp"] = 0, ["levelLimit"] = 40, ["levelBreak"] = 0,
					["uniqueSkill"] = seed?["uniqueSkill"].DeepClone() ?? new JObject { ["skillId"] = -1, ["level"] = 0, ["maxLevel"] = 0 },
					["classSkills"] = seed?["classSkills"].DeepClone() ?? new JArray(),
				});
			}
			if ((int)p["tutorialStep"] == TUTORIAL_GACHA_PLAY) p["tutorialStep"] = TUTORIAL_GACHA_DECIDE;
			p["gachaLog"] = new JObject { ["playerId"] = p["player"]["id"], ["gachaId"] = gacha["id"], ["drawType"] = type, ["drawAt"] = DateTime.UtcNow, ["gachaResults"] = results };
			res["gachaResults"] = results.DeepClone();
			res["player"] = p["player"].DeepClone();
			res["itemSummary"] = p["itemSummary"].DeepClone();
			res["managedCharacters"] = chars.DeepClone();
			return Ok(res);
		}

		// The tutorial's draw (its latest log) decided: the step after the decision; outside that step, or with no draw, INVALID_PARAMETERS.
		private static JObject GachaDecide(JObject req, JObject p)
		{
			if ((int)p["tutorialStep"] != TUTORIAL_GACHA_DECIDE || p["gachaLog"].Type == JTokenType.Null) return Error(INVALID_PARAMETERS);
			p["tutorialStep"] = TUTORIAL_GACHA_DECIDE + 1;
			return Ok(new JObject());
		}

		// productId: the billing stand-in says whether it was paid; paid gives the product's gems (paid gems).
		private JObject StorePurchase(JObject req, JObject p)
		{
			JToken product = m_Seed["products"].FirstOrDefault(o => (string)o["id"] == (string)req["productId"]);
			if (product == null) return Error(INVALID_PARAMETERS);
			if (!Billing.IsPaid) return Error(APP_STORE_INVALID_RECEIPT);
			p["player"]["limitedGem"] = (long)p["player"]["limitedGem"] + (int)product["gem"];
			return Ok(new JObject { ["player"] = p["player"].DeepClone() });
		}
	}
}
