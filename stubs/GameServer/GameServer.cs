// Stand-in for the game's server: a plain HttpListener on 127.0.0.1 that keeps the players' state,
// seeded from Seed.json beside it, and answers each API the game calls by applying the request to that
// state with plain rules, or with the result code the game checks for. Requests and responses are JSON.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace Star.GameServer
{
	public partial class GameServer : IDisposable
	{
		// The result codes the game reads (its WWWTypes.ResultCode).
		public const int SUCCESS = 0, INVALID_PARAMETERS = 102, PLAYER_NOT_FOUND = 202, PLAYER_SESSION_EXPIRED = 203, LIMIT_BREAK_LIMIT = 315,
			GOLD_IS_SHORT = 401, ITEM_IS_SHORT = 402, UNKNOWN_ERROR = 999;

		private const int TUTORIAL_FINISHED = 10;	// the game's eTutorialSeq.Finished
		private const int TUTORIAL_GACHA_PLAY = 2, TUTORIAL_GACHA_DECIDE = 3, TUTORIAL_QUEST_LOG_SET = 7;	// eTutorialSeq's *_NextIsGachaPlay, *_NextIsGachaDecide, *_NextIsQuestLogSet
		private const int TUTORIAL_QUEST_ID = 1100001;	// the quest the tutorial plays (QuestListDB)
		private const int SKILL_MAX_LV_DEFAULT = 5;	// a skill's max level before any limit break (the game's EditUtility)

		private readonly HttpListener m_Listener = new HttpListener();
		private readonly JObject m_Seed;
		private readonly Dictionary<string, Func<JObject, JObject, JObject>> m_Routes = new Dictionary<string, Func<JObject, JObject, JObject>>();
		private readonly Dictionary<string, JObject> m_Players = new Dictionary<string, JObject>();	// by uuid
		private readonly Dictionary<string, JObject> m_Sessions = new Dictionary<string, JObject>();
		private long m_NextPlayerID = 1001;
		private readonly string m_StatePath;
		private Thread m_Thread;

		public int Port { get; }
		public string Url { get { return "http://127.0.0.1:" + Port + "/"; } }

		public static int FreePort()
		{
			var l = new TcpListener(IPAddress.Loopback, 0);
			l.Start();
			int port = ((IPEndPoint)l.LocalEndpoint).Port;
			l.Stop();
			return port;
		}

		// statePath: the file the players are kept in between runs (null: kept in memory only).
		public GameServer(int port, string statePath = null)
		{
			Port = port;
			m_StatePath = statePath;
			m_Seed = JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "GameServer", "Seed.json")));
			if (statePath != null && File.Exists(statePath)) {
				JObject saved = JObject.Parse(File.ReadAllText(statePath));
				m_NextPlayerID = (long)saved["nextPlayerId"];
				foreach (var p in (JObject)saved["players"]) m_Players[p.Key] = (JObject)p.Value;
			}
			m_Listener.Prefixes.Add(Url);
			m_Routes["player/signup"] = Signup;
			m_Routes["player/login"] = Login;
			m_Routes["player/getall"] = GetAll;
			m_Routes["player/battlepartysetall"] = BattlePartySetAll;
			m_Routes["player/supportsetall"] = SupportSetAll;
			m_Routes["player/characterlimitbreak"] = CharacterLimitBreak;
			m_Routes["player/masterorbset"] = MasterOrbSet;
			m_Routes["player/loginbonus"] = LoginBonus;
			m_Routes["friend/getall"] = FriendGetAll;
			m_Routes["information/getall"] = InformationGetAll;
			m_Routes["room/get"] = RoomGet;
			m_Routes["quest/deletelog"] = (req, p) => { p["questSaveResponse"] = null; return Ok(new JObject()); };
			m_Routes["player/tutorial/finish"] = (req, p) => { p["tutorialStep"] = TUTORIAL_FINISHED; return Ok(new JObject()); };
			m_Routes["player/tutorial/quest"] = TutorialQuest;
			m_Routes["player/quest_log/set"] = QuestLogSet;
			m_Routes["adv/add"] = AdvAdd;
			AddGachaRoutes();
			AddRoomRoutes();
			AddEditRoutes();
		}

		public void Start()
		{
			m_Listener.Start();
			m_Thread = new Thread(Serve) { IsBackground = true, Name = "GameServer" };
			m_Thread.Start();
		}

		public void Dispose()
		{
			try { m_Listener.Stop(); } catch (ObjectDisposedException) { }
			m_Listener.Close();
		}

		private void Serve()
		{
			while (m_Listener.IsListening) {
				HttpListenerContext ctx;
				try { ctx = m_Listener.GetContext(); } catch (HttpListenerException) { return; } catch (ObjectDisposedException) { return; } catch (InvalidOperationException) { return; }
				JObject res;
				try {
					string body = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
					lock (m_Players) res = Handle(ctx.Request.Url.AbsolutePath.Trim('/'), ctx.Request.Headers["X-Star-Session"], string.IsNullOrEmpty(body) ? new JObject() : JObject.Parse(body));
				} catch (Exception e) {
					Console.Error.WriteLine("GameServer: " + e.Message);
					res = Error(UNKNOWN_ERROR);
				}
				byte[] bytes = Encoding.UTF8.GetBytes(res.ToString(Newtonsoft.Json.Formatting.None));
				ctx.Response.ContentType = "application/json";
				ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
				ctx.Response.Close();
			}
		}

		// One API call: signup and login need no session; everything else acts on the session's player.
		public JObject Handle(string api, string session, JObject req)
		{
			if (!m_Routes.TryGetValue(api, out var route)) return Error(INVALID_PARAMETERS);
			JObject player = null;
			if (api != "player/signup" && api != "player/login" && (session == null || !m_Sessions.TryGetValue(session, out player))) {
				return Error(PLAYER_SESSION_EXPIRED);
			}
			JObject res = route(req, player);
			if (m_StatePath != null) {
				var players = new JObject();
				foreach (var p in m_Players) players[p.Key] = p.Value;
				File.WriteAllText(m_StatePath, new JObject { ["nextPlayerId"] = m_NextPlayerID, ["players"] = players }.ToString());
			}
			return res;
		}

		private static JObject Ok(JObject res)
		{
			res["resultCode"] = SUCCESS;
			res["serverTime"] = DateTime.UtcNow;
			return res;
		}

		private static JObject Error(int code) { return new JObject { ["resultCode"] = code, ["serverTime"] = DateTime.UtcNow }; }

		// A new player, copied from the seed.
		private JObject Signup(JObject req, JObject none)
		{
			var state = (JObject)m_Seed.DeepClone();
			state.Remove("friendRooms");
			string uuid = Guid.NewGuid().ToString();
			long id = m_NextPlayerID++;
			state["player"]["id"] = id;
			if (!string.IsNullOrEmpty((string)req["name"])) state["player"]["name"] = (string)req["name"];
			m_Players[uuid] = state;
			return Ok(new JObject { ["uuid"] = uuid, ["playerId"] = id });
		}

		private JObject Login(JObject req, JObject none)
		{
			string uuid = (string)req["uuid"];
			if (uuid == null || !m_Players.TryGetValue(uuid, out JObject state)) return Error(PLAYER_NOT_FOUND);
			string session = Guid.NewGuid().ToString("N");
			m_Sessions[session] = state;
			return Ok(new JObject { ["sessionId"] = session, ["playerId"] = state["player"]["id"] });
		}

		// The element of list whose key is id (null: none).
		private static JObject Find(JToken list, string key, long? id)
		{
			foreach (JObject o in list) if ((long)o[key] == id) return o;
			return null;
		}

		// The rows of the master data the game ships (Resources/Database/<name>.json).
		private static JToken Db(string name)
		{
			return JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "Database", name + ".json")))["m_Params"];
		}

		// All of the player's state but the friends (friend/getall).
		private static JObject GetAll(JObject req, JObject p)
		{
			var res = (JObject)p.DeepClone();
			res.Remove("friends");
			res.Remove("informations");
			return Ok(res);
		}

		private static JObject BattlePartySetAll(JObject req, JObject p)
		{
			return PartySetAll((JArray)req["battlePartyMembers"], p, "managedBattleParties", "managedBattlePartyId");
		}

		private static JObject SupportSetAll(JObject req, JObject p)
		{
			return PartySetAll((JArray)req["managedSupports"], p, "managedSupports", "managedSupportId");
		}

		// Stores the members, weapons and names of the parties sent; a party or a character the player doesn't have
		// stores nothing.
		private static JObject PartySetAll(JArray sent, JObject p, string listKey, string idKey)
		{
			foreach (JObject m in sent) {
				if (Find(p[listKey], idKey, (long?)m[idKey]) == null) return Error(INVALID_PARAMETERS);
				foreach (long id in m["managedCharacterIds"]) if (id != -1 && Find(p["managedCharacters"], "managedCharacterId", id) == null) return Error(INVALID_PARAMETERS);
			}
			foreach (JObject m in sent) {
				JObject party = Find(p[listKey], idKey, (long)m[idKey]);
				if (m["name"] != null) party["name"] = m["name"];
				party["managedCharacterIds"] = m["managedCharacterIds"];
				party["managedWeaponIds"] = m["managedWeaponIds"];
			}
			return Ok(new JObject());
		}

		// The character's limit break recipe: spends its gold and the chosen item (itemIndex), raises levelBreak,
		// the max level and each learned skill's max level (one per limit break, up to its exp table's last level).
		private static JObject CharacterLimitBreak(JObject req, JObject p)
		{
			JObject chara = Find(p["managedCharacters"], "managedCharacterId", (long?)req["managedCharacterId"]);
			JObject row = chara == null ? null : Find(Db("CharacterListDB"), "m_CharaID", (long)chara["characterId"]);
			JObject recipe = row == null ? null : Find(Db("CharacterLimitBreakListDB"), "m_RecipeID", (long)row["m_LimitBreakRecipeID"]);
			int index = (int?)req["itemIndex"] ?? -1;
			if (recipe == null || (long?)req["recipeId"] != (long)recipe["m_RecipeID"] || index < 0 || index >= ((JArray)recipe["m_ItemIDs"]).Count) return Error(INVALID_PARAMETERS);
			if ((int)chara["levelBreak"] >= (int)recipe["m_LimitBreakMax"]) return Error(LIMIT_BREAK_LIMIT);
			JToken player = p["player"];
			if ((long)player["gold"] < (long)recipe["m_Amount"]) return Error(GOLD_IS_SHORT);
			JObject item = Find(p["itemSummary"], "id", (long)recipe["m_ItemIDs"][index]);
			int num = (int)recipe["m_ItemNums"][index];
			if (item == null || (int)item["amount"] < num) return Error(ITEM_IS_SHORT);
			player["gold"] = (long)player["gold"] - (long)recipe["m_Amount"];
			item["amount"] = (int)item["amount"] - num;
			chara["levelBreak"] = (int)chara["levelBreak"] + 1;
			chara["levelLimit"] = (int)chara["levelLimit"] + (int)recipe["m_AddMaxLv"];
			int skillMaxLv = Math.Min(SKILL_MAX_LV_DEFAULT + (int)chara["levelBreak"], Db("SkillExpDB").Where(e => (int)e["m_ID"] == (int)row["m_CharaSkillExpTableID"]).Max(e => (int)e["m_Lv"]));
			foreach (JToken skill in chara["classSkills"].Prepend(chara["uniqueSkill"])) if ((int)skill["skillId"] != -1) skill["maxLevel"] = skillMaxLv;
			return Ok(new JObject { ["managedCharacter"] = chara, ["itemSummary"] = new JArray(item), ["gold"] = player["gold"] });
		}

		// The day's first call (the server's UTC date): each bonus goes on to its next day, whose items go to the
		// presents, and one more login day is counted; the total-login row of that count, if any, is returned and its
		// items given too. A second call the same day gives no bonus.
		private JObject LoginBonus(JObject req, JObject p)
		{
			if (((DateTime?)p["lastLoginBonusAt"])?.Date == DateTime.UtcNow.Date) return Ok(new JObject { ["bonuses"] = new JArray(), ["loginDays"] = p["loginDays"] });
			p["lastLoginBonusAt"] = DateTime.UtcNow;
			int days = (int)p["loginDays"] + 1;
			p["loginDays"] = days;
			var presents = (JArray)p["presents"];
			foreach (JObject b in p["loginBonuses"]) {
				b["dayIndex"] = ((int)b["dayIndex"] + 1) % ((JArray)b["bonusDays"]).Count;
				foreach (JToken item in b["bonusDays"][(int)b["dayIndex"]]["bonusItems"]) presents.Add(item.DeepClone());
			}
			var res = new JObject { ["bonuses"] = p["loginBonuses"].DeepClone(), ["loginDays"] = days };
			foreach (JObject row in p["totalLoginBonuses"]) {
				if ((int)row["day"] != days) continue;
				foreach (JToken item in row["bonusItems"]) presents.Add(item.DeepClone());
				res["totalLoginBonusItems"] = row["bonusItems"].DeepClone();
			}
			return Ok(res);
		}

		// The ADV seen is recorded; its present gems (ADVListDB) are given the first time only. A stepCode (> 0) is the
		// player's tutorial step from now on.
		private static JObject AdvAdd(JObject req, JObject p)
		{
			if (!int.TryParse((string)req["advId"], out int advID)) return Error(INVALID_PARAMETERS);
			var seen = (JArray)p["occurredAdvIds"];
			if (!seen.Any(id => (int)id == advID)) {
				seen.Add(advID);
				JObject row = Find(Db("ADVListDB"), "m_AdvID", advID);
				if (row != null) p["player"]["limitedGem"] = (long)p["player"]["limitedGem"] + (int)row["m_PresentGemNum"];
			}
			int step = (int?)req["stepCode"] ?? 0;
			if (step > 0) p["tutorialStep"] = step;
			return Ok(new JObject());
		}

		// The tutorial's quest becomes the current quest, and a saved battle of it, not started, the saved battle.
		private static JObject TutorialQuest(JObject req, JObject p)
		{
			p["currentQuestId"] = TUTORIAL_QUEST_ID;
			p["questSaveResponse"] = SaveResponse(TUTORIAL_QUEST_ID);
			return Ok(new JObject { ["questSaveResponse"] = p["questSaveResponse"] });
		}

		// A battle's end (state: the game's BattleResult.eStatus, 1 Clear, 2 Lose) is that of the saved battle's quest (none
		// saved: INVALID_PARAMETERS) and ends the save; no state is an ADV-only quest: the player's current quest. A clear adds
		// the quest to the cleared ones the first time, pays its reward gold and adds the drops to the items; in the tutorial
		// it is the quest log set's step.
		private static JObject QuestLogSet(JObject req, JObject p)
		{
			int state = (int?)req["state"] ?? 0;
			JObject quest = Find(Db("QuestListDB"), "m_ID", state == 0 ? (long?)p["currentQuestId"] ?? -1 : SavedQuestID((string)p["questSaveResponse"]));
			if (quest == null) return Error(INVALID_PARAMETERS);
			if (state == 0) p["currentQuestId"] = -1; else p["questSaveResponse"] = null;
			JToken player = p["player"];
			var items = new List<JObject>();
			if (state != 2) {
				if ((int)p["tutorialStep"] == TUTORIAL_QUEST_LOG_SET) p["tutorialStep"] = TUTORIAL_QUEST_LOG_SET + 1;
				var cleared = (JArray)p["clearedQuestIds"];
				if (!cleared.Any(id => (long)id == (long)quest["m_ID"])) cleared.Add(quest["m_ID"]);
				player["gold"] = (long)player["gold"] + (long)quest["m_RewardMoney"];
				foreach (JObject drop in req["dropItems"] as JArray ?? new JArray()) {
					JObject item = Find(p["itemSummary"], "id", (long)drop["id"]);
					if (item == null) ((JArray)p["itemSummary"]).Add(item = new JObject { ["id"] = drop["id"], ["amount"] = 0 });
					item["amount"] = (int)item["amount"] + (int)drop["amount"];
					if (!items.Contains(item)) items.Add(item);
				}
			}
			return Ok(new JObject { ["questId"] = quest["m_ID"], ["gold"] = player["gold"], ["itemSummary"] = new JArray(items) });
		}

		// The quest of a saved battle (the game's BattleUtility.BSDToSaveResponse: its JSON without braces, zlib, base64); -1: none.
		private static long SavedQuestID(string save)
		{
			if (string.IsNullOrEmpty(save)) return -1;
			using (var zs = new ZLibStream(new MemoryStream(Convert.FromBase64String(save)), CompressionMode.Decompress))
			using (var reader = new StreamReader(zs)) return (long?)JObject.Parse("{" + reader.ReadToEnd() + "}")["QuestID"] ?? -1;
		}

		// A saved battle of the quest at its start, as the game's BattleUtility.BSDToSaveResponse makes it.
		private static string SaveResponse(long questID)
		{
			var ms = new MemoryStream();
			using (var zs = new ZLibStream(ms, CompressionLevel.Optimal)) zs.Write(Encoding.UTF8.GetBytes("\"QuestID\":" + questID + ",\"Phase\":-1"));
			return Convert.ToBase64String(ms.ToArray());
		}

		// The orb becomes the only one equipped.
		private static JObject MasterOrbSet(JObject req, JObject p)
		{
			long? id = (long?)req["managedMasterOrbId"];
			if (Find(p["managedMasterOrbs"], "managedMasterOrbId", id) == null) return Error(INVALID_PARAMETERS);
			foreach (JObject o in p["managedMasterOrbs"]) o["equipment"] = (long)o["managedMasterOrbId"] == id ? 1 : 0;
			return Ok(new JObject());
		}

		// The server's notices (the seed's "informations") whose period includes now.
		private JObject InformationGetAll(JObject req, JObject p)
		{
			var list = new JArray();
			foreach (JObject info in (JArray)m_Seed["informations"]) {
				if (IsInPeriod(info)) list.Add(info);
			}
			return Ok(new JObject { ["informations"] = list });
		}

		// startAt <= now < endAt (a notice's, a gacha's).
		private static bool IsInPeriod(JToken o) { return (DateTime)o["startAt"] <= DateTime.UtcNow && DateTime.UtcNow < (DateTime)o["endAt"]; }

		// The rooms of the player asked for: the signed-in player's own, or a friend's (the seed's "friendRooms", kept
		// server-wide); any other id is PLAYER_NOT_FOUND.
		private JObject RoomGet(JObject req, JObject p)
		{
			long id = (long?)req["playerId"] ?? -1;
			JToken rooms = id == (long)p["player"]["id"] ? p["playerRooms"] : m_Seed["friendRooms"][id.ToString()];
			if (rooms == null) return Error(PLAYER_NOT_FOUND);
			return Ok(new JObject { ["playerRooms"] = rooms.DeepClone() });
		}

		// type: 1 friends, 2 guests, 3 both (FriendDefine.eGetAllType); a state of 3 is Guest (FriendDefine.eType), any other a friend.
		private static JObject FriendGetAll(JObject req, JObject p)
		{
			int type = (int?)req["type"] ?? 1;
			var list = new JArray();
			foreach (JObject f in (JArray)p["friends"]) {
				bool isFriend = (int)f["state"] != 3;
				if ((isFriend && (type & 1) != 0) || (!isFriend && (type & 2) != 0)) list.Add(f);
			}
			return Ok(new JObject { ["friends"] = list });
		}
	}
}
