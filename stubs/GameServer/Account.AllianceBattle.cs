using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using Cymevel.MercenarySoldier2.Protocols;

namespace GameServer
{
    /// <summary>
    /// The account's alliance's battle (AllianceBattle): its state, the sign-ups (the other
    /// members' count and whether the account asked), the declared number of fighters and the
    /// time the match is made. Each phase after the declaring lasts its seconds (MatchSeconds,
    /// PrepareSeconds, FightSeconds) and the battle is in the next one when asked after its end
    /// (the client asks again when its countdown runs out): Match, then Prepare (the enemy
    /// alliance met, defence lineups set), then Fight, then Enroll again. The sides are the
    /// account with its Allies against as many Enemies; an attack is two bouts, team against team
    /// (QPAllianceBattleFightPrepare, then two QPAllianceBattleFightEnd), a star a bout won.
    /// </summary>
    public partial class Account
    {
        partial void AllianceBattle(LJProtocolCode request, JsonObject req, JsonObject result)
        {
            JsonObject battle = Stored("AllianceBattle");
            string charId = (string)Stored("LJCharInfoResultProtocol")["CharId"];
            JsonArray joined = battle["Joined"] as JsonArray ?? (JsonArray)(battle["Joined"] = new JsonArray());
            Advance(battle);
            switch (request)
            {
                case LJProtocolCode.LJAllianceWorldRequestCmd:
                    if (!joined.Any(j => (string)j == charId))
                    {
                        joined.Add(charId);
                    }
                    result["RequestNum"] = (int)battle["SignUps"] + joined.Count;
                    break;
                case LJProtocolCode.LJAllianceWorldDeclareCmd:
                    // 10, 20, 30 or 40 fighters, no more than have signed up.
                    int num = req["FighterNum"] != null ? (int)req["FighterNum"] : 0;
                    if ((int)battle["State"] != (int)LJAllianceWorldStateTypeEnum.Enroll || num < 10 || num > 40 || num % 10 != 0
                        || num > (int)battle["SignUps"] + Enrolled(battle).Count)
                    {
                        Refuse(LJDataConstCode.ERR_INVALID_ALLIANCE_CHANGE);
                        break;
                    }
                    battle["State"] = (int)LJAllianceWorldStateTypeEnum.Match;
                    battle["FighterNum"] = num;
                    battle["MatchTime"] = DateTime.Now.AddSeconds((int)battle["MatchSeconds"]);
                    BattleInfo(battle, charId, result);
                    break;
                case LJProtocolCode.LJAllianceExitCmd:
                case LJProtocolCode.LJAllianceDisbandCmd:
                    // Leaving the alliance drops the account's sign-up.
                    joined.Remove(joined.FirstOrDefault(j => (string)j == charId));
                    break;
                case LJProtocolCode.LJAllianceWorldDonationInfoCmd:
                    Donation(battle, result);
                    break;
                case LJProtocolCode.LJAllianceWorldDonateCmd:
                    // One donation a cool-down. A plain one pays the gold the alliance table asks,
                    // a better or best one what its kind asks (diamonds, the stone named, or the
                    // items chosen); each gives the player and the alliance the table's honour.
                    JsonObject donation = (JsonObject)battle["Donation"];
                    int type = EnumValue<LJDonationTypeEnum>(req["DonationType"]);
                    string tier = type == (int)LJDonationTypeEnum.MostDonation ? "Most" : "More";
                    int kind = type == (int)LJDonationTypeEnum.Donation ? 0 : EnumValue<LJDonationItemTypeEnum>(donation[tier + "Donation"]);
                    JsonObject bagChanges = new JsonObject();
                    JsonObject given = req["Items"] as JsonObject ?? new JsonObject();
                    bool paid = !((bool)donation["IsLimit"] && (DateTime)donation["CoolDownTime"] > DateTime.Now)
                        && (kind == 0 ? Pay((int)LJMoneyTypeEnum.Gold, Master("DonateGold"))
                        : kind == (int)LJDonationItemTypeEnum.Diamond ? Pay((int)LJMoneyTypeEnum.Diamond, Master("DonateDiamond"))
                        : kind == (int)LJDonationItemTypeEnum.Stone ? ChangeBag((int)donation[tier + "StoneId"], -1, bagChanges)
                        : given.All(i => Held(int.Parse(i.Key)) >= (int)i.Value) && given.All(i => ChangeBag(int.Parse(i.Key), -(int)i.Value, bagChanges)));
                    if (!paid)
                    {
                        Refuse(LJDataConstCode.ERR_MONEY_NOT_ENOUGH);
                        break;
                    }
                    JsonObject me = Stored("LJCharInfoResultProtocol");
                    me["Honour"] = (me["Honour"] != null ? (int)me["Honour"] : 0) + Master(kind == 0 ? "DonateHonour" : tier + "Honour");
                    JsonObject mine = AllianceOf(me["AllianceId"] != null ? (int)me["AllianceId"] : 0);
                    if (mine != null)
                    {
                        mine["Honour"] = (int)mine["Honour"] + Master(kind == 0 ? "AllianceHonour" : tier + "Alliance");
                    }
                    Push(LJProtocolCode.LJCharChangeResultCmd, new JsonObject { ["Moneys"] = HonourMoneys(), ["ChangeBags"] = bagChanges });
                    donation["IsLimit"] = true;
                    donation["CoolDownTime"] = DateTime.Now.AddSeconds((int)battle["DonateSeconds"]);
                    Donation(battle, result);
                    break;
                case LJProtocolCode.LJAllianceWorldClearCDCmd:
                    battle["Donation"]["IsLimit"] = false;
                    battle["Donation"]["CoolDownTime"] = DateTime.Now;
                    result["IsLimit"] = false;
                    result["CoolDownTime"] = battle["Donation"]["CoolDownTime"].DeepClone();
                    break;
                case LJProtocolCode.LJAllianceWorldInfoCmd:
                    BattleInfo(battle, charId, result);
                    break;
                case LJProtocolCode.LJAllianceWorldShopCmd:
                    result["Items"] = battle["Shop"].DeepClone();
                    result["PlayerItems"] = battle["ShopStock"].DeepClone();
                    break;
                case LJProtocolCode.LJAllianceWorldShopInfoCmd:
                    result["Items"] = battle["ShopStock"].DeepClone();
                    break;
                case LJProtocolCode.LJAllianceWorldShopBuyCmd:
                    ShopBuy(battle, req, result);
                    break;
                case LJProtocolCode.LJAllianceTechnologyInfoCmd:
                    result["TechnologyInfos"] = battle["Technology"].DeepClone();
                    break;
                case LJProtocolCode.LJAllianceTechnologyAddExpCmd:
                    TechnologyAddExp(battle, req, result);
                    break;
                case LJProtocolCode.LJAllianceWorldEnrollInfoCmd:
                    // The members in the team (Enroll), those who asked to be (CancelEnroll) and
                    // the others (UnEnroll).
                    result["EnrollInfo"] = new JsonObject();
                    foreach (JsonNode member in AllianceOf((int)Stored("LJCharInfoResultProtocol")["AllianceId"])["Members"].AsArray())
                    {
                        string id = (string)member["CharId"];
                        result["EnrollInfo"][id] = (int)(Enrolled(battle).Any(j => (string)j == id) ? LJAllianceWorldEnrollStateTypeEnum.Enroll
                            : joined.Any(j => (string)j == id) ? LJAllianceWorldEnrollStateTypeEnum.CancelEnroll : LJAllianceWorldEnrollStateTypeEnum.UnEnroll);
                    }
                    break;
                case LJProtocolCode.LJAllianceWorldChangeStateCmd:
                    // While enrolling, a member in the team leaves it and one who asked joins it.
                    string changed = (string)req["CharId"];
                    JsonNode inTeam = Enrolled(battle).FirstOrDefault(j => (string)j == changed);
                    if ((int)battle["State"] != (int)LJAllianceWorldStateTypeEnum.Enroll || inTeam == null && !joined.Any(j => (string)j == changed))
                    {
                        Refuse(LJDataConstCode.ERR_INVALID_ALLIANCE_CHANGE);
                        break;
                    }
                    if (inTeam != null)
                    {
                        Enrolled(battle).Remove(inTeam);
                    }
                    else
                    {
                        Enrolled(battle).Add(changed);
                    }
                    result["CharId"] = changed;
                    result["EnrollState"] = (int)(inTeam != null ? LJAllianceWorldEnrollStateTypeEnum.CancelEnroll : LJAllianceWorldEnrollStateTypeEnum.Enroll);
                    result["EnrollNum"] = (int)battle["SignUps"] + Enrolled(battle).Count;
                    break;
                case LJProtocolCode.LJAllianceWorldPlayerStateInfoCmd:
                    result["StateInfo"] = new JsonArray(Side(battle, false).Select(p => PlayerInfo(battle, p)["StateInfo"].DeepClone()).ToArray());
                    result["EnemyStateInfo"] = new JsonArray(Side(battle, true).Select(p => PlayerInfo(battle, p)["StateInfo"].DeepClone()).ToArray());
                    break;
                case LJProtocolCode.LJAllianceWorldChangeLineupCmd:
                    battle["Lineup1"] = req["Lineup1"] != null ? req["Lineup1"].DeepClone() : new JsonArray();
                    battle["Lineup2"] = req["Lineup2"] != null ? req["Lineup2"].DeepClone() : new JsonArray();
                    result["WarCharInfo1"] = War(Side(battle, false)[0], (JsonArray)battle["Lineup1"]);
                    result["WarCharInfo2"] = War(Side(battle, false)[0], (JsonArray)battle["Lineup2"]);
                    break;
                case LJProtocolCode.LJAllianceWorldPrepareCmd:
                    // Refused outside the fight or against a member who is not an enemy.
                    JsonObject defender = Side(battle, true).FirstOrDefault(p => (string)p["CharId"] == (string)req["CharId"]);
                    if ((int)battle["State"] != (int)LJAllianceWorldStateTypeEnum.Fight || defender == null)
                    {
                        Refuse(LJDataConstCode.ERR_INVALID_ALLIANCE_CHANGE);
                        break;
                    }
                    battle["Attack"] = new JsonObject { ["CharId"] = (string)defender["CharId"], ["Lineup2"] = req["LineupHeroIds2"] != null ? req["LineupHeroIds2"].DeepClone() : new JsonArray(), ["Stage"] = 1, ["Wins"] = 0 };
                    result["Challenger"] = War(Side(battle, false)[0], req["LineupHeroIds"] as JsonArray);
                    result["Accepter"] = War(defender, defender["Team1"] as JsonArray);
                    result["RandomSpeed"] = new Random().Next();
                    result["FightItems"] = new JsonArray();
                    break;
                case LJProtocolCode.LJAllianceWorldDonateItemCmd:
                    // A battle prop from the bag into a member's slot (Pos "0".."3"); -1 empties it.
                    int propId = req["ItemId"] != null ? (int)req["ItemId"] : 0;
                    JsonObject changes = new JsonObject();
                    JsonObject items = (JsonObject)battle["Items"];
                    string holder = (string)req["CharId"] ?? string.Empty;
                    JsonObject slots = items[holder] as JsonObject ?? (JsonObject)(items[holder] = new JsonObject());
                    if (propId != -1 && !ChangeBag(propId, -1, changes))
                    {
                        Refuse(LJDataConstCode.ERR_ITEM_NOT_ENOUGH);
                        break;
                    }
                    slots.Remove((string)req["Pos"] ?? string.Empty);
                    if (propId != -1)
                    {
                        int.TryParse(Row("PItem", propId)?["Params"], out int reward);
                        slots[(string)req["Pos"]] = new JsonObject { ["ItemId"] = propId, ["CharId"] = charId, ["Honour"] = reward };
                    }
                    Push(LJProtocolCode.LJCharChangeResultCmd, new JsonObject { ["ChangeBags"] = changes });
                    break;
                case LJProtocolCode.LJAllianceWorldFightEndCmd:
                    FightEnd(battle, req, result);
                    break;
                case LJProtocolCode.LJAllianceWorldFightRecordsCmd:
                    // A member's fights in this war (CharId), or all the fights of a war (Id).
                    string who = (string)req["CharId"];
                    JsonObject war = WorldRecords(battle).FirstOrDefault(w => (string)w["Id"] == (string)req["Id"]);
                    JsonArray fights = war != null && war["Fights"] != null ? (JsonArray)war["Fights"] : Records(battle);
                    result["FightRecords"] = new JsonArray(fights.Where(r => string.IsNullOrEmpty(who) || (string)r["CharId"] == who || (string)r["DefenderId"] == who).Select(r => r.DeepClone()).ToArray());
                    break;
                case LJProtocolCode.LJAllianceWorldRecordsCmd:
                case LJProtocolCode.LJAllianceWorldCurRecordCmd:
                    // The wars fought (History, the last first) after the one under way; the
                    // current record is that one alone.
                    List<JsonObject> wars = WorldRecords(battle);
                    result["WorldRecords"] = new JsonArray((request == LJProtocolCode.LJAllianceWorldCurRecordCmd ? wars.Take(1) : wars).Select(w =>
                    {
                        JsonObject sent = w.DeepClone().AsObject();
                        sent.Remove("Fights");
                        return (JsonNode)sent;
                    }).ToArray());
                    break;
                case LJProtocolCode.LJAllianceWorldFightInfoCmd:
                    // The last war's result (the one just over, once the fight phase has ended).
                    JsonObject last = WorldRecords(battle).FirstOrDefault();
                    result["IsWin"] = last != null && (bool)last["IsWin"];
                    result["Star"] = last != null ? (int)last["Statics"]["Stars"] : 0;
                    result["EnemyStar"] = last != null ? (int)last["EnemyStatics"]["Stars"] : 0;
                    result["Honour"] = last != null ? (int)last["Statics"]["Stars"] * 10 : 0;
                    result["AllianceHonour"] = result["Honour"].DeepClone();
                    break;
            }
        }

        /// <summary>
        /// The honour shop (Shop: the goods with their prices; ShopStock: how many of each the
        /// alliance has bought for its members). An officer buys goods into the stock with the
        /// alliance's honour; a member buys one of the stock with the player's honour, into the bag.
        /// </summary>
        private void ShopBuy(JsonObject battle, JsonObject req, JsonObject result)
        {
            string id = (string)req["ItemId"] ?? string.Empty;
            int num = req["Num"] != null ? (int)req["Num"] : 0;
            JsonObject goods = battle["Shop"][id] as JsonObject;
            JsonObject stock = (JsonObject)battle["ShopStock"];
            int left = stock[id] != null ? (int)stock[id] : 0;
            JsonObject me = Stored("LJCharInfoResultProtocol");
            JsonObject mine = AllianceOf(me["AllianceId"] != null ? (int)me["AllianceId"] : 0);
            int honour = me["Honour"] != null ? (int)me["Honour"] : 0;
            bool forAlliance = req["IsAllianceShop"] != null && (bool)req["IsAllianceShop"];
            if (goods == null || num <= 0 || mine == null
                || (forAlliance ? (int)mine["Honour"] < (int)goods["AllianceHonour"] * num : left < num || honour < (int)goods["Honour"] * num))
            {
                Refuse(LJDataConstCode.ERR_MONEY_NOT_ENOUGH);
                return;
            }
            if (forAlliance)
            {
                mine["Honour"] = (int)mine["Honour"] - (int)goods["AllianceHonour"] * num;
                stock[id] = left + num;
                result["Honour"] = (int)mine["Honour"];
            }
            else
            {
                me["Honour"] = honour - (int)goods["Honour"] * num;
                stock[id] = left - num;
                JsonObject bagChanges = new JsonObject();
                ChangeBag((int)goods["ItemId"], num, bagChanges);
                Push(LJProtocolCode.LJCharChangeResultCmd, new JsonObject { ["Moneys"] = HonourMoneys(), ["ChangeBags"] = bagChanges });
                result["Honour"] = (int)me["Honour"];
            }
            result["items"] = new JsonObject { [id] = (int)stock[id] };
        }

        /// <summary>
        /// Books (their Params in exp each) go into a technology: each star of a level takes the
        /// exp its row asks (AllianceTechnology Exp1..5, five stars a level); refused without the
        /// books or past the alliance's level.
        /// </summary>
        private void TechnologyAddExp(JsonObject battle, JsonObject req, JsonObject result)
        {
            JsonObject tech = battle["Technology"][(string)req["Id"] ?? string.Empty] as JsonObject;
            Dictionary<string, string> row = tech != null ? Row("AllianceTechnology", int.Parse((string)tech["Id"])) : null;
            JsonObject me = Stored("LJCharInfoResultProtocol");
            JsonObject alliance = ((JsonArray)Stored("LJAllianceGetInfosResultProtocol")["AllianceInfos"]).OfType<JsonObject>()
                .FirstOrDefault(a => me["AllianceId"] != null && (int)a["Id"] == (int)me["AllianceId"]);
            JsonObject bagChanges = new JsonObject();
            JsonObject books = req["Items"] as JsonObject ?? new JsonObject();
            int exp = 0;
            if (row == null || alliance == null || (int)tech["Stars"] / 5 >= (int)alliance["Level"]
                || !books.All(i => int.Parse(i.Key) == Master("AllianceTechnologyBookId") && Held(int.Parse(i.Key)) >= (int)i.Value)
                || !books.All(i => ChangeBag(int.Parse(i.Key), -(int)i.Value, bagChanges)))
            {
                Refuse(LJDataConstCode.ERR_ITEM_NOT_ENOUGH);
                return;
            }
            foreach (KeyValuePair<string, JsonNode> book in books)
            {
                exp += int.Parse(Row("PItem", int.Parse(book.Key))["Params"]) * (int)book.Value;
            }
            int stars = (int)tech["Stars"];
            exp += (int)tech["Exp"];
            for (int need; stars < 25 && exp >= (need = int.Parse(row["Exp" + (stars / 5 + 1)].Split(',')[stars % 5])); stars++)
            {
                exp -= need;
            }
            tech["Stars"] = stars;
            tech["Exp"] = exp;
            string[] values = string.Join(",", Enumerable.Range(1, 5).Select(l => row["AttrValue" + l])).Split(',');
            result["Id"] = (string)tech["Id"];
            result["Stars"] = stars;
            result["Exp"] = exp;
            result["AttrValue"] = int.Parse(values[Math.Min(stars, values.Length - 1)]);
            Push(LJProtocolCode.LJCharChangeResultCmd, new JsonObject { ["ChangeBags"] = bagChanges });
        }

        /// <summary>
        /// The change push's moneys with the player's honour.
        /// </summary>
        private JsonObject HonourMoneys()
        {
            JsonObject moneys = Moneys();
            JsonNode honour = Stored("LJCharInfoResultProtocol")["Honour"];
            moneys[((int)LJMoneyTypeEnum.Honour).ToString()] = honour != null ? (int)honour : 0;
            return moneys;
        }

        /// <summary>
        /// A number of the alliance table (0 when it gives none).
        /// </summary>
        private static int Master(string column)
        {
            int value;
            int.TryParse(AllianceMaster(column), out value);
            return value;
        }

        /// <summary>
        /// The phase the battle is in now (see the class summary).
        /// </summary>
        private void Advance(JsonObject battle)
        {
            DateTime now = DateTime.Now;
            LJAllianceWorldStateTypeEnum state = (LJAllianceWorldStateTypeEnum)(int)battle["State"];
            if (state == LJAllianceWorldStateTypeEnum.Match && now >= (DateTime)battle["MatchTime"])
            {
                battle["State"] = (int)LJAllianceWorldStateTypeEnum.Prepare;
                battle["EndTime"] = now.AddSeconds((int)battle["PrepareSeconds"]);
                battle["States"] = new JsonObject();
            }
            else if (state == LJAllianceWorldStateTypeEnum.Prepare && now >= (DateTime)battle["EndTime"])
            {
                battle["State"] = (int)LJAllianceWorldStateTypeEnum.Fight;
                battle["EndTime"] = now.AddSeconds((int)battle["FightSeconds"]);
            }
            else if (state == LJAllianceWorldStateTypeEnum.Fight && now >= (DateTime)battle["EndTime"])
            {
                ((JsonArray)battle["History"]).Insert(0, WorldRecords(battle)[0]);
                battle["Records"] = new JsonArray();
                battle["State"] = (int)LJAllianceWorldStateTypeEnum.Enroll;
                battle["Joined"] = new JsonArray();
                battle["Enrolled"] = new JsonArray();
            }
        }

        /// <summary>
        /// The account (first) with its allies, or the enemies, as many on each side.
        /// </summary>
        private List<JsonObject> Side(JsonObject battle, bool enemy)
        {
            JsonArray allies = (JsonArray)battle["Allies"];
            JsonArray enemies = (JsonArray)battle["Enemy"]["Players"];
            int count = Math.Min(allies.Count + 1, enemies.Count);
            if (enemy)
            {
                return enemies.OfType<JsonObject>().Take(count).ToList();
            }
            JsonObject info = Stored("LJCharInfoResultProtocol");
            JsonObject me = new JsonObject
            {
                ["CharId"] = (string)info["CharId"], ["Name"] = (string)info["Name"], ["Level"] = (int)info["Level"],
                ["Icon"] = int.TryParse((string)info["HeadIcon"], out int icon) ? icon : 0, ["Vip"] = (int)info["VipLevel"], ["Heroes"] = Stored("LJHeroInfosResultProtocol")["HeroInfos"].DeepClone(),
            };
            me["Team1"] = battle["Lineup1"] != null ? battle["Lineup1"].DeepClone() : null;
            me["Team2"] = battle["Lineup2"] != null ? battle["Lineup2"].DeepClone() : null;
            return new[] { me }.Concat(allies.OfType<JsonObject>()).Take(count).ToList();
        }

        /// <summary>
        /// A player's team (all its heroes when the team is not set) as the client parses it, with
        /// the player's VIP rank.
        /// </summary>
        private string War(JsonObject player, JsonArray ids)
        {
            JsonObject team = player.DeepClone().AsObject();
            if (ids != null && ids.Count > 0)
            {
                team["Heroes"] = new JsonArray(((JsonArray)player["Heroes"]).Where(h => ids.Any(i => (int)i == (int)h["HeroId"])).Select(h => h.DeepClone()).ToArray());
            }
            string[] parts = ArenaWar(team).Split('#');
            string[] character = parts[2].Split('|');
            character[5] = player["Vip"] != null ? ((int)player["Vip"]).ToString() : "0";
            parts[2] = string.Join("|", character);
            return string.Join("#", parts);
        }

        /// <summary>
        /// A member of a side as LJPlayerInfo: its two teams, its stars lost and fights.
        /// </summary>
        private JsonObject PlayerInfo(JsonObject battle, JsonObject player)
        {
            string id = (string)player["CharId"];
            JsonObject state = battle["States"]?[id] as JsonObject ?? new JsonObject { ["Star"] = 0, ["FightTimes"] = 0, ["AttackerCharId"] = string.Empty };
            return new JsonObject
            {
                ["CharId"] = id, ["CharName"] = (string)player["Name"], ["Reward"] = 0, ["Stars"] = (int)state["Star"],
                ["FightValue"] = (int)ArenaPower(player), ["FightValue10"] = (int)ArenaPower(player),
                ["StateInfo"] = new JsonObject
                {
                    ["CharId"] = id, ["Star"] = (int)state["Star"], ["IsFighting"] = false,
                    ["AttackerCharId"] = (string)state["AttackerCharId"], ["FightTimes"] = (int)state["FightTimes"],
                },
                ["WarCharInfos"] = new JsonArray(War(player, player["Team1"] as JsonArray), War(player, player["Team2"] as JsonArray)),
                ["Items"] = battle["Items"]?[id] != null ? battle["Items"][id].DeepClone() : new JsonObject(),
            };
        }

        /// <summary>
        /// The war under way (while prepared or fought: the stars each side took, its fights)
        /// before the wars fought.
        /// </summary>
        private List<JsonObject> WorldRecords(JsonObject battle)
        {
            List<JsonObject> wars = ((JsonArray)battle["History"]).OfType<JsonObject>().ToList();
            if ((int)battle["State"] >= (int)LJAllianceWorldStateTypeEnum.Prepare)
            {
                JsonArray fights = Records(battle);
                int stars = Side(battle, true).Sum(p => battle["States"]?[(string)p["CharId"]] != null ? (int)battle["States"][(string)p["CharId"]]["Star"] : 0);
                Func<int, JsonObject> statics = s => new JsonObject
                {
                    ["Stars"] = s, ["OneStarNum"] = fights.Count(f => (int)f["Star"] == 1), ["TwoStarNum"] = fights.Count(f => (int)f["Star"] == 2), ["FightTimes"] = fights.Count,
                };
                wars.Insert(0, new JsonObject
                {
                    ["Id"] = "war" + wars.Count, ["FighterNum"] = Side(battle, false).Count, ["IsWin"] = stars > 0, ["EndTime"] = battle["EndTime"].DeepClone(),
                    ["AllianceName"] = battle["Enemy"]["AllianceName"].DeepClone(), ["AllianceLogo"] = battle["Enemy"]["AllianceLogo"].DeepClone(),
                    ["Statics"] = statics(stars), ["EnemyStatics"] = new JsonObject { ["Stars"] = 0, ["OneStarNum"] = 0, ["TwoStarNum"] = 0, ["FightTimes"] = 0 },
                    ["DonateItems"] = new JsonObject(), ["Fights"] = fights.DeepClone(),
                });
            }
            return wars;
        }

        private static JsonArray Enrolled(JsonObject battle)
        {
            return battle["Enrolled"] as JsonArray ?? (JsonArray)(battle["Enrolled"] = new JsonArray());
        }

        private static JsonArray Records(JsonObject battle)
        {
            return battle["Records"] as JsonArray ?? (JsonArray)(battle["Records"] = new JsonArray());
        }

        /// <summary>
        /// A bout ends: won when the client ranks it (all enemies down). After the first the
        /// second teams meet; after the second the defender has lost the stars won, the alliance
        /// gains 10 honour a star and the attack is recorded.
        /// </summary>
        private void FightEnd(JsonObject battle, JsonObject req, JsonObject result)
        {
            JsonObject attack = battle["Attack"] as JsonObject;
            JsonObject defender = attack == null ? null : Side(battle, true).FirstOrDefault(p => (string)p["CharId"] == (string)attack["CharId"]);
            if (defender == null)
            {
                Refuse(LJDataConstCode.ERR_INVALID_ALLIANCE_CHANGE);
                return;
            }
            bool win = EnumValue<LJWarRankEnum>(req["WarRank"]) == (int)LJWarRankEnum.Three;
            int wins = (int)attack["Wins"] + (win ? 1 : 0);
            attack["Wins"] = wins;
            JsonObject me = Side(battle, false)[0];
            result["WarResult"] = (int)(win ? LJWarResult.Success : LJWarResult.Fail);
            result["WinStar"] = wins;
            result["Honour"] = wins * 10;
            if ((int)attack["Stage"] == 1)
            {
                attack["Stage"] = 2;
                result["ChallengerStr"] = War(me, attack["Lineup2"] as JsonArray);
                result["AccepterStr"] = War(defender, defender["Team2"] as JsonArray);
                return;
            }
            JsonObject states = battle["States"] as JsonObject ?? (JsonObject)(battle["States"] = new JsonObject());
            JsonObject state = states[(string)defender["CharId"]] as JsonObject ?? new JsonObject { ["Star"] = 0, ["FightTimes"] = 0 };
            state["Star"] = Math.Max((int)state["Star"], wins);
            state["FightTimes"] = (int)state["FightTimes"] + 1;
            state["AttackerCharId"] = (string)me["CharId"];
            states[(string)defender["CharId"]] = state;
            JsonObject mine = AllianceOf(Stored("LJCharInfoResultProtocol")["AllianceId"] != null ? (int)Stored("LJCharInfoResultProtocol")["AllianceId"] : 0);
            if (mine != null)
            {
                mine["Honour"] = (int)mine["Honour"] + wins * 10;
            }
            Records(battle).Add(new JsonObject
            {
                ["Id"] = Guid.NewGuid().ToString("N"), ["CharId"] = (string)me["CharId"], ["CharName"] = (string)me["Name"], ["CharRank"] = (int)me["Level"],
                ["IsAttack"] = true, ["JobType"] = (int)LJAllianceJobType.Chairman, ["DefenderId"] = (string)defender["CharId"],
                ["DefenderName"] = (string)defender["Name"], ["DefenderRank"] = (int)defender["Level"], ["AttackTime"] = DateTime.Now,
                ["CenterAttackTime"] = DateTime.Now, ["Star"] = wins, ["Honour"] = wins * 10,
            });
            battle.Remove("Attack");
        }

        /// <summary>
        /// The account's donations (LJAllianceWorldDonationInfoResultProtocol) with its alliance's honour.
        /// </summary>
        private void Donation(JsonObject battle, JsonObject result)
        {
            foreach (System.Collections.Generic.KeyValuePair<string, JsonNode> field in (JsonObject)battle["Donation"])
            {
                result[field.Key] = field.Value.DeepClone();
            }
            JsonObject mine = AllianceOf(Stored("LJCharInfoResultProtocol")["AllianceId"] != null ? (int)Stored("LJCharInfoResultProtocol")["AllianceId"] : 0);
            result["Honour"] = mine != null ? (int)mine["Honour"] : 0;
        }

        /// <summary>
        /// The battle as LJAllianceWorldInfoResultProtocol.
        /// </summary>
        private void BattleInfo(JsonObject battle, string charId, JsonObject result)
        {
            JsonArray joined = (JsonArray)battle["Joined"];
            result["State"] = (int)battle["State"];
            result["Enroll"] = new JsonObject
            {
                ["IsRequest"] = joined.Any(j => (string)j == charId), ["RequestNum"] = (int)battle["SignUps"] + joined.Count,
                ["EnrollNum"] = (int)battle["SignUps"] + Enrolled(battle).Count,
            };
            result["Match"] = new JsonObject
            {
                ["FightNum"] = battle["FighterNum"] != null ? (int)battle["FighterNum"] : 0,
                ["MatchTime"] = battle["MatchTime"] != null ? battle["MatchTime"].DeepClone() : DateTime.Now, ["MatchTimes"] = 0,
            };
            if ((int)battle["State"] > (int)LJAllianceWorldStateTypeEnum.Match)
            {
                result["Fight"] = new JsonObject
                {
                    ["EndTime"] = battle["EndTime"].DeepClone(), ["AllianceName"] = battle["Enemy"]["AllianceName"].DeepClone(),
                    ["AllianceLogo"] = battle["Enemy"]["AllianceLogo"].DeepClone(),
                    ["PlayerInfos"] = new JsonArray(Side(battle, false).Select(p => (JsonNode)PlayerInfo(battle, p)).ToArray()),
                    ["EnemyPlayerInfos"] = new JsonArray(Side(battle, true).Select(p => (JsonNode)PlayerInfo(battle, p)).ToArray()),
                };
            }
            else
            {
                result.Remove("Fight");
            }
        }
    }
}
