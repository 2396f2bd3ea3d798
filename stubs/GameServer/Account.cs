using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json.Nodes;
using Cymevel.Mercenary2;
using Cymevel.MercenarySoldier2.Domain;
using Cymevel.MercenarySoldier2.Protocols;

namespace GameServer
{
    /// <summary>
    /// The account the stand-in serves, seeded from account.json and kept in memory. Each
    /// request is answered with its result protocol (XCmd -> XResultCmd), whose fields come from
    /// the account's stored result of that name (Results.LJXResultProtocol) and from the request.
    /// Requests that change the account change the stored results.
    /// </summary>
    public partial class Account
    {
        private JsonObject state;
        private readonly object locker = new object();
        private readonly string seed;

        /// <summary>
        /// The accounts by name: the seeded one and each new one a login made; state is the one
        /// logged in last.
        /// </summary>
        private readonly Dictionary<string, JsonObject> accounts = new Dictionary<string, JsonObject>();

        public Account(string path)
        {
            seed = File.ReadAllText(path);
            state = JsonNode.Parse(seed).AsObject();
            accounts[(string)state["Account"]] = state;
            LastServerId = string.Empty;
        }

        public string Token
        {
            get { return (string)state["Token"]; }
        }

        public string LastServerId { get; set; }

        private JsonObject Results
        {
            get { return state["Results"].AsObject(); }
        }

        private JsonObject Stored(string name)
        {
            JsonNode node = Results[name];
            if (node == null)
            {
                node = new JsonObject();
                Results[name] = node;
            }
            return node.AsObject();
        }

        /// <summary>
        /// Null when the request has no result protocol.
        /// </summary>
        public JsonObject Answer(LJProtocolCode request, string json, Settings settings, out LJProtocolCode resultCode)
        {
            resultCode = LJProtocolCode.LJClientLoginResultCmd;
            if (request == LJProtocolCode.LJCharChangeLanguageCmd)
            {
                // The language the client chose is the account's from now on, so the next login
                // sees the same one and does not ask again (the request has no result code).
                JsonObject change = string.IsNullOrEmpty(json) ? null : JsonNode.Parse(json) as JsonObject;
                lock (locker)
                {
                    Stored("LJCharInfoResultProtocol")["Language"] = change != null && change["Language"] != null ? (int)change["Language"] : 0;
                }
                return null;
            }
            string name = request.ToString();
            if (!name.EndsWith("Cmd"))
            {
                return null;
            }
            // A request with no reply of its own (read a mail, send a chat message) still reaches
            // the groups' parts, which may push messages (Push); nothing answers it.
            bool answered = Enum.TryParse(name.Substring(0, name.Length - 3) + "ResultCmd", out resultCode);
            string resultName = name.Substring(0, name.Length - 3) + "ResultProtocol";
            JsonObject req = string.IsNullOrEmpty(json) ? new JsonObject() : JsonNode.Parse(json) as JsonObject ?? new JsonObject();
            lock (locker)
            {
                switch (request)
                {
                    case LJProtocolCode.LJClientLoginCmd:
                        Login(req, settings);
                        break;
                    case LJProtocolCode.LJServerTimeQueryCmd:
                        JsonObject time = Stored(resultName);
                        time["ClientTime"] = req["ClientTime"] != null ? req["ClientTime"].DeepClone() : 0;
                        time["ServerTime"] = DateTime.Now.ToBinary();
                        time["UtcOffset"] = (int)TimeZoneInfo.Local.GetUtcOffset(DateTime.Now).TotalMinutes;
                        break;
                    case LJProtocolCode.LJCharRenameCmd:
                        string newName = (string)req["Name"];
                        DateTime now = DateTime.Now;
                        Stored("LJCharInfoResultProtocol")["Name"] = newName;
                        Stored("LJCharInfoResultProtocol")["ChangeNameTime"] = now;
                        Stored(resultName)["NewName"] = newName;
                        Stored(resultName)["ChangeNameTime"] = now;
                        break;
                    case LJProtocolCode.LJCharInfoCmd:
                        // Daily resets happen at 05:00; the client counts its resets from the
                        // next one after the server time it was sent.
                        DateTime reset = DateTime.Today.AddHours(5);
                        Stored(resultName)["NextResetTime"] = (reset > DateTime.Now ? reset : reset.AddDays(1)).ToString("yyyy-MM-ddTHH:mm:ss");
                        Items(request, req, Stored(resultName));
                        break;
                    case LJProtocolCode.LJCaldalioClientLoginCmd:
                        // A device without an account: the same device keeps its guid, which
                        // the client keeps and logs in with.
                        string[] fields = ((string)req["LoginKey"] ?? string.Empty).Split('|');
                        string device = fields.Length > 3 ? fields[3] : string.Empty;
                        JsonObject devices = Stored("Devices");
                        if (devices[device] == null)
                        {
                            devices[device] = Guid.NewGuid().ToString("N");
                        }
                        Stored(resultName)["Guid"] = devices[device].DeepClone();
                        Stored(resultName)["DeviceId"] = device;
                        break;
                    case LJProtocolCode.LJCharGuideFinishCmd:
                        // Finished guides join the account's list ("id|id|..."), so a later login
                        // skips them (guide 10000 is the tutorial battle).
                        JsonObject info = Stored("LJCharInfoResultProtocol");
                        string list = (string)info["GuideFinishList"] ?? string.Empty;
                        foreach (string id in ((string)req["GuideIds"] ?? string.Empty).Split('|', ',', StringSplitOptions.RemoveEmptyEntries))
                        {
                            if (Array.IndexOf(list.Split('|'), id) < 0)
                            {
                                list = list.Length == 0 ? id : list + "|" + id;
                            }
                        }
                        info["GuideFinishList"] = list;
                        break;
                    case LJProtocolCode.LJPVEFightePrepareCmd:
                        PvePrepare(req, Stored(resultName));
                        break;
                    case LJProtocolCode.LJPVEFighteEndCmd:
                        PveEnd(req, Stored(resultName));
                        break;
                    default:
                        // The screens' requests, one part of this class a screen group
                        // (Account.GROUP.cs); each changes the stored results it answers.
                        JsonObject stored = Stored(resultName);
                        City(request, req, stored);
                        Heroes(request, req, stored);
                        Items(request, req, stored);
                        Social(request, req, stored);
                        Alliance(request, req, stored);
                        AllianceBattle(request, req, stored);
                        Arena(request, req, stored);
                        Plunder(request, req, stored);
                        Pve(request, req, stored);
                        Maze(request, req, stored);
                        break;
                }
                JsonObject reply = Stored(resultName).DeepClone().AsObject();
                FillCollections(reply, typeof(LJProtocolCode).Assembly.GetType(typeof(LJProtocolCode).Namespace + "." + resultName));
                // A request the server refuses (it pushed an error) gets no answer.
                bool refused = pushes != null && pushes.Exists(p => p.Key == LJProtocolCode.LJProcessErrorCmd);
                return answered && !refused ? reply : null;
            }
        }

        [ThreadStatic]
        private static List<KeyValuePair<LJProtocolCode, JsonObject>> pushes;

        /// <summary>
        /// A message the server sends of its own accord after the answer, on the connection of
        /// the request (a change push, a chat message).
        /// </summary>
        private static void Push(LJProtocolCode code, JsonObject message)
        {
            (pushes = pushes ?? new List<KeyValuePair<LJProtocolCode, JsonObject>>()).Add(new KeyValuePair<LJProtocolCode, JsonObject>(code, message));
        }

        /// <summary>
        /// The messages the last request pushed, once.
        /// </summary>
        public static List<KeyValuePair<LJProtocolCode, JsonObject>> TakePushes()
        {
            List<KeyValuePair<LJProtocolCode, JsonObject>> taken = pushes ?? new List<KeyValuePair<LJProtocolCode, JsonObject>>();
            pushes = null;
            return taken;
        }

        partial void City(LJProtocolCode request, JsonObject req, JsonObject result);
        partial void Heroes(LJProtocolCode request, JsonObject req, JsonObject result);
        partial void Items(LJProtocolCode request, JsonObject req, JsonObject result);
        partial void Social(LJProtocolCode request, JsonObject req, JsonObject result);
        partial void Alliance(LJProtocolCode request, JsonObject req, JsonObject result);
        partial void AllianceBattle(LJProtocolCode request, JsonObject req, JsonObject result);
        partial void Arena(LJProtocolCode request, JsonObject req, JsonObject result);
        partial void Plunder(LJProtocolCode request, JsonObject req, JsonObject result);
        partial void Pve(LJProtocolCode request, JsonObject req, JsonObject result);
        partial void Maze(LJProtocolCode request, JsonObject req, JsonObject result);

        /// <summary>
        /// Lists and maps of the result protocol that the account does not store are sent empty,
        /// as a server sends an account with nothing of that kind.
        /// </summary>
        private static void FillCollections(JsonObject reply, Type type)
        {
            if (type == null)
            {
                return;
            }
            const BindingFlags flags = BindingFlags.Public | BindingFlags.Instance;
            foreach (MemberInfo member in type.GetMembers(flags))
            {
                Type memberType = member is PropertyInfo ? ((PropertyInfo)member).PropertyType
                    : member is FieldInfo ? ((FieldInfo)member).FieldType : null;
                if (memberType == null || memberType == typeof(string) || reply.ContainsKey(member.Name))
                {
                    continue;
                }
                if (memberType.IsArray || (memberType.IsGenericType && memberType.GetGenericTypeDefinition() == typeof(List<>)))
                {
                    reply[member.Name] = new JsonArray();
                }
                else if (memberType.IsGenericType && memberType.GetGenericTypeDefinition() == typeof(Dictionary<,>))
                {
                    reply[member.Name] = new JsonObject();
                }
            }
        }

        /// <summary>
        /// A story fight starts: a fresh seed, its drops, and the fighting side as the client parses
        /// it (LJStringConvertPlayer V5 "5#1#char#heroes#details#"): the account's heroes of the
        /// request's lineup with their stored level, star, quality and skills (type|level), their
        /// 43 stat totals (HeroTotals, in the order LJConvertPalyerForV3 reads them) and full
        /// health (the totals' health, as LJGameLivingAbstarct.Reset sets it) and no energy.
        /// </summary>
        private void PvePrepare(JsonObject req, JsonObject result)
        {
            JsonObject info = Stored("LJCharInfoResultProtocol");
            List<string> heroes = new List<string>();
            List<string> details = new List<string>();
            JsonArray lineup = req["LineupHeroIds"] as JsonArray ?? new JsonArray();
            foreach (JsonNode node in Stored("LJHeroInfosResultProtocol")["HeroInfos"] as JsonArray ?? new JsonArray())
            {
                int id = (int)node["HeroId"];
                if (!lineup.Any(n => (int)n == id))
                {
                    continue;
                }
                Dictionary<int, float> totals = HeroTotals(node);
                float health;
                totals.TryGetValue(11, out health);
                heroes.Add(string.Join("|", id, (int)node["Star"], (int)node["Quality"], (int)node["Level"], (int)health, 0, 0, 0, 0, 0, 0));
                List<string> skills = new List<string>();
                foreach (KeyValuePair<string, JsonNode> skill in node["SkillInfos"] as JsonObject ?? new JsonObject())
                {
                    skills.Add(skill.Key + "|" + (int)skill.Value["Level"]);
                }
                string attrs = string.Join("|", WireAttrs.Select(a => { float v; totals.TryGetValue(a, out v); return LJStringConvertPlayer.FloatToInt(v); }));
                details.Add(id + "@" + attrs + "@" + string.Join(",", skills) + "@");
            }
            string charPart = string.Join("|", (string)info["CharId"], (string)info["Name"], (int)info["Level"], 0, 0, (int)info["VipLevel"], (string)info["HeadIcon"]);
            result["Challenger"] = string.Join("#", 5, 1, charPart, string.Join("&", heroes), string.Join("&", details), string.Empty);
            result["Accepter"] = string.Empty;
            result["RandomSpeed"] = new Random().Next();
            result["FightItems"] = FightItems(req["MissionId"] != null ? (int)req["MissionId"] : 0);
        }

        /// <summary>
        /// The drops of a mission's waves (Mission MonsterGroupID): its BossDrop goods, one each,
        /// fall from the last wave's boss (the first Monster with Boss 1, else place 0) when it dies.
        /// </summary>
        private JsonArray FightItems(int missionId)
        {
            Func<Dictionary<string, string>, string, string[]> cells = (r, name) => (r != null && r.ContainsKey(name) ? r[name] : string.Empty).Split(',', StringSplitOptions.RemoveEmptyEntries);
            Dictionary<string, string> mission = Row("Mission", missionId);
            string[] waves = cells(mission, "MonsterGroupID");
            JsonArray items = new JsonArray();
            for (int w = 0; w < waves.Length; w++)
            {
                JsonArray wave = new JsonArray();
                if (w == waves.Length - 1)
                {
                    Dictionary<string, string> team = Row("MonsterTeam", int.Parse(waves[w]));
                    List<string> monsters = Enumerable.Range(1, 5).SelectMany(i => cells(team, "Monster" + i)).Where(m => m != "0").ToList();
                    int boss = Math.Max(0, monsters.FindIndex(m => cells(Row("Monster", int.Parse(m)), "Boss").Contains("1")));
                    foreach (string drop in cells(mission, "BossDrop"))
                    {
                        wave.Add(new JsonObject { ["ConfigId"] = int.Parse(drop), ["Index"] = boss, ["Num"] = 1, ["Percentage"] = 0 });
                    }
                }
                items.Add(wave);
            }
            return items;
        }

        /// <summary>
        /// Attribute ids (as LJDtHero keeps them: 1 strength, 11 health, ...) in the order of the
        /// stat totals of a hero detail (LJConvertPalyerForV3.DeserializeForParseWarbase).
        /// </summary>
        private static readonly int[] WireAttrs =
        {
            1, 2, 3, 11, 12, 13, 14, 15, 16, 17, 18, 19, 20, 105, 106, 107, 108, 109, 101, 103, 104, 113,
            102, 110, 111, 112, 114, 201, 202, 203, 204, 209, 205, 207, 210, 206, 208, 211, 212, 301, 302, 303, 304,
        };

        private readonly Dictionary<string, Dictionary<int, Dictionary<string, string>>> tables = new Dictionary<string, Dictionary<int, Dictionary<string, string>>>();

        /// <summary>
        /// A row of a config table the client loads (Assets/Resources/Config/NAME.txt: "#" lines,
        /// a title line, tab-separated rows keyed by the first column; GameMaster's one row is
        /// key 0), by column name; null when the table or the row is missing.
        /// </summary>
        private Dictionary<string, string> Row(string table, int id)
        {
            Dictionary<int, Dictionary<string, string>> rows;
            if (!tables.TryGetValue(table, out rows))
            {
                rows = new Dictionary<int, Dictionary<string, string>>();
                tables[table] = rows;
                string path = null;
                foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
                {
                    for (DirectoryInfo d = new DirectoryInfo(start); d != null && path == null; d = d.Parent)
                    {
                        string candidate = Path.Combine(d.FullName, "Assets", "Resources", "Config", table + ".txt");
                        path = File.Exists(candidate) ? candidate : null;
                    }
                }
                string[] titles = null;
                foreach (string line in path != null ? File.ReadAllLines(path) : new string[0])
                {
                    if (line.StartsWith("#") || line.Trim().Length == 0)
                    {
                        continue;
                    }
                    string[] cells = line.Split('\t');
                    int key;
                    if (titles == null)
                    {
                        titles = cells;
                    }
                    else if (int.TryParse(cells[0], out key) || table == "GameMaster")
                    {
                        rows[key] = titles.Select((t, i) => new KeyValuePair<string, string>(t, i < cells.Length ? cells[i] : string.Empty))
                            .GroupBy(p => p.Key).ToDictionary(g => g.Key, g => g.First().Value);
                    }
                }
            }
            Dictionary<string, string> row;
            return rows.TryGetValue(id, out row) ? row : null;
        }

        /// <summary>
        /// The stat totals of one of the account's heroes, by attribute id, worked out from the
        /// config tables as the client works out its own heroes (LJPDtHero.CaculateAttributes):
        /// the hero row's main stats grown by level and star, passive skills, the quality reward,
        /// every equipment of the qualities below the hero's and its worn equipment of its own
        /// quality, then the Calculate formulas on the main stats. The account keeps no star
        /// pieces, partners or exclusive equipment, so those parts add nothing here.
        /// </summary>
        private Dictionary<int, float> HeroTotals(JsonNode hero)
        {
            Dictionary<int, float> a = WireAttrs.ToDictionary(k => k, k => 0f);
            Dictionary<string, string> row = Row("Hero", (int)hero["HeroId"]);
            if (row == null)
            {
                return a;
            }
            int level = (int)hero["Level"];
            int quality = (int)hero["Quality"];
            Func<Dictionary<string, string>, string, string> cell = (r, name) => r != null && r.ContainsKey(name) ? r[name] : string.Empty;
            Func<string, float> stat = name => LJStringConverter.StringToValue<float>(cell(row, name));
            Action<int, float> add = (k, v) => a[k] = (a.ContainsKey(k) ? a[k] : 0f) + v;
            add(1, stat("Strength"));
            add(2, stat("Agility"));
            add(3, stat("Intelligence"));
            List<float> f;
            if (LJStringConverter.StringToListDictionary<byte, float>(cell(row, "StarAdds")).TryGetValue((byte)(int)hero["Star"], out f) && f.Count > 2)
            {
                add(1, stat("StrengthAdd") * level * f[0]);
                add(2, stat("AgilityAdd") * level * f[1]);
                add(3, stat("IntelligenceAdd") * level * f[2]);
            }
            foreach (KeyValuePair<string, JsonNode> skill in hero["SkillInfos"] as JsonObject ?? new JsonObject())
            {
                int skillLevel = (int)skill.Value["Level"];
                foreach (KeyValuePair<ushort, List<float>> attr in LJStringConverter.StringToListDictionary<ushort, float>(cell(Row("Skill", (int)skill.Value["ConfigId"]), "Attribute")))
                {
                    if (attr.Value != null && attr.Value.Count > 1)
                    {
                        add(attr.Key, attr.Value[0] + skillLevel * attr.Value[1]);
                    }
                }
            }
            if (LJStringConverter.StringToListDictionary<byte, float>(cell(row, "QualityReward")).TryGetValue((byte)quality, out f) && f.Count > 2)
            {
                add(1, f[0]);
                add(2, f[1]);
                add(3, f[2]);
            }
            JsonObject worn = hero["EquipInfos"] as JsonObject ?? new JsonObject();
            for (int pos = 1; pos <= 6; pos++)
            {
                foreach (KeyValuePair<byte, ushort> equip in LJStringConverter.StringToDictionary<byte, ushort>(cell(row, "EquipmentPos" + pos)))
                {
                    if (equip.Value > 0 && (equip.Key < quality || (equip.Key == quality && worn.Any(w => w.Value != null && (int)w.Value["Config"] == equip.Value))))
                    {
                        foreach (KeyValuePair<byte, float> attr in LJStringConverter.StringToDictionary<byte, float>(cell(Row("Equip", equip.Value), "AttrTypes")))
                        {
                            add(attr.Key, attr.Value);
                        }
                    }
                }
            }
            float strength = a[1], agility = a[2], intelligence = a[3];
            Func<int, float> formula = calculateId =>
            {
                string expression = cell(Row("Calculate", calculateId), "Expression");
                if (string.IsNullOrEmpty(expression))
                {
                    return 0f;
                }
                using (CalcEngine.CalculationContext context = new CalcEngine.CalculationContext())
                {
                    context.Analyze(expression + "=");
                    CalcEngine.CalculationEngine engine = new CalcEngine.CalculationEngine(context);
                    context.SetVariable("StrengthM", strength);
                    context.SetVariable("AgilityM", agility);
                    context.SetVariable("IntelligenceM", intelligence);
                    engine.Run();
                    return (float)context.ANS;
                }
            };
            int profession = (int)stat("Profession");
            add(11, formula(10001));
            if (profession >= 1 && profession <= 3)
            {
                add(12, formula(10001 + profession));
            }
            add(13, formula(10012));
            add(102, formula(10005));
            add(15, formula(10006));
            add(16, formula(10007));
            add(104, formula(10008));
            add(14, formula(10009));
            add(19, formula(10010));
            add(18, formula(10011));
            return a;
        }

        /// <summary>
        /// A story fight ends: the reply repeats the mission, the result and rank sent; a won
        /// mission keeps its best rank in the account's map list (LJMapInfosResultProtocol, under
        /// the request's map), which the next reply's Info and the next map list show.
        /// </summary>
        private void PveEnd(JsonObject req, JsonObject result)
        {
            int mapId = req["MapId"] != null ? (int)req["MapId"] : 0;
            int missionId = req["MissionId"] != null ? (int)req["MissionId"] : 0;
            int warResult = EnumValue<LJWarResult>(req["WarResult"]);
            int rank = EnumValue<LJWarRankEnum>(req["WarRank"]);
            JsonObject maps = Stored("LJMapInfosResultProtocol");
            maps["MapInfos"] = maps["MapInfos"] as JsonArray ?? new JsonArray();
            JsonObject map = maps["MapInfos"].AsArray().OfType<JsonObject>().FirstOrDefault(m => (int)m["MapId"] == mapId);
            if (map == null)
            {
                map = new JsonObject { ["MapId"] = mapId, ["IsPass"] = false, ["DayFightCount"] = 0, ["DayWinFightCount"] = 0, ["MissionInfos"] = new JsonArray() };
                maps["MapInfos"].AsArray().Add(map);
            }
            JsonObject mission = map["MissionInfos"].AsArray().OfType<JsonObject>().FirstOrDefault(m => (int)m["MissionId"] == missionId);
            if (mission == null)
            {
                mission = new JsonObject { ["MissionId"] = missionId, ["IsPass"] = false, ["WarRank"] = 0, ["DayFightCount"] = 0, ["DayWinFightCount"] = 0 };
                map["MissionInfos"].AsArray().Add(mission);
            }
            mission["DayFightCount"] = (int)mission["DayFightCount"] + 1;
            mission["LastFightTime"] = DateTime.Now;
            if (warResult == 1)
            {
                mission["IsPass"] = true;
                mission["WarRank"] = Math.Max((int)mission["WarRank"], rank);
                mission["DayWinFightCount"] = (int)mission["DayWinFightCount"] + 1;
                mission["LastWinFightTime"] = DateTime.Now;
                PveWin(missionId);
            }
            result["MapId"] = mapId;
            result["MissionId"] = missionId;
            result["WarResult"] = warResult;
            result["WarRank"] = warResult == 1 ? rank : 0;
            result["Info"] = mission.DeepClone();
        }

        /// <summary>
        /// An enum field of a request, sent as a number or a name; 0 when missing.
        /// </summary>
        private static int EnumValue<T>(JsonNode node) where T : struct
        {
            T value;
            return node == null ? 0 : Enum.TryParse(node.ToString(), out value) ? Convert.ToInt32(value) : 0;
        }

        /// <summary>
        /// Login key "1|Account|Password|..." (account login, channel "0") or "1|type|id|...";
        /// the session gets fresh validate and fast keys.
        /// </summary>
        private void Login(JsonObject req, Settings settings)
        {
            string key = (string)req["LoginKey"] ?? string.Empty;
            string[] parts = key.Split('|');
            // "2|UserId|ValidateKey" (a reconnect of the same session) and the chat port's fast
            // key keep the account. An account login takes the account of that name, refused on a
            // wrong password; a name the server does not hold is a new account of that password,
            // its role (from the seed) at level 1 with no name and no guide finished.
            if (parts[0] == "1" && (string)req["ChannelId"] == "0")
            {
                if (!accounts.TryGetValue(parts[1], out state))
                {
                    state = JsonNode.Parse(seed).AsObject();
                    state["Account"] = parts[1];
                    state["Password"] = parts[2];
                    JsonObject role = Stored("LJCharInfoResultProtocol");
                    role["Level"] = 1;
                    role["Name"] = string.Empty;
                    role["GuideFinishList"] = string.Empty;
                    accounts[parts[1]] = state;
                }
                if ((string)state["Password"] != parts[2])
                {
                    Refuse(LJDataConstCode.ERR_PLATFORM_VERIFY_FAILED);
                }
            }
            JsonObject login = Stored("LJClientLoginResultProtocol");
            login["ValidateKey"] = Guid.NewGuid().ToString("N");
            login["FastKey"] = Guid.NewGuid().ToString("N");
            login["ChatServerIp"] = settings.Host;
            login["ChatServerPort"] = settings.ChatPort;
        }
    }
}
