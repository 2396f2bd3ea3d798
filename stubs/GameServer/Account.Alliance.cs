using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Cymevel.MercenarySoldier2.Protocols;

namespace GameServer
{
    /// <summary>
    /// Alliances: the list a player outside one sees (LJAllianceGetInfosResultProtocol), each
    /// alliance's members, notice, honour and join requests (Alliances.ID), and the account's
    /// membership (AllianceId in LJCharInfoResultProtocol). The own alliance's data is built
    /// afresh for each query from these.
    /// </summary>
    public partial class Account
    {
        partial void Alliance(LJProtocolCode request, JsonObject req, JsonObject result)
        {
            JsonObject info = Stored("LJCharInfoResultProtocol");
            JsonArray list = Stored("LJAllianceGetInfosResultProtocol")["AllianceInfos"] as JsonArray ?? new JsonArray();
            int myId = info["AllianceId"] != null ? (int)info["AllianceId"] : 0;
            JsonObject mine = AllianceOf(myId);
            JsonArray members = mine != null ? (JsonArray)mine["Members"] : null;
            string charId = (string)info["CharId"];
            switch (request)
            {
                case LJProtocolCode.LJAllianceSearchCmd:
                    JsonNode found = list.FirstOrDefault(a => (int)a["Id"] == (int)req["AllianceId"]);
                    if (found == null)
                    {
                        Refuse(LJDataConstCode.ERR_ALLIANCE_NOT_FOUND);
                    }
                    result["AllianceInfo"] = found != null ? found.DeepClone() : null;
                    break;
                case LJProtocolCode.LJAllianceJoinCmd:
                case LJProtocolCode.LJAllianceCreateCmd:
                    JsonObject target;
                    if (request == LJProtocolCode.LJAllianceCreateCmd)
                    {
                        // The diamonds the alliance table names (CreateAllianceSpend "type|count").
                        int cost = int.Parse(AllianceMaster("CreateAllianceSpend").Split('|')[1]);
                        if (!Pay((int)LJMoneyTypeEnum.Diamond, cost))
                        {
                            Refuse(LJDataConstCode.ERR_MONEY_NOT_ENOUGH);
                            break;
                        }
                        PushChange(new JsonObject { ["Moneys"] = Moneys() });
                        int id = list.Select(a => (int)a["Id"]).DefaultIfEmpty(1000).Max() + 1;
                        target = new JsonObject
                        {
                            ["Id"] = id, ["Name"] = (string)req["Name"], ["LogoId"] = req["LogoId"] != null ? (int)req["LogoId"] : 0,
                            ["Level"] = 1, ["Number"] = 0, ["Manifesto"] = string.Empty, ["JoinLevel"] = 20,
                            ["AllianceType"] = (int)LJAllianceSettingType.All, ["Language"] = req["Language"] != null ? (int)req["Language"] : 0, ["DaysContributionSum"] = 0,
                        };
                        list.Add(target);
                        // It starts from the seeded founding: the players who gather to it (a member, a
                        // join request) and its honour.
                        Stored("Alliances")[id.ToString()] = Stored("AllianceFounding").DeepClone();
                    }
                    else
                    {
                        target = list.FirstOrDefault(a => (int)a["Id"] == (int)req["AllianceId"]) as JsonObject;
                        if (target == null)
                        {
                            Refuse(LJDataConstCode.ERR_ALLIANCE_NOT_FOUND);
                            break;
                        }
                        result["JoinType"] = (int)target["AllianceType"];
                        if ((int)target["AllianceType"] != (int)LJAllianceSettingType.All)
                        {
                            // A request waits in the alliance's list; the player stays outside.
                            ((JsonArray)AllianceOf((int)target["Id"])["Requests"]).Add(Member(info, LJAllianceJobType.None));
                            result["AllianceId"] = 0;
                            result["AllianceName"] = string.Empty;
                            break;
                        }
                    }
                    JsonArray joined = (JsonArray)AllianceOf((int)target["Id"])["Members"];
                    joined.Add(Member(info, request == LJProtocolCode.LJAllianceCreateCmd ? LJAllianceJobType.Chairman : LJAllianceJobType.Leaguer));
                    target["Number"] = joined.Count;
                    info["AllianceId"] = (int)target["Id"];
                    // A member has the alliance map's daily task (TaskDaily 4), pushed as a task change.
                    JsonArray daily = Stored("LJGetDailyTasksResultProtocol")["TaskInfos"] as JsonArray;
                    if (daily != null && !daily.Any(t => (int)t["TaskId"] == 4))
                    {
                        JsonObject task = new JsonObject { ["TaskId"] = 4, ["CurrentValue"] = 0, ["IsComplete"] = false, ["IsAward"] = false, ["BeginTime"] = DateTime.Now };
                        daily.Add(task);
                        PushChange(new JsonObject { ["DailyTaskChanges"] = new JsonObject { ["4"] = task.DeepClone() } });
                    }
                    info["AllianceName"] = (string)target["Name"];
                    result["AllianceId"] = (int)target["Id"];
                    result["AllianceName"] = (string)target["Name"];
                    break;
                case LJProtocolCode.LJAllianceGetDataCmd:
                    JsonObject row = list.FirstOrDefault(a => (int)a["Id"] == myId) as JsonObject;
                    result["AllianceData"] = row == null ? null : new JsonObject
                    {
                        ["Alliance"] = myId, ["Name"] = row["Name"].DeepClone(), ["Notice"] = mine["Notice"].DeepClone(),
                        ["LogoId"] = row["LogoId"].DeepClone(), ["JoinLevel"] = row["JoinLevel"].DeepClone(), ["JoinType"] = row["AllianceType"].DeepClone(),
                        ["Level"] = row["Level"].DeepClone(), ["ActivityValue"] = 0, ["RemainWorshipNum"] = 0, ["Language"] = row["Language"].DeepClone(),
                        ["CharAlliacneInfos"] = members.DeepClone(),
                    };
                    result["Honour"] = mine != null ? (int)mine["Honour"] : 0;
                    break;
                case LJProtocolCode.LJAllicanceGetRequestListCmd:
                    result["RequestInfos"] = mine != null ? mine["Requests"].DeepClone() : new JsonArray();
                    break;
                case LJProtocolCode.LJAllianceManifestoReworkCmd:
                    mine["Notice"] = (string)req["NewManifesto"];
                    result["NewManifesto"] = (string)req["NewManifesto"];
                    break;
                case LJProtocolCode.LJAllianceSettingCmd:
                    JsonObject own = list.First(a => (int)a["Id"] == myId).AsObject();
                    own["LogoId"] = (int)(result["LogoId"] = (int)req["LogoId"]);
                    own["AllianceType"] = (int)(result["SettingType"] = EnumValue<LJAllianceSettingType>(req["SettingType"]));
                    own["JoinLevel"] = (int)(result["MinLevelLimit"] = (int)req["MinLevelLimit"]);
                    own["Language"] = (int)(result["Language"] = (int)req["Language"]);
                    break;
                case LJProtocolCode.LJAllianceLevelUpCmd:
                    // The honour the alliance table asks for the next level (AllianceLevelUp,
                    // by current level) is spent.
                    JsonObject lvRow = list.First(a => (int)a["Id"] == myId).AsObject();
                    int level = (int)lvRow["Level"];
                    int need = int.Parse(AllianceMaster("AllianceLevelUp").Split(',')[level]);
                    if ((int)mine["Honour"] >= need)
                    {
                        mine["Honour"] = (int)mine["Honour"] - need;
                        lvRow["Level"] = ++level;
                    }
                    result["Level"] = level;
                    result["Honour"] = (int)mine["Honour"];
                    break;
                case LJProtocolCode.LJAllianceRequestOperateCmd:
                    // The request leaves the list; an accepted one joins as a plain member.
                    JsonArray requests = (JsonArray)mine["Requests"];
                    JsonNode asked = requests.First(r => (string)r["CharId"] == (string)req["RequestId"]);
                    requests.Remove(asked);
                    int answer = EnumValue<LJRequestType>(req["RequestType"]);
                    if (answer == (int)LJRequestType.OK)
                    {
                        JsonObject joiner = Member(new JsonObject { ["CharId"] = (string)asked["CharId"], ["HeadIcon"] = asked["LogoId"].ToString(), ["Name"] = (string)asked["Name"], ["Level"] = (int)asked["Level"] }, LJAllianceJobType.Leaguer);
                        members.Add(joiner);
                        list.First(a => (int)a["Id"] == myId)["Number"] = members.Count;
                    }
                    result["RequestId"] = (string)req["RequestId"];
                    result["RequestType"] = answer;
                    break;
                case LJProtocolCode.LJAllianceKickCmd:
                    members.Remove(members.First(m => (string)m["CharId"] == (string)req["KickCharId"]));
                    result["KickCharId"] = (string)req["KickCharId"];
                    break;
                case LJProtocolCode.LJAllianceHandOverCmd:
                    foreach (JsonNode m in members)
                    {
                        if ((string)m["CharId"] == charId)
                        {
                            m["JobType"] = (int)LJAllianceJobType.Leaguer;
                        }
                        else if ((string)m["CharId"] == (string)req["NewChairmanId"])
                        {
                            m["JobType"] = (int)LJAllianceJobType.Chairman;
                        }
                    }
                    result["NewChairmanId"] = (string)req["NewChairmanId"];
                    break;
                case LJProtocolCode.LJAlliancePresbyterOptCmd:
                    int opt = EnumValue<LJPresbyterOptType>(req["OptType"]);
                    members.First(m => (string)m["CharId"] == (string)req["PresbyterId"])["JobType"] =
                        (int)(opt == (int)LJPresbyterOptType.Set ? LJAllianceJobType.Presbyter : LJAllianceJobType.Leaguer);
                    result["PresbyterId"] = (string)req["PresbyterId"];
                    result["OptType"] = opt;
                    break;
                case LJProtocolCode.LJAllianceWarInfoCmd:
                    // The campaign: the alliance's opened chapters (War), the account's attempts
                    // by chapter.
                    result["AllianceWarInfos"] = Campaign(mine, "War", new JsonArray()).DeepClone();
                    result["ChallengeTimes"] = Campaign(mine, "Attempts", new JsonObject()).DeepClone();
                    break;
                case LJProtocolCode.LJAllianceWarOpenCmd:
                case LJProtocolCode.LJAllianceWarResetCmd:
                    // Opening (and resetting) a chapter starts it afresh at its map's first
                    // mission for the honour its row of the chapter table names.
                    int chapter = (int)req["ChapterId"];
                    Dictionary<string, string> chapterRow = Row("AllianceTuitu", chapter);
                    int price = int.Parse(chapterRow[request == LJProtocolCode.LJAllianceWarOpenCmd ? "OpenCost" : "ResetCost"]);
                    if ((int)mine["Honour"] < price)
                    {
                        Refuse(LJDataConstCode.ERR_MONEY_NOT_ENOUGH);
                        break;
                    }
                    mine["Honour"] = (int)mine["Honour"] - price;
                    JsonArray war = Campaign(mine, "War", new JsonArray());
                    JsonNode old = war.FirstOrDefault(w => (int)w["ChapterId"] == chapter);
                    if (old != null)
                    {
                        war.Remove(old);
                    }
                    JsonObject opened = new JsonObject
                    {
                        ["ChapterId"] = chapter, ["OpenTime"] = DateTime.Now, ["CurMissionId"] = int.Parse(Row("Map", chapter)["MissionId"].Split(',')[0]),
                        ["CurFrag"] = 0, ["CurFragRemainHp"] = 0, ["IsPass"] = false,
                    };
                    war.Add(opened);
                    Campaign(mine, "Damage", new JsonObject()).Remove(chapter.ToString());
                    result["AllianceWarInfo"] = opened.DeepClone();
                    result["Contribution"] = price;
                    break;
                case LJProtocolCode.LJAllianceFightEnterCmd:
                    result["FirstTime"] = DateTime.Now;
                    break;
                case LJProtocolCode.LJAllianceFightPrepareCmd:
                    // A boss fight of an opened chapter, one of the attempts its row allows: the
                    // lineup as a story fight's, against the chapter's mission at the wave reached
                    // (an NPC "5#2#mission|wave#" with the wave's wounded monsters, slot|hp|energy).
                    string fought = req["ChapterId"].ToString();
                    JsonObject attempts = Campaign(mine, "Attempts", new JsonObject());
                    JsonObject at = Campaign(mine, "War", new JsonArray()).FirstOrDefault(w => w["ChapterId"].ToString() == fought) as JsonObject;
                    int usedAttempts = attempts[fought] != null ? (int)attempts[fought] : 0;
                    if (at == null || (bool)at["IsPass"] || usedAttempts >= int.Parse(Row("AllianceTuitu", (int)req["ChapterId"])["ChallengeTimes"]))
                    {
                        Refuse(LJDataConstCode.ERR_ARENA_NO_CHALLENGE_TIMES);
                        break;
                    }
                    attempts[fought] = usedAttempts + 1;
                    JsonObject lineup = req.DeepClone().AsObject();
                    lineup["MissionId"] = (int)at["CurMissionId"];
                    PvePrepare(lineup, result);
                    string wounded = string.Join("&", (Campaign(at, "Monsters", new JsonArray())).Select(m => (int)m["Index"] + "|" + (int)m["CurHealth"] + "|" + (int)m["CurEnergy"]));
                    result["Accepter"] = string.Join("#", 5, (int)LJCharType.Npc, (int)at["CurMissionId"] + "|" + (int)at["CurFrag"], wounded);
                    result["PlayerDropItems"] = new JsonArray();
                    result["GuildDropItems"] = new JsonArray();
                    // the fight as it starts, for its record (LJAllianceFightInfoCmd)
                    at["Fight"] = new JsonObject { ["RandomSpeed"] = result["RandomSpeed"].DeepClone(), ["Challenger"] = result["Challenger"].DeepClone(), ["Accepter"] = result["Accepter"].DeepClone() };
                    break;
                case LJProtocolCode.LJAllianceFightEndCmd:
                    // A won fight passes the chapter's mission (the next one, or the chapter); a
                    // lost one keeps the wave reached and its wounded. The heroes' damage adds to
                    // the member's line of the chapter's damage ranks.
                    string ended = req["ChapterId"].ToString();
                    JsonObject end = Campaign(mine, "War", new JsonArray()).FirstOrDefault(w => w["ChapterId"].ToString() == ended) as JsonObject;
                    bool won = EnumValue<LJWarResult>(req["WarResult"]) == (int)LJWarResult.Success;
                    int damage = (req["Challenger"] as JsonArray ?? new JsonArray()).Sum(c => c["AttackDemage"] != null ? (int)c["AttackDemage"] : 0);
                    if (end != null && won)
                    {
                        string[] missions = Row("Map", (int)req["ChapterId"])["MissionId"].Split(',');
                        int next = Array.IndexOf(missions, end["CurMissionId"].ToString()) + 1;
                        end["IsPass"] = next >= missions.Length;
                        end["CurMissionId"] = int.Parse(missions[Math.Min(next, missions.Length - 1)]);
                        end["CurFrag"] = 0;
                        end["Monsters"] = new JsonArray();
                    }
                    else if (end != null)
                    {
                        end["CurFrag"] = (int)(short)(int)(req["CurAccepterIndex"] ?? 0);
                        end["Monsters"] = new JsonArray((req["Accepter"] as JsonArray ?? new JsonArray()).Select(m => (JsonNode)new JsonObject
                        {
                            ["Index"] = (int)m["Index"], ["CurHealth"] = (int)m["CurHealth"], ["CurEnergy"] = m["CurEnergy"] != null ? (int)m["CurEnergy"] : 0,
                        }).ToArray());
                    }
                    JsonObject ranks = Campaign(mine, "Damage", new JsonObject());
                    JsonArray rank = ranks[ended] as JsonArray ?? (JsonArray)(ranks[ended] = new JsonArray());
                    JsonObject line = rank.FirstOrDefault(r => (string)r["FighterInfo"]["CharId"] == charId) as JsonObject;
                    if (line == null)
                    {
                        line = new JsonObject
                        {
                            ["FighterInfo"] = new JsonObject { ["CharId"] = charId, ["CharName"] = (string)info["Name"], ["CharLevel"] = (int)info["Level"], ["VipRank"] = 0 },
                            ["DamageValue"] = 0, ["LineupHeros"] = string.Empty,
                        };
                        rank.Add(line);
                    }
                    line["DamageValue"] = (int)line["DamageValue"] + damage;
                    line["DamageTime"] = DateTime.Now;
                    // the member's record of the chapter: its last fight as it started and as it ended
                    JsonObject record = end?["Fight"]?.DeepClone().AsObject() ?? new JsonObject();
                    record["FightEnd"] = req.ToJsonString();
                    Campaign(mine, "Records", new JsonObject())[ended + "|" + charId] = record;
                    result["WarResult"] = won ? (int)LJWarResult.Success : (int)LJWarResult.Fail;
                    result["DamageValue"] = damage;
                    result["Gold"] = 0;
                    result["Accepter"] = string.Empty;
                    break;
                case LJProtocolCode.LJAllianceFightInfoCmd:
                    // The record of the member at that place (from 1) of the chapter's damage
                    // ranks, ranked by damage as the client shows them.
                    string replayed = req["ChapterId"].ToString();
                    JsonNode ranked = (Campaign(mine, "Damage", new JsonObject())[replayed] as JsonArray ?? new JsonArray()).OrderByDescending(r => (int)r["DamageValue"]).ElementAtOrDefault((int)req["Ranking"] - 1);
                    JsonNode fight = ranked != null ? Campaign(mine, "Records", new JsonObject())[replayed + "|" + (string)ranked["FighterInfo"]["CharId"]] : null;
                    foreach (string field in new[] { "RandomSpeed", "Challenger", "Accepter", "FightEnd" })
                    {
                        result[field] = fight?[field]?.DeepClone();
                    }
                    break;
                case LJProtocolCode.LJAllianceWarDamageRankingCmd:
                case LJProtocolCode.LJAllianceWarDamageListCmd:
                    result["ChapterId"] = (int)req["ChapterId"];
                    result["MissionId"] = req["MissionId"] != null ? (int)req["MissionId"] : 0;
                    result["FighterDamageInfos"] = (Campaign(mine, "Damage", new JsonObject())[req["ChapterId"].ToString()] ?? new JsonArray()).DeepClone();
                    break;
                case LJProtocolCode.LJAllianceExitCmd:
                case LJProtocolCode.LJAllianceDisbandCmd:
                    // Leaving drops the membership; disbanding drops the alliance too.
                    if (mine != null)
                    {
                        members.Remove(members.First(m => (string)m["CharId"] == charId));
                        JsonNode left = list.First(a => (int)a["Id"] == myId);
                        left["Number"] = members.Count;
                        if (request == LJProtocolCode.LJAllianceDisbandCmd)
                        {
                            list.Remove(left);
                            Stored("Alliances").Remove(myId.ToString());
                        }
                    }
                    info["AllianceId"] = 0;
                    info["AllianceName"] = string.Empty;
                    break;
            }
        }

        /// <summary>
        /// A cell of the alliance table's one row (Config/AllianceMaster.txt, whose first cell is
        /// no number, so Row does not key it).
        /// </summary>
        private static string AllianceMaster(string column)
        {
            for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
            {
                string path = Path.Combine(d.FullName, "Assets", "Resources", "Config", "AllianceMaster.txt");
                if (File.Exists(path))
                {
                    string[][] rows = File.ReadAllLines(path).Where(l => !l.StartsWith("#") && l.Trim().Length > 0).Select(l => l.Split('\t')).ToArray();
                    return rows[1][Array.IndexOf(rows[0], column)];
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// A part of the alliance's campaign, made empty the first time.
        /// </summary>
        private static T Campaign<T>(JsonObject alliance, string name, T empty) where T : JsonNode
        {
            if (alliance[name] == null)
            {
                alliance[name] = empty;
            }
            return (T)alliance[name];
        }

        private JsonObject AllianceOf(int id)
        {
            return Stored("Alliances")[id.ToString()] as JsonObject;
        }

        /// <summary>
        /// The account as a member row (LJCharAlliacneInfo) or a join request (LJRequestInfo).
        /// </summary>
        private static JsonObject Member(JsonObject info, LJAllianceJobType job)
        {
            return new JsonObject
            {
                ["CharId"] = (string)info["CharId"], ["LogoId"] = int.TryParse((string)info["HeadIcon"], out int icon) ? icon : 0,
                ["Name"] = (string)info["Name"], ["Level"] = (int)info["Level"], ["VipRank"] = 0, ["JobType"] = (int)job,
                ["JoinTime"] = DateTime.Now, ["Contribution"] = 0, ["WeekContribution"] = 0, ["FightValue"] = 0, ["DaysContribution"] = 0,
            };
        }
    }
}
