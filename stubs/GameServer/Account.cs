using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json.Nodes;
using Cymevel.MercenarySoldier2.Protocols;

namespace GameServer
{
    /// <summary>
    /// The one account the stand-in serves, seeded from account.json and kept in memory. Each
    /// request is answered with its result protocol (XCmd -> XResultCmd), whose fields come from
    /// the account's stored result of that name (Results.LJXResultProtocol) and from the request.
    /// Requests that change the account change the stored results.
    /// </summary>
    public class Account
    {
        private readonly JsonObject state;
        private readonly object locker = new object();

        public Account(string path)
        {
            state = JsonNode.Parse(File.ReadAllText(path)).AsObject();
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
            if (!name.EndsWith("Cmd") || !Enum.TryParse(name.Substring(0, name.Length - 3) + "ResultCmd", out resultCode))
            {
                return null;
            }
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
                }
                JsonObject reply = Stored(resultName).DeepClone().AsObject();
                FillCollections(reply, typeof(LJProtocolCode).Assembly.GetType(typeof(LJProtocolCode).Namespace + "." + resultName));
                return reply;
            }
        }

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
        /// A story fight starts: a fresh seed, no drops, and the fighting side as the client parses
        /// it (LJStringConvertPlayer V5 "5#1#char#heroes#details#"): the account's heroes of the
        /// request's lineup with their stored level, star, quality and skills (type|level); the
        /// client works the stats out from its tables, so the 43 stat totals are sent as 0.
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
                heroes.Add(string.Join("|", id, (int)node["Star"], (int)node["Quality"], (int)node["Level"], 0, 0, 0, 0, 0, 0, 0));
                List<string> skills = new List<string>();
                foreach (KeyValuePair<string, JsonNode> skill in node["SkillInfos"] as JsonObject ?? new JsonObject())
                {
                    skills.Add(skill.Key + "|" + (int)skill.Value["Level"]);
                }
                details.Add(id + "@" + string.Join("|", Enumerable.Repeat(0, 43)) + "@" + string.Join(",", skills) + "@");
            }
            string charPart = string.Join("|", (string)info["CharId"], (string)info["Name"], (int)info["Level"], 0, 0, (int)info["VipLevel"], (string)info["HeadIcon"]);
            result["Challenger"] = string.Join("#", 5, 1, charPart, string.Join("&", heroes), string.Join("&", details), string.Empty);
            result["Accepter"] = string.Empty;
            result["RandomSpeed"] = new Random().Next();
            result["FightItems"] = new JsonArray();
        }

        /// <summary>
        /// A story fight ends: the reply repeats the mission, the result and rank sent; a won
        /// mission keeps its best rank in the account (Missions), which the next reply's Info shows.
        /// </summary>
        private void PveEnd(JsonObject req, JsonObject result)
        {
            int mapId = req["MapId"] != null ? (int)req["MapId"] : 0;
            int missionId = req["MissionId"] != null ? (int)req["MissionId"] : 0;
            int warResult = EnumValue<LJWarResult>(req["WarResult"]);
            int rank = EnumValue<LJWarRankEnum>(req["WarRank"]);
            JsonObject missions = Stored("Missions");
            JsonObject mission = missions[missionId.ToString()] as JsonObject;
            if (mission == null)
            {
                mission = new JsonObject { ["MissionId"] = missionId, ["IsPass"] = false, ["WarRank"] = 0, ["DayFightCount"] = 0, ["DayWinFightCount"] = 0 };
                missions[missionId.ToString()] = mission;
            }
            mission["DayFightCount"] = (int)mission["DayFightCount"] + 1;
            mission["LastFightTime"] = DateTime.Now;
            if (warResult == 1)
            {
                mission["IsPass"] = true;
                mission["WarRank"] = Math.Max((int)mission["WarRank"], rank);
                mission["DayWinFightCount"] = (int)mission["DayWinFightCount"] + 1;
                mission["LastWinFightTime"] = DateTime.Now;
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
        /// Login key "1|Account|Password|..." (account login) or "1|type|id|..."; the account
        /// name is kept, and the session gets fresh validate and fast keys.
        /// </summary>
        private void Login(JsonObject req, Settings settings)
        {
            string key = (string)req["LoginKey"] ?? string.Empty;
            string[] parts = key.Split('|');
            // "2|UserId|ValidateKey" is a reconnect of the same session: the account stays.
            if (parts[0] != "2" && parts.Length > 1 && !string.IsNullOrEmpty(parts[1]))
            {
                state["Account"] = parts[1];
            }
            JsonObject login = Stored("LJClientLoginResultProtocol");
            login["ValidateKey"] = Guid.NewGuid().ToString("N");
            login["FastKey"] = Guid.NewGuid().ToString("N");
            login["ChatServerIp"] = settings.Host;
            login["ChatServerPort"] = settings.ChatPort;
        }
    }
}
