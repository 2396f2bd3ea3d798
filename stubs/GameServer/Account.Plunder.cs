using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json.Nodes;
using Cymevel.Mercenary2;
using Cymevel.MercenarySoldier2.Domain;
using Cymevel.MercenarySoldier2.Protocols;

namespace GameServer
{
    /// <summary>
    /// The resource war and the exclusive chips. The map's points (Results.ResourceWar.Points, by
    /// point id) have an owner (CharId, Name) or none (then its guards hold it), an output speed per hour and explore,
    /// defence and start times (seeded as minutes from the server's start); a point's stock is its
    /// speed times the hours explored. The chips the account holds are the material details; the
    /// players that can be robbed and the rob records are Results.Exclusive.
    /// </summary>
    public partial class Account
    {
        private const string TimeFormat = "yyyy-MM-ddTHH:mm:ss";

        partial void Plunder(LJProtocolCode request, JsonObject req, JsonObject result)
        {
            int pointId = req["PointId"] != null ? (int)req["PointId"] : 0;
            JsonObject point = pointId > 0 ? Points()[pointId.ToString()] as JsonObject : null;
            switch (request)
            {
                case LJProtocolCode.LJCharResourceInfoCmd:
                    ResourcePage(req["Page"] != null ? (int)req["Page"] : 1, result);
                    break;
                case LJProtocolCode.LJCharResourceIncreaseOutPutCmd:
                    if (IsMine(point) && !(bool)point["IsOpenSpeed"])
                    {
                        if (!Pay((int)LJMoneyTypeEnum.Diamond, GameMasterList("ResPointIncreaseExpend", 1)))
                        {
                            Refuse(LJDataConstCode.ERR_MONEY_NOT_ENOUGH);
                            break;
                        }
                        // Stock explored so far stays; the speed rises by half the type's base.
                        int addSpeed = Classification((int)point["ResourceType"], 0) / 2;
                        Restart(point);
                        point["ExplorSpeed"] = (int)point["ExplorSpeed"] + addSpeed;
                        point["IsOpenSpeed"] = true;
                        PushChange(new JsonObject { ["Moneys"] = Moneys() });
                        result["PointId"] = pointId;
                        result["AddSpeed"] = addSpeed;
                    }
                    break;
                case LJProtocolCode.LJCharResourceHarvestCmd:
                    if (IsMine(point) && Time(point, "ExplorEndTime") <= DateTime.Now)
                    {
                        int harvest = Stock(point);
                        Free(point);
                        Spend(LJMoneyTypeEnum.ResourceCoin, -harvest);
                        result["PointId"] = pointId;
                        result["CurrentNum"] = harvest;
                    }
                    break;
                case LJProtocolCode.LJCharResourceAbandonCmd:
                    if (IsMine(point))
                    {
                        // The guaranteed share of the stock is kept.
                        int kept = (int)(Stock(point) * GameMasterFloat("ResPointMineGuaranteed"));
                        Free(point);
                        JsonObject war = Stored("ResourceWar");
                        war["AbandonNum"] = (war["AbandonNum"] != null ? (int)war["AbandonNum"] : 0) + 1;
                        Spend(LJMoneyTypeEnum.ResourceCoin, -kept);
                        result["PointId"] = pointId;
                        result["CurrentNum"] = kept;
                    }
                    break;
                case LJProtocolCode.LJCharResourceGrabCheckCmd:
                    // Under attack by another until its war ends; else the lineup is chosen within
                    // ResPointChoiceCountDown seconds.
                    bool occupied = point != null && (bool)point["IsFighting"] && Time(point, "WarEndTime") > DateTime.Now && !IsFighter(point);
                    result["PointId"] = pointId;
                    result["IsOccupy"] = occupied;
                    result["OccupyEndTime"] = occupied ? point["WarEndTime"].DeepClone() : DateTime.Now.AddSeconds(GameMasterInt("ResPointChoiceCountDown")).ToString(TimeFormat);
                    break;
                case LJProtocolCode.LJCharResourceGrabCmd:
                case LJProtocolCode.LJCharResourceRobCmd:
                    if (point != null)
                    {
                        JsonObject info = Stored("LJCharInfoResultProtocol");
                        JsonObject prepare = new JsonObject();
                        PvePrepare(req, prepare);
                        // a free point is held by the war's guards (ResourceWar.Guards)
                        prepare["Accepter"] = WarInfo(point["CharId"] != null ? point : Stored("ResourceWar")["Guards"] as JsonObject);
                        prepare.Remove("FightItems");
                        result["ChallengerName"] = (string)info["Name"];
                        result["ChallengerIcon"] = int.Parse((string)info["HeadIcon"] ?? "0");
                        result["DefenderName"] = (string)point["Name"] ?? string.Empty;
                        result["DefenderIcon"] = (int)point["Icon"];
                        // a rob answers its prepare as FightePrepareResult
                        result[request == LJProtocolCode.LJCharResourceRobCmd ? "FightePrepareResult" : "PrepareResultBase"] = prepare;
                        point["Lineup"] = req["LineupHeroIds"]?.DeepClone() ?? new JsonArray();
                        point["IsFighting"] = true;
                        point["FighterId"] = (string)info["CharId"];
                        point["FighterName"] = (string)info["Name"];
                        point["WarEndTime"] = DateTime.Now.AddMinutes(GameMasterInt("ResPointBattleCountDown")).ToString(TimeFormat);
                    }
                    break;
                case LJProtocolCode.LJCharResourceGrabEndCmd:
                    result["PointId"] = pointId;
                    if (point != null)
                    {
                        // the client reports a won fight by its rank (LJResourceBattle.OnEndBattle)
                        bool won = EnumValue<LJWarRankEnum>(req["FighteEndBase"]?["WarRank"]) >= (int)LJWarRankEnum.One;
                        point["IsFighting"] = false;
                        AddWarRecord(point, won);
                        if (won)
                        {
                            JsonObject info = Stored("LJCharInfoResultProtocol");
                            Occupy(point, (string)info["CharId"], (string)info["Name"], point["Lineup"] as JsonArray);
                        }
                    }
                    break;
                case LJProtocolCode.LJCharResourceRobEndCmd:
                    // a rob leaves the point to its owner
                    result["PointId"] = pointId;
                    if (point != null)
                    {
                        point["IsFighting"] = false;
                    }
                    break;
                case LJProtocolCode.LJCharResourceWarRecodeCmd:
                    JsonObject records = new JsonObject();
                    foreach (JsonNode record in Stored("ResourceWar")["Records"] as JsonArray ?? new JsonArray())
                    {
                        records[(string)record["WarRecodeId"]] = record.DeepClone();
                    }
                    result["RecodeInfos"] = records;
                    break;
                case LJProtocolCode.LJExclusiveGetMaterialDetailsCmd:
                    result["MaterialDetails"] = Materials().DeepClone();
                    break;
                case LJProtocolCode.LJExclusiveRefreshCmd:
                    int chip = req["MaterialChipId"] != null ? (int)req["MaterialChipId"] : 0;
                    JsonArray robables = new JsonArray();
                    int index = 0;
                    foreach (JsonObject robber in Robbers())
                    {
                        robables.Add(new JsonObject
                        {
                            ["Index"] = index++,
                            ["IsRobot"] = robber["IsRobot"] != null && (bool)robber["IsRobot"],
                            ["Icon"] = (int)robber["Icon"],
                            ["FightValue"] = (int)robber["FightValue"],
                            ["WarCharInfo"] = WarInfo(robber),
                        });
                    }
                    result["MaterialChipId"] = chip;
                    result["RobableInfos"] = robables;
                    break;
                case LJProtocolCode.LJExclusiveUseStaminaItemCmd:
                    UseStaminaItems(req["UseNum"] != null ? (int)req["UseNum"] : 1);
                    break;
                case LJProtocolCode.LJExclusiveRobCmd:
                    Rob(req, result);
                    break;
                case LJProtocolCode.LJExclusiveRobFightEndCmd:
                    // the client reports a won fight by its rank (LJPlunderBattle.OnEndBattle)
                    bool robWon = EnumValue<LJWarRankEnum>(req["FighteEndBase"]?["WarRank"]) >= (int)LJWarRankEnum.One;
                    RobEnd(Stored("Exclusive")["RobIndex"] != null ? (int)Stored("Exclusive")["RobIndex"] : 0, robWon, false, result);
                    break;
                case LJProtocolCode.LJExclusiveComposeCmd:
                    int materialId = req["MaterialId"] != null ? (int)req["MaterialId"] : 0;
                    if (Compose(materialId))
                    {
                        result["MaterialId"] = materialId;
                    }
                    break;
                case LJProtocolCode.LJExclusiveOpenDefendCmd:
                    JsonObject shieldBag = new JsonObject();
                    if (ChangeBag(GameMasterInt("DefendItemId"), -1, shieldBag))
                    {
                        PushChange(new JsonObject { ["ChangeBags"] = shieldBag });
                        DateTime end = DateTime.Now.AddHours(8);
                        Stored("LJCharInfoResultProtocol")["DefendEndTime"] = end.ToString(TimeFormat);
                        result["DefendEndTime"] = end.ToString(TimeFormat);
                    }
                    break;
                case LJProtocolCode.LJExclusiveGetRobRecodeCmd:
                    JsonArray recodes = new JsonArray();
                    foreach (JsonNode record in Stored("Exclusive")["RobRecords"] as JsonArray ?? new JsonArray())
                    {
                        JsonObject recode = record.DeepClone().AsObject();
                        // A record of the account's own loss names no target: the account.
                        if (string.IsNullOrEmpty((string)recode["TargetName"]))
                        {
                            recode["TargetName"] = (string)Stored("LJCharInfoResultProtocol")["Name"];
                        }
                        recode["RobberWarInfo"] = WarInfo(RobberByName((string)record["RobberName"]));
                        recode["VictimWarInfo"] = WarInfo(RobberByName((string)recode["TargetName"]));
                        recodes.Add(recode);
                    }
                    result["RobRecodes"] = recodes;
                    break;
            }
        }

        /// <summary>
        /// One page of the map (ResPointNum points, ids (page - 1) * N + 1 ... page * N) with each
        /// point's stock now; the account's own points on every page; the points' count.
        /// </summary>
        private void ResourcePage(int page, JsonObject result)
        {
            JsonObject points = Points();
            int perPage = Math.Max(1, GameMasterInt("ResPointNum"));
            int pages = Math.Max(1, points.Count / perPage);
            page = Math.Min(Math.Max(page, 1), pages);
            string me = (string)Stored("LJCharInfoResultProtocol")["CharId"];
            JsonObject msgs = new JsonObject();
            JsonArray mine = new JsonArray();
            foreach (KeyValuePair<string, JsonNode> pair in points)
            {
                JsonObject info = PointInfo(pair.Value.AsObject());
                int id = int.Parse(pair.Key);
                if (id > (page - 1) * perPage && id <= page * perPage)
                {
                    msgs[pair.Key] = info;
                }
                if ((string)pair.Value["CharId"] == me)
                {
                    mine.Add(info.DeepClone());
                }
            }
            JsonObject war = Stored("ResourceWar");
            result["Page"] = page;
            result["PointCount"] = points.Count;
            result["AlreadyAbandonNum"] = war["AbandonNum"] != null ? (int)war["AbandonNum"] : 0;
            result["ResourceMsgs"] = msgs;
            result["ResourceInfos"] = mine;
        }

        /// <summary>
        /// A point as the client reads it (LJResourceInfo): the stored fields, its stock now and
        /// its defenders' war string.
        /// </summary>
        private JsonObject PointInfo(JsonObject point)
        {
            JsonObject info = new JsonObject();
            foreach (string field in new[] { "PointId", "ResourceType", "CharId", "Name", "Icon", "ExplorSpeed", "ExplorEndTime", "IsOpenSpeed", "IsDelayExplore", "IsOpenDefend", "DefendEndTime", "IsFighting", "FighterId", "FighterName", "WarEndTime", "IsBeRobbed", "WarItems" })
            {
                info[field] = point[field]?.DeepClone();
            }
            if (IsMine(point))
            {
                info["Name"] = (string)Stored("LJCharInfoResultProtocol")["Name"];
            }
            info["IsBelong"] = point["CharId"] != null;
            info["CurrentResNum"] = Stock(point);
            info["DefendWarInfo"] = point["CharId"] != null ? WarInfo(point) : null;
            return info;
        }

        /// <summary>
        /// The map's points; the seed's minute offsets (StartMinutes, ExplorMinutes, DefendMinutes)
        /// become times the first time they are read.
        /// </summary>
        private JsonObject Points()
        {
            JsonObject war = Stored("ResourceWar");
            JsonObject points = war["Points"] as JsonObject;
            if (points == null)
            {
                war["Points"] = points = new JsonObject();
            }
            foreach (KeyValuePair<string, JsonNode> pair in points)
            {
                JsonObject point = pair.Value.AsObject();
                point["PointId"] = int.Parse(pair.Key);
                foreach (string name in new[] { "Start", "Explor", "Defend" })
                {
                    if (point[name + "Minutes"] != null)
                    {
                        point[name == "Start" ? "StartTime" : name + "EndTime"] = DateTime.Now.AddMinutes((int)point[name + "Minutes"]).ToString(TimeFormat);
                        point.Remove(name + "Minutes");
                    }
                }
                foreach (string flag in new[] { "IsOpenSpeed", "IsDelayExplore", "IsOpenDefend", "IsFighting", "IsBeRobbed" })
                {
                    point[flag] = point[flag] != null && (bool)point[flag];
                }
            }
            return points;
        }

        private static DateTime Time(JsonObject point, string name)
        {
            DateTime time;
            return point[name] != null && DateTime.TryParse((string)point[name], CultureInfo.InvariantCulture, DateTimeStyles.None, out time) ? time : DateTime.MinValue;
        }

        /// <summary>
        /// The stock of an owned point: its speed (per hour) times the hours from its start to now
        /// or to the end of its exploring, whichever is first; none for a free point.
        /// </summary>
        private static int Stock(JsonObject point)
        {
            if (point == null || point["CharId"] == null)
            {
                return 0;
            }
            DateTime end = Time(point, "ExplorEndTime");
            double hours = ((end < DateTime.Now ? end : DateTime.Now) - Time(point, "StartTime")).TotalHours;
            return (int)(Math.Max(0, hours) * (int)point["ExplorSpeed"]) + (point["Banked"] != null ? (int)point["Banked"] : 0);
        }

        /// <summary>
        /// Banks the stock so far and starts counting again from now (the speed is about to change).
        /// </summary>
        private static void Restart(JsonObject point)
        {
            point["Banked"] = Stock(point);
            point["StartTime"] = DateTime.Now.ToString(TimeFormat);
        }

        private bool IsMine(JsonObject point)
        {
            return point != null && (string)point["CharId"] == (string)Stored("LJCharInfoResultProtocol")["CharId"];
        }

        private bool IsFighter(JsonObject point)
        {
            return (string)point["FighterId"] == (string)Stored("LJCharInfoResultProtocol")["CharId"];
        }

        private static void Free(JsonObject point)
        {
            foreach (string field in new[] { "CharId", "Name", "Heroes", "Banked", "StartTime", "ExplorEndTime", "DefendEndTime", "Level", "FightValue" })
            {
                point.Remove(field);
            }
            point["IsOpenSpeed"] = false;
            point["IsDelayExplore"] = false;
            point["IsOpenDefend"] = false;
        }

        /// <summary>
        /// A point won: its new owner explores it from now for its type's explore minutes at the
        /// type's base speed (ResPointClassification: speed, minutes, icon), defended by the heroes
        /// that won it.
        /// </summary>
        private void Occupy(JsonObject point, string charId, string name, JsonArray heroes)
        {
            Free(point);
            point["CharId"] = charId;
            point["Name"] = name;
            point["Heroes"] = heroes?.DeepClone() ?? new JsonArray();
            point["ExplorSpeed"] = Classification((int)point["ResourceType"], 0);
            point["StartTime"] = DateTime.Now.ToString(TimeFormat);
            point["ExplorEndTime"] = DateTime.Now.AddMinutes(Classification((int)point["ResourceType"], 1)).ToString(TimeFormat);
        }

        private void AddWarRecord(JsonObject point, bool won)
        {
            JsonObject info = Stored("LJCharInfoResultProtocol");
            JsonObject war = Stored("ResourceWar");
            JsonArray records = war["Records"] as JsonArray;
            if (records == null)
            {
                war["Records"] = records = new JsonArray();
            }
            records.Add(new JsonObject
            {
                ["WarRecodeId"] = (records.Count + 1).ToString(),
                ["PointId"] = (int)point["PointId"],
                ["ResType"] = (int)point["ResourceType"],
                ["WarType"] = 1,
                ["WarTime"] = DateTime.Now.ToString(TimeFormat),
                ["ChallenagerId"] = (string)info["CharId"],
                ["Name"] = (string)point["Name"] ?? string.Empty,
                ["Level"] = point["Level"] != null ? (int)point["Level"] : 1,
                ["Icon"] = (int)point["Icon"],
                ["VipRank"] = 0,
                ["IsCryptonym"] = false,
                ["WarResult"] = won ? (int)LJWarResult.Success : (int)LJWarResult.Fail,
                ["RobNum"] = 0,
            });
        }

        /// <summary>
        /// Changes a money of the character by -amount (a negative amount adds) and pushes the new
        /// count.
        /// </summary>
        private void Spend(LJMoneyTypeEnum money, int amount)
        {
            if (amount == 0)
            {
                return;
            }
            string field = money == LJMoneyTypeEnum.StaminaPoint ? "StaminaPoint" : money.ToString();
            JsonObject info = Stored("LJCharInfoResultProtocol");
            int count = (info[field] != null ? (int)info[field] : 0) - amount;
            info[field] = count;
            PushChange(new JsonObject { ["Moneys"] = new JsonObject { [((int)money).ToString()] = count } });
        }

        /// <summary>
        /// A war string of a point's owner or of a player that can be robbed (CharId, Name, Level,
        /// FightValue, Icon, Heroes): the account's own heroes for the account, else the listed
        /// heroes at the owner's level, quality 4, star 1, with the skills their table rows name.
        /// </summary>
        private string WarInfo(JsonObject owner)
        {
            if (owner == null)
            {
                return string.Empty;
            }
            JsonObject info = Stored("LJCharInfoResultProtocol");
            bool me = (string)owner["CharId"] == (string)info["CharId"];
            int level = me ? (int)info["Level"] : owner["Level"] != null ? (int)owner["Level"] : 1;
            List<int> ids = (owner["Heroes"] as JsonArray ?? new JsonArray()).Select(n => (int)n).ToList();
            List<JsonNode> heroes = new List<JsonNode>();
            foreach (int id in ids)
            {
                JsonNode own = me ? (Stored("LJHeroInfosResultProtocol")["HeroInfos"] as JsonArray ?? new JsonArray()).FirstOrDefault(h => (int)h["HeroId"] == id) : null;
                heroes.Add(own ?? new JsonObject { ["HeroId"] = id, ["Level"] = level, ["Quality"] = 4, ["Star"] = 1, ["SkillInfos"] = new JsonObject(), ["EquipInfos"] = new JsonObject() });
            }
            List<string> parts = new List<string>();
            List<string> details = new List<string>();
            foreach (JsonNode hero in heroes)
            {
                Dictionary<int, float> totals = HeroTotals(hero);
                float health;
                totals.TryGetValue(11, out health);
                parts.Add(string.Join("|", (int)hero["HeroId"], (int)hero["Star"], (int)hero["Quality"], (int)hero["Level"], (int)health, 0, 0, 0, 0, 0, 0));
                List<string> skills = new List<string>();
                foreach (KeyValuePair<string, JsonNode> skill in hero["SkillInfos"] as JsonObject ?? new JsonObject())
                {
                    skills.Add(skill.Key + "|" + (int)skill.Value["Level"]);
                }
                details.Add((int)hero["HeroId"] + "@" + string.Join("|", WireAttrs.Select(a => { float v; totals.TryGetValue(a, out v); return LJStringConvertPlayer.FloatToInt(v); })) + "@" + string.Join(",", skills) + "@");
            }
            string name = me ? (string)info["Name"] : (string)owner["Name"];
            string icon = me ? (string)info["HeadIcon"] : owner["Icon"]?.ToString() ?? "0";
            string charPart = string.Join("|", (string)owner["CharId"], name, level, owner["FightValue"] != null ? (int)owner["FightValue"] : 0, 0, 0, icon);
            return string.Join("#", 5, 1, charPart, string.Join("&", parts), string.Join("&", details), string.Empty);
        }

        private IEnumerable<JsonObject> Robbers()
        {
            return (Stored("Exclusive")["Robbers"] as JsonArray ?? new JsonArray()).OfType<JsonObject>();
        }

        /// <summary>
        /// The account itself (by its name, defending with its first five heroes) or a listed player.
        /// </summary>
        private JsonObject RobberByName(string name)
        {
            JsonObject info = Stored("LJCharInfoResultProtocol");
            if (name == (string)info["Name"])
            {
                JsonObject me = new JsonObject { ["CharId"] = (string)info["CharId"], ["Name"] = name };
                me["Heroes"] = new JsonArray((Stored("LJHeroInfosResultProtocol")["HeroInfos"] as JsonArray ?? new JsonArray()).Select(h => (JsonNode)(int)h["HeroId"]).Take(5).ToArray());
                return me;
            }
            return Robbers().FirstOrDefault(r => (string)r["Name"] == name);
        }

        /// <summary>
        /// Rob a chip of a listed player: RobConsumeStaminaPoint stamina is spent (refused without
        /// it). The prepare result has both sides; an automatic fight is decided at once by the
        /// sides' fight values (the account's heroes' power against the target's), a fought one
        /// when its end comes.
        /// </summary>
        private void Rob(JsonObject req, JsonObject result)
        {
            int cost = GameMasterInt("RobConsumeStaminaPoint");
            JsonObject info = Stored("LJCharInfoResultProtocol");
            int index = req["Index"] != null ? (int)req["Index"] : 0;
            JsonObject target = Robbers().ElementAtOrDefault(index);
            int stamina = info["StaminaPoint"] != null ? (int)info["StaminaPoint"] : 0;
            if (target == null || stamina < cost)
            {
                return;
            }
            Spend(LJMoneyTypeEnum.StaminaPoint, cost);
            JsonObject exclusive = Stored("Exclusive");
            exclusive["RobIndex"] = index;
            exclusive["RobChip"] = req["MaterialChipId"] != null ? (int)req["MaterialChipId"] : 0;
            JsonObject prepareReq = new JsonObject { ["LineupHeroIds"] = req["FightPrepareBase"]?["LineupHeroIds"]?.DeepClone() };
            JsonObject prepare = new JsonObject();
            PvePrepare(prepareReq, prepare);
            prepare["Accepter"] = WarInfo(target);
            prepare.Remove("FightItems");
            bool auto = req["IsAutoWar"] != null && (bool)req["IsAutoWar"];
            result["ChallengerName"] = (string)info["Name"];
            result["ChallengerIcon"] = int.Parse((string)info["HeadIcon"] ?? "0");
            result["DefenderName"] = (string)target["Name"];
            result["DefenderIcon"] = (int)target["Icon"];
            result["FightePrepareResult"] = prepare;
            result["IsAutoWar"] = auto;
            result["DefendEndTime"] = info["DefendEndTime"]?.DeepClone() ?? DateTime.MinValue.ToString(TimeFormat);
            result["IsRobSuccess"] = false;
            result["GoodsInfos"] = new JsonArray();
            result["FightEndResult"] = new JsonObject { ["WarResult"] = (int)LJWarResult.Fail };
            if (auto)
            {
                int power = (Stored("LJHeroInfosResultProtocol")["HeroInfos"] as JsonArray ?? new JsonArray()).Sum(h => (int)HeroTotals(h).Values.Sum() / 10);
                bool won = power >= (int)target["FightValue"];
                RobEnd(index, won, true, result);
                result["FightEndResult"] = new JsonObject { ["WarResult"] = won ? (int)LJWarResult.Success : (int)LJWarResult.Fail };
            }
        }

        /// <summary>
        /// A rob ends: a won rob takes the chip (one more in the material details) and keeps a
        /// record with the target.
        /// </summary>
        private void RobEnd(int index, bool won, bool auto, JsonObject result)
        {
            JsonObject exclusive = Stored("Exclusive");
            int chip = exclusive["RobChip"] != null ? (int)exclusive["RobChip"] : 0;
            JsonObject target = Robbers().ElementAtOrDefault(index);
            JsonArray goods = new JsonArray();
            if (won && chip > 0)
            {
                AddMaterial(chip, 1);
                goods.Add(new JsonObject { ["TypeEnum"] = (int)LJDropDownEnum.Material, ["ConfigId"] = chip, ["Num"] = 1 });
            }
            result["IsRobSuccess"] = won;
            result["GoodsInfos"] = goods;
            if (target != null)
            {
                JsonArray records = exclusive["RobRecords"] as JsonArray;
                if (records == null)
                {
                    exclusive["RobRecords"] = records = new JsonArray();
                }
                records.Add(new JsonObject
                {
                    ["RecodeTime"] = DateTime.Now.ToString(TimeFormat),
                    ["MaterialChipId"] = chip,
                    ["RobberName"] = (string)Stored("LJCharInfoResultProtocol")["Name"],
                    ["RobberIcon"] = int.Parse((string)Stored("LJCharInfoResultProtocol")["HeadIcon"] ?? "0"),
                    ["TargetName"] = (string)target["Name"],
                    ["TargetIcon"] = (int)target["Icon"],
                    ["IsAuto"] = auto,
                    ["RandomSpeed"] = 0,
                });
            }
        }

        /// <summary>
        /// Every formula chip of the material held in its amount: the chips are spent and the
        /// material is added; otherwise nothing changes.
        /// </summary>
        private bool Compose(int materialId)
        {
            Dictionary<string, string> row = Row("PItem", materialId);
            if (row == null)
            {
                return false;
            }
            Dictionary<int, ushort> formula = LJStringConverter.StringToDictionary<int, ushort>(row["MergeFormula"]);
            if (formula.Count == 0 || formula.Any(f => MaterialCount(f.Key) < f.Value))
            {
                return false;
            }
            foreach (KeyValuePair<int, ushort> f in formula)
            {
                AddMaterial(f.Key, -f.Value);
            }
            AddMaterial(materialId, 1);
            return true;
        }

        /// <summary>
        /// UseNum stamina items (RobConsumeItemId) of the bag, each giving the stamina its item
        /// row's Params names.
        /// </summary>
        private void UseStaminaItems(int useNum)
        {
            int item = GameMasterInt("RobConsumeItemId");
            JsonObject changes = new JsonObject();
            if (useNum <= 0 || !ChangeBag(item, -useNum, changes))
            {
                Refuse(LJDataConstCode.ERR_ITEM_NOT_ENOUGH);
                return;
            }
            PushChange(new JsonObject { ["ChangeBags"] = changes });
            Spend(LJMoneyTypeEnum.StaminaPoint, -LJStringConverter.StringToValue<int>(Cell("PItem", item, "Params")) * useNum);
        }

        private JsonObject Materials()
        {
            JsonObject details = Stored("LJExclusiveGetMaterialDetailsResultProtocol");
            if (details["MaterialDetails"] == null)
            {
                details["MaterialDetails"] = new JsonObject();
            }
            return details["MaterialDetails"].AsObject();
        }

        private int MaterialCount(int id)
        {
            JsonNode detail = Materials()[id.ToString()];
            return detail != null ? (int)detail["Number"] : 0;
        }

        private void AddMaterial(int id, int count)
        {
            int number = MaterialCount(id) + count;
            Materials()[id.ToString()] = new JsonObject { ["Number"] = number };
            PushChange(new JsonObject { ["MaterialDetail"] = new JsonObject { [id.ToString()] = new JsonObject { ["Number"] = number } } });
        }

        /// <summary>
        /// The character's change (LJCharChangeResultProtocol) pushed after the answer.
        /// </summary>
        private void PushChange(JsonObject change)
        {
            Push(LJProtocolCode.LJCharChangeResultCmd, change);
        }

        private int GameMasterInt(string column)
        {
            Dictionary<string, string> row = Row("GameMaster", 0);
            return row != null && row.ContainsKey(column) ? LJStringConverter.StringToValue<int>(row[column]) : 0;
        }

        private float GameMasterFloat(string column)
        {
            Dictionary<string, string> row = Row("GameMaster", 0);
            return row != null && row.ContainsKey(column) ? LJStringConverter.StringToValue<float>(row[column]) : 0f;
        }

        private int GameMasterList(string column, int index)
        {
            Dictionary<string, string> row = Row("GameMaster", 0);
            List<int> list = row != null && row.ContainsKey(column) ? LJStringConverter.StringToList<int>(row[column]) : new List<int>();
            return index < list.Count ? list[index] : 0;
        }

        /// <summary>
        /// An entry of a resource type's row of ResPointClassification (0: its base speed).
        /// </summary>
        private int Classification(int type, int index)
        {
            Dictionary<string, string> row = Row("GameMaster", 0);
            List<int> list = null;
            return row != null && LJStringConverter.StringToListDictionary<int, int>(row["ResPointClassification"]).TryGetValue(type, out list) && index < list.Count ? list[index] : 0;
        }
    }
}
