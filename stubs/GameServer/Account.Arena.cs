using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using Cymevel.MercenarySoldier2.Domain;
using Cymevel.MercenarySoldier2.Protocols;

namespace GameServer
{
    /// <summary>
    /// Arena: the account's rank, challenges left, best rank and defence lineup, and the other
    /// players of the arena (Results.Arena: Players with their rank and heroes, the Hero table's
    /// heroes at their own level, star and quality) with the fight records. A challenge is won by
    /// the side of the greater power (health and attack totals of its heroes); a won challenge
    /// against a better rank swaps the two ranks. Each side goes out as the client parses a
    /// fighting side (LJStringConvertPlayer V5), as a story fight's side does.
    /// </summary>
    public partial class Account
    {
        partial void Arena(LJProtocolCode request, JsonObject req, JsonObject result)
        {
            JsonObject arena = Stored("Arena");
            JsonObject me = ArenaMe(arena);
            switch (request)
            {
                case LJProtocolCode.LJArenaCharInfoCmd:
                case LJProtocolCode.LJArenaChangeDefenderCmd:
                    result["ArenaInfo"] = new JsonObject
                    {
                        ["RemainTimes"] = (int)arena["RemainTimes"], ["CoolDownTime"] = DateTime.MinValue,
                        ["BuyTicketTimes"] = 0, ["TopMax"] = (int)arena["TopMax"],
                    };
                    result["ArenaCharInfo"] = ArenaCharInfo(me);
                    result["Defenders"] = new JsonArray(ArenaDefenders(arena, (int)me["Rank"]).Select(p => (JsonNode)ArenaCharInfo(p)).ToArray());
                    break;
                case LJProtocolCode.LJArenaChangeLineupCmd:
                    arena["Lineup"] = req["LineupHeroIds"] != null ? req["LineupHeroIds"].DeepClone() : new JsonArray();
                    result["WarCharInfo"] = ArenaWar(ArenaMe(arena));
                    break;
                case LJProtocolCode.LJArenaTopInfosCmd:
                    result["TopPlayersTime"] = DateTime.Now.Ticks;
                    result["CharInfos"] = new JsonArray(ArenaPlayers(arena).Concat(new[] { me }).OrderBy(p => (int)p["Rank"]).Select(p => (JsonNode)ArenaCharInfo(p)).ToArray());
                    break;
                case LJProtocolCode.LJArenaRecordInfosCmd:
                    result["RecordInfos"] = arena["Records"].DeepClone();
                    break;
                case LJProtocolCode.LJArenaChallengeCmd:
                    ArenaChallenge(arena, me, req, result);
                    break;
                case LJProtocolCode.LJSublimeArenaGetInfoCmd:
                case LJProtocolCode.LJSublimeArenaChangeLineupCmd:
                case LJProtocolCode.LJSublimeArenaGetChallengersCmd:
                case LJProtocolCode.LJSublimeArenaChallengeCmd:
                case LJProtocolCode.LJSublimeArenaGetAwardCmd:
                case LJProtocolCode.LJSublimeArenaGetWarRecodeCmd:
                    Peak(request, req, result, Stored("PeakArena"));
                    break;
                case LJProtocolCode.LJShareBattleCmd:
                    ShareBattle(req);
                    break;
                case LJProtocolCode.LJGetBattleReportCmd:
                    JsonNode report = BattleReports().FirstOrDefault(r => (string)r["Id"] == (string)req["Id"]);
                    if (report != null)
                    {
                        result["BattleReportInfo"] = report.DeepClone();
                    }
                    break;
            }
        }

        /// <summary>
        /// Refused with no challenges left, or when the defender no longer holds the rank the
        /// client saw (the client then refreshes the arena).
        /// </summary>
        private void ArenaChallenge(JsonObject arena, JsonObject me, JsonObject req, JsonObject result)
        {
            JsonObject defender = ArenaPlayers(arena).FirstOrDefault(p => (string)p["CharId"] == (string)req["CharId"]);
            if ((int)arena["RemainTimes"] <= 0)
            {
                Refuse(LJDataConstCode.ERR_ARENA_NO_CHALLENGE_TIMES);
                return;
            }
            if (defender == null || (int)defender["Rank"] != (req["Rank"] != null ? (int)req["Rank"] : 0))
            {
                Refuse(LJDataConstCode.ERR_ARENA_DEFFENSE_CHANGED);
                return;
            }
            if (req["LineupHeroIds"] is JsonArray lineup && lineup.Count > 0)
            {
                me["Lineup"] = lineup.DeepClone();
                // the challenger fights with the lineup it sent, not every hero it has
                me["Heroes"] = new JsonArray(((JsonArray)me["Heroes"]).Where(h => lineup.Any(n => (int)n == (int)h["HeroId"])).Select(h => h.DeepClone()).ToArray());
            }
            string challengerWar = ArenaWar(me);
            string defenderWar = ArenaWar(defender);
            bool win = ArenaPower(me) >= ArenaPower(defender);
            int myRank = (int)me["Rank"];
            int money = 0;
            if (win)
            {
                arena["WinTimes"] = (int)arena["WinTimes"] + 1;
                if ((int)defender["Rank"] < myRank)
                {
                    arena["Rank"] = (int)defender["Rank"];
                    defender["Rank"] = myRank;
                    if ((int)arena["Rank"] < (int)arena["TopMax"])
                    {
                        // A new best rank pays diamonds for each rank climbed.
                        money = ((int)arena["TopMax"] - (int)arena["Rank"]) * 10;
                        arena["TopMax"] = (int)arena["Rank"];
                        JsonObject info = Stored("LJCharInfoResultProtocol");
                        info["Diamond"] = (info["Diamond"] != null ? (int)info["Diamond"] : 0) + money;
                    }
                }
            }
            arena["RemainTimes"] = (int)arena["RemainTimes"] - 1;
            string id = Guid.NewGuid().ToString("N");
            JsonObject record = new JsonObject
            {
                ["Id"] = id, ["BattleReportId"] = id,
                ["ChallengerWarCharInfo"] = challengerWar, ["DefenderWarCharInfo"] = defenderWar,
                ["ChallengerRank"] = (int)arena["Rank"], ["DefenderRank"] = (int)defender["Rank"],
                ["WinerId"] = win ? (string)me["CharId"] : (string)defender["CharId"],
                ["ChallengeTime"] = DateTime.Now, ["RandomSpeed"] = new Random().Next(),
                ["ChalengerId"] = (string)me["CharId"], ["DefenderId"] = (string)defender["CharId"],
                ["ChalengerName"] = (string)me["Name"], ["DefenderName"] = (string)defender["Name"],
                ["ChallengerLevel"] = (int)me["Level"], ["DefenderLevel"] = (int)defender["Level"],
                ["ChallengerIcon"] = (int)me["Icon"], ["DefenderIcon"] = (int)defender["Icon"],
                ["ChallengerVip"] = 0, ["DefenderVip"] = 0,
            };
            ((JsonArray)arena["Records"]).Add(record.DeepClone());
            result["Money"] = money;
            result["RecordInfo"] = record;
        }

        /// <summary>
        /// Peak arena (Results.PeakArena): the account's rank, challenges left, coins to claim and
        /// three defence teams (no hero in two teams), the challengers with their three teams,
        /// and the fight records. A challenge is three bouts, team against team, each won by the
        /// greater power; two won bouts take the challenger's better rank.
        /// </summary>
        private void Peak(LJProtocolCode request, JsonObject req, JsonObject result, JsonObject peak)
        {
            JsonArray teams = (JsonArray)peak["Teams"];
            switch (request)
            {
                case LJProtocolCode.LJSublimeArenaChangeLineupCmd:
                    // The client sends each team's five seats, an empty seat as -1.
                    List<int>[] sent = Enumerable.Range(0, 3).Select(i => (req["Defenders" + i] as JsonArray ?? new JsonArray()).Select(n => (int)n).Where(n => n > 0).ToList()).ToArray();
                    List<int> ids = sent.SelectMany(t => t).ToList();
                    if (ids.Count != ids.Distinct().Count())
                    {
                        Refuse(LJDataConstCode.ERR_PEAK_HERO_IN_TWO_TEAMS);
                        return;
                    }
                    for (int i = 0; i < 3; i++)
                    {
                        teams[i] = new JsonArray(sent[i].Select(n => (JsonNode)n).ToArray());
                    }
                    break;
                case LJProtocolCode.LJSublimeArenaGetAwardCmd:
                    result["AwardCoinNum"] = (int)peak["SublimeCoinNum"];
                    Spend(LJMoneyTypeEnum.SublimeCoin, -(int)peak["SublimeCoinNum"]);
                    peak["SublimeCoinNum"] = 0;
                    break;
                case LJProtocolCode.LJSublimeArenaGetChallengersCmd:
                    result["ChallengerInfos"] = new JsonArray(((JsonArray)peak["Challengers"]).OfType<JsonObject>().Select((c, i) => (JsonNode)new JsonObject
                    {
                        ["Vip"] = 0, ["Rank"] = (int)c["Rank"], ["Icon"] = (int)c["Icon"], ["Level"] = (int)c["Level"], ["Name"] = (string)c["Name"],
                        ["CharId"] = (string)c["CharId"], ["IsFighting"] = false, ["Index"] = i, ["WinTimes"] = (int)c["WinTimes"], ["AllianceName"] = string.Empty,
                        ["Defenders"] = new JsonArray(Enumerable.Range(0, 3).Select(t => (JsonNode)ArenaWar(PeakTeam(c, t))).ToArray()),
                    }).ToArray());
                    break;
                case LJProtocolCode.LJSublimeArenaChallengeCmd:
                    PeakChallenge(req, result, peak);
                    break;
                case LJProtocolCode.LJSublimeArenaGetWarRecodeCmd:
                    result["WarRecodeInfos"] = peak["Records"].DeepClone();
                    break;
            }
            result["SublimeInfo"] = new JsonObject
            {
                ["MyRank"] = (int)peak["MyRank"], ["SublimeCoinNum"] = (int)peak["SublimeCoinNum"], ["RemainNum"] = (int)peak["RemainNum"],
                ["CoolDownTime"] = DateTime.MinValue, ["BuyTicketTimes"] = 0,
            };
            for (int i = 0; i < 3; i++)
            {
                result["Defenders" + i] = teams[i].DeepClone();
            }
        }

        /// <summary>
        /// One team of a peak-arena player as an arena player (its heroes only).
        /// </summary>
        private JsonObject PeakTeam(JsonObject player, int team)
        {
            JsonObject one = (JsonObject)player.DeepClone();
            one["Heroes"] = ((JsonArray)player["Teams"])[team].DeepClone();
            return one;
        }

        private void PeakChallenge(JsonObject req, JsonObject result, JsonObject peak)
        {
            JsonArray challengers = (JsonArray)peak["Challengers"];
            int index = req["Index"] != null ? (int)req["Index"] : -1;
            if ((int)peak["RemainNum"] <= 0 || index < 0 || index >= challengers.Count)
            {
                Refuse(LJDataConstCode.ERR_ARENA_NO_CHALLENGE_TIMES);
                return;
            }
            JsonObject enemy = (JsonObject)challengers[index];
            JsonObject me = ArenaMe(Stored("Arena"));
            JsonArray all = Stored("LJHeroInfosResultProtocol")["HeroInfos"] as JsonArray ?? new JsonArray();
            JsonArray results = new JsonArray();
            int won = 0;
            for (int t = 0; t < 3; t++)
            {
                JsonArray ids = req["Challenge" + t] as JsonArray ?? new JsonArray();
                JsonObject mine = (JsonObject)me.DeepClone();
                mine["Heroes"] = new JsonArray(all.Where(h => ids.Any(n => (int)n == (int)h["HeroId"])).Select(h => h.DeepClone()).ToArray());
                JsonObject theirs = PeakTeam(enemy, t);
                bool win = ((JsonArray)mine["Heroes"]).Count > 0 && ArenaPower(mine) >= ArenaPower(theirs);
                won += win ? 1 : 0;
                results.Add(new JsonObject
                {
                    ["Challenger"] = ArenaWar(mine), ["Defender"] = ArenaWar(theirs), ["RandomSeed"] = new Random().Next(),
                    ["FightEndResult"] = new JsonObject { ["WarResult"] = win ? (int)LJWarResult.Success : (int)LJWarResult.Fail },
                });
            }
            int myRank = (int)peak["MyRank"];
            int enemyRank = (int)enemy["Rank"];
            bool victory = won >= 2;
            if (victory && enemyRank < myRank)
            {
                peak["MyRank"] = enemyRank;
                enemy["Rank"] = myRank;
            }
            peak["RemainNum"] = (int)peak["RemainNum"] - 1;
            ((JsonArray)peak["Records"]).Add(new JsonObject
            {
                ["RecodeId"] = Guid.NewGuid().ToString("N"), ["WarTime"] = DateTime.Now,
                ["ChallengerRank"] = (int)peak["MyRank"], ["DefenderRank"] = (int)enemy["Rank"],
                ["WinnerId"] = victory ? (string)me["CharId"] : (string)enemy["CharId"],
                ["ChallengerId"] = (string)me["CharId"], ["DefenderId"] = (string)enemy["CharId"],
                ["ChallengerName"] = (string)me["Name"], ["DefenderName"] = (string)enemy["Name"],
                ["ChallengerLevel"] = (int)me["Level"], ["DefenderLevel"] = (int)enemy["Level"],
                ["ChallengerIcon"] = (int)me["Icon"], ["DefenderIcon"] = (int)enemy["Icon"],
                ["ChallengerVip"] = 0, ["DefenderVip"] = 0, ["WarResults"] = results.DeepClone(),
            });
            result["WarResults"] = results;
        }

        /// <summary>
        /// An arena or peak-arena fight shared to a chat channel: a chat message whose Param
        /// starts with the fight's report id (LJUIDataChat.GetChatMsg reads it back as WarId).
        /// </summary>
        private void ShareBattle(JsonObject req)
        {
            int type = EnumValue<LJBattleReportTypeEnum>(req["Type"]);
            if (type != (int)LJBattleReportTypeEnum.Arena && type != (int)LJBattleReportTypeEnum.Peaked)
            {
                return;
            }
            JsonObject info = Stored("LJCharInfoResultProtocol");
            JsonObject chat = Stored("Chat");
            JsonArray messages = chat["Messages"] as JsonArray ?? (JsonArray)(chat["Messages"] = new JsonArray());
            JsonObject message = new JsonObject
            {
                ["Channel"] = EnumValue<LJChatChannelTypeEnum>(req["ChannelType"]),
                ["Sender"] = new JsonObject
                {
                    ["CharId"] = info["CharId"]?.DeepClone(), ["CharName"] = info["Name"]?.DeepClone(), ["LogoId"] = int.Parse((string)info["HeadIcon"] ?? "0"),
                    ["VipRank"] = info["VipLevel"]?.DeepClone(), ["Level"] = info["Level"]?.DeepClone(), ["AllianceId"] = 0,
                },
                ["Param"] = (string)req["Id"] + (string)req["Param"],
                ["Content"] = req["Content"]?.DeepClone(),
                ["TargetContent"] = string.Empty,
                ["SendTime"] = DateTime.Now.Ticks,
            };
            messages.Add(message);
            if (chat["Channel"] != null && (int)chat["Channel"] == (int)message["Channel"])
            {
                Push(LJProtocolCode.LJChatSendMessageNotifyCmd, (JsonObject)message.DeepClone());
            }
        }

        /// <summary>
        /// The arena records as battle reports (a replay needs both sides and the seed).
        /// </summary>
        private IEnumerable<JsonObject> BattleReports()
        {
            foreach (JsonNode record in Stored("Arena")["Records"] as JsonArray ?? new JsonArray())
            {
                yield return new JsonObject
                {
                    ["Id"] = (string)record["Id"], ["Type"] = (int)LJBattleReportTypeEnum.Arena,
                    ["ChallengerWarCharInfo"] = (string)record["ChallengerWarCharInfo"], ["AccepterWarCharInfo"] = (string)record["DefenderWarCharInfo"],
                    ["RandomSpeed"] = ((int)record["RandomSpeed"]).ToString(), ["WinerId"] = (string)record["WinerId"],
                };
            }
        }

        /// <summary>
        /// The account as an arena player: its character, its rank and its lineup (the defence
        /// lineup, else all its heroes).
        /// </summary>
        private JsonObject ArenaMe(JsonObject arena)
        {
            JsonObject info = Stored("LJCharInfoResultProtocol");
            JsonArray lineup = arena["Lineup"] as JsonArray;
            JsonArray all = Stored("LJHeroInfosResultProtocol")["HeroInfos"] as JsonArray ?? new JsonArray();
            JsonArray heroes = new JsonArray(all.Where(h => lineup == null || lineup.Count == 0 || lineup.Any(n => (int)n == (int)h["HeroId"])).Select(h => h.DeepClone()).ToArray());
            int icon;
            int.TryParse((string)info["HeadIcon"], out icon);
            return new JsonObject
            {
                ["CharId"] = (string)info["CharId"], ["Name"] = (string)info["Name"], ["Level"] = (int)info["Level"],
                ["Icon"] = icon, ["Rank"] = (int)arena["Rank"], ["WinTimes"] = (int)arena["WinTimes"], ["Heroes"] = heroes,
            };
        }

        private IEnumerable<JsonObject> ArenaPlayers(JsonObject arena)
        {
            return (arena["Players"] as JsonArray ?? new JsonArray()).OfType<JsonObject>();
        }

        /// <summary>
        /// The eight players ranked next above the account; the first ranks below it when none is
        /// above.
        /// </summary>
        private IEnumerable<JsonObject> ArenaDefenders(JsonObject arena, int rank)
        {
            List<JsonObject> above = ArenaPlayers(arena).Where(p => (int)p["Rank"] < rank).OrderByDescending(p => (int)p["Rank"]).Take(8).ToList();
            return (above.Count > 0 ? above : ArenaPlayers(arena).OrderBy(p => (int)p["Rank"]).Take(8)).OrderBy(p => (int)p["Rank"]);
        }

        private JsonObject ArenaCharInfo(JsonObject player)
        {
            return new JsonObject
            {
                ["Rank"] = (int)player["Rank"], ["WinTimes"] = (int)player["WinTimes"], ["Icon"] = (int)player["Icon"],
                ["Name"] = (string)player["Name"], ["Alliance"] = string.Empty, ["VipRank"] = 0,
                ["FightValue"] = (int)ArenaPower(player), ["WarCharInfo"] = ArenaWar(player),
            };
        }

        /// <summary>
        /// A hero of another player has the skills the account's hero of that id has.
        /// </summary>
        private IEnumerable<JsonNode> ArenaHeroes(JsonObject player)
        {
            JsonArray own = Stored("LJHeroInfosResultProtocol")["HeroInfos"] as JsonArray ?? new JsonArray();
            foreach (JsonNode hero in player["Heroes"] as JsonArray ?? new JsonArray())
            {
                JsonObject full = hero.DeepClone().AsObject();
                JsonNode same = own.FirstOrDefault(h => (int)h["HeroId"] == (int)hero["HeroId"]);
                if (full["SkillInfos"] == null)
                {
                    full["SkillInfos"] = same != null && same["SkillInfos"] != null ? same["SkillInfos"].DeepClone() : new JsonObject();
                }
                yield return full;
            }
        }

        private float ArenaPower(JsonObject player)
        {
            return ArenaHeroes(player).Sum(h => { Dictionary<int, float> t = HeroTotals(h); return t[11] + t[12]; });
        }

        /// <summary>
        /// "5#1#char#heroes#details#": char "id|name|level|power|0|vip|icon", each hero
        /// "id|star|quality|level|health|0..." with its detail "id@totals@skills@".
        /// </summary>
        private string ArenaWar(JsonObject player)
        {
            List<string> heroes = new List<string>();
            List<string> details = new List<string>();
            foreach (JsonNode node in ArenaHeroes(player))
            {
                int id = (int)node["HeroId"];
                Dictionary<int, float> totals = HeroTotals(node);
                heroes.Add(string.Join("|", id, (int)node["Star"], (int)node["Quality"], (int)node["Level"], (int)totals[11], 0, 0, 0, 0, 0, 0));
                List<string> skills = new List<string>();
                foreach (KeyValuePair<string, JsonNode> skill in node["SkillInfos"] as JsonObject ?? new JsonObject())
                {
                    skills.Add(skill.Key + "|" + (int)skill.Value["Level"]);
                }
                string attrs = string.Join("|", WireAttrs.Select(a => LJStringConvertPlayer.FloatToInt(totals[a])));
                details.Add(id + "@" + attrs + "@" + string.Join(",", skills) + "@");
            }
            string charPart = string.Join("|", (string)player["CharId"], (string)player["Name"], (int)player["Level"], (int)ArenaPower(player), 0, 0, (int)player["Icon"]);
            return string.Join("#", 5, 1, charPart, string.Join("&", heroes), string.Join("&", details), string.Empty);
        }
    }
}
