using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using Cymevel.MercenarySoldier2.Protocols;

namespace GameServer
{
    /// <summary>
    /// Story missions: a fight costs the mission's Cost stamina and a win its CostWin, and a win
    /// gives the mission's Gold and CharExp and its BossDrop goods (into the bag); a sweep does
    /// the same for a mission won with three stars, once or ten times, within its daily fights
    /// (FightLimitTimesEveryDay, again after each reset), using up a sweep ticket a time
    /// (GameMaster SweepTicketId; those missing cost SweepLowPay diamonds, none here). The character's money, stamina and bag
    /// reach the client as a change push (LJCharChangeResultCmd).
    /// </summary>
    public partial class Account
    {
        private const int SweepTimes = 10;
        /// <summary>
        /// GameMaster.txt's SweepTicketId (its one row has no numeric key for Row to read).
        /// </summary>
        private const int SweepTicketId = 1;

        partial void Pve(LJProtocolCode request, JsonObject req, JsonObject result)
        {
            int missionId = req["MissionId"] != null ? (int)req["MissionId"] : 0;
            switch (request)
            {
                case LJProtocolCode.LJSweepCmd:
                    Sweep(missionId, EnumValue<LJSweepType>(req["SweepType"]) == (int)LJSweepType.Times ? SweepTimes : 1, result);
                    break;
                case LJProtocolCode.LJActivityFightPrepareCmd:
                    ActivityPrepare(req, result);
                    break;
                case LJProtocolCode.LJActivityFightEndCmd:
                    ActivityEnd(req, result);
                    break;
                case LJProtocolCode.LJPVEResetMissionCmd:
                    JsonObject mission = MissionRecord(MissionMap(missionId), missionId);
                    mission["ResetNumber"] = (int)mission["ResetNumber"] + 1;
                    result["MissionId"] = missionId;
                    result["ResetNum"] = (int)mission["ResetNumber"];
                    break;
            }
        }

        private void Sweep(int missionId, int times, JsonObject result)
        {
            JsonObject info = Stored("LJCharInfoResultProtocol");
            JsonObject mission = MissionRecord(MissionMap(missionId), missionId);
            int cost = (MissionCell(missionId, "Cost") + MissionCell(missionId, "CostWin")) * times;
            int limit = MissionCell(missionId, "FightLimitTimesEveryDay") * ((int)mission["ResetNumber"] + 1);
            result["SweepResults"] = new JsonArray();
            result["AddItemd"] = new JsonArray();
            if (EnumValue<LJWarRankEnum>(mission["WarRank"]) != (int)LJWarRankEnum.Three)
            {
                Refuse(LJDataConstCode.ERR_SWEEP_NOT_THREE_STAR);
                return;
            }
            if ((int)info["CurStrength"] < cost || (limit > 0 && (int)mission["DayFightCount"] + times > limit))
            {
                Refuse(LJDataConstCode.ERR_SWEEP_NOT_ENOUGH);
                return;
            }
            info["CurStrength"] = (int)info["CurStrength"] - cost;
            mission["DayFightCount"] = (int)mission["DayFightCount"] + times;
            JsonObject bags = new JsonObject();
            JsonObject tickets = AddToBag(LJItemTypeEnum.Reel, SweepTicketId, 0);
            tickets["Number"] = Math.Max(0, (int)tickets["Number"] - times);
            bags[((int)tickets["Pos"]).ToString()] = tickets.DeepClone();
            for (int i = 0; i < times; i++)
            {
                result["SweepResults"].AsArray().Add(new JsonObject
                {
                    ["CharExp"] = MissionCell(missionId, "CharExp"),
                    ["Gold"] = MissionCell(missionId, "Gold"),
                    ["DrownItems"] = MissionWin(missionId, bags),
                    ["MazePointID"] = 0,
                });
            }
            Push(LJProtocolCode.LJCharChangeResultCmd, CharChange(bags));
        }

        /// <summary>
        /// A daily activity's fight of a level (ActivityMission MissionOpen1: level, open team
        /// level, mission) starts as a story fight of that mission, while wins are left today
        /// (DailyLimit by VIP level).
        /// </summary>
        private void ActivityPrepare(JsonObject req, JsonObject result)
        {
            int type = (int)req["ActivityType"];
            if ((int)Activity(type)["UsedTimes"] >= ActivityDailyLimit(type))
            {
                Refuse(LJDataConstCode.ERR_ACTIVITY_FIGHT_VICTORY_TIMES_LIMIT);
                return;
            }
            req["MissionId"] = ActivityMission(type, (int)req["HardLevel"]);
            PvePrepare(req, result);
            result["ActivityType"] = type;
        }

        /// <summary>
        /// A won activity fight uses one of today's wins, passes its level and gives the mission's
        /// gold, exp and drops; the reply carries the activity as it now stands.
        /// </summary>
        private void ActivityEnd(JsonObject req, JsonObject result)
        {
            int type = (int)req["ActivityType"];
            int level = (int)req["HardLevel"];
            JsonObject activity = Activity(type);
            result["Type"] = type;
            result["WarResult"] = EnumValue<LJWarResult>(req["WarResult"]);
            if ((int)result["WarResult"] == (int)LJWarResult.Success)
            {
                activity["UsedTimes"] = (int)activity["UsedTimes"] + 1;
                JsonArray passed = activity["PassList"] as JsonArray ?? new JsonArray();
                if (!passed.Any(n => (int)n == level))
                {
                    passed.Add(level);
                }
                activity["PassList"] = passed.DeepClone();
                JsonObject bags = new JsonObject();
                MissionWin(ActivityMission(type, level), bags);
                Push(LJProtocolCode.LJCharChangeResultCmd, CharChange(bags));
            }
            result["ActivityInfo"] = activity.DeepClone();
        }

        private JsonObject Activity(int type)
        {
            return StoredArray("LJActivityInfosResultProtocol", "ActivityInfos").OfType<JsonObject>().First(a => (int)a["Type"] == type);
        }

        private int ActivityDailyLimit(int type)
        {
            string[] limits = Cell("ActivityMission", type, "DailyLimit").Split(',');
            int vip = (int)Stored("LJCharInfoResultProtocol")["VipLevel"];
            return int.Parse(limits[Math.Min(vip, limits.Length - 1)]);
        }

        private int ActivityMission(int type, int level)
        {
            foreach (string entry in Cell("ActivityMission", type, "MissionOpen1").Split('|'))
            {
                string[] cells = entry.Split(',');
                if (cells.Length > 2 && int.Parse(cells[0]) == level)
                {
                    return int.Parse(cells[2]);
                }
            }
            return 0;
        }

        /// <summary>
        /// A won story fight: the win's stamina, the mission's gold, exp and drops.
        /// </summary>
        private void PveWin(int missionId)
        {
            JsonObject info = Stored("LJCharInfoResultProtocol");
            info["CurStrength"] = Math.Max(0, (int)info["CurStrength"] - MissionCell(missionId, "CostWin"));
            JsonObject bags = new JsonObject();
            MissionWin(missionId, bags);
            Push(LJProtocolCode.LJCharChangeResultCmd, CharChange(bags));
        }

        /// <summary>
        /// Gives a win's gold, exp and BossDrop goods (one each; an Equip row is an equipment,
        /// else an item) and answers the goods as LJGoodsInfo; the bag rows changed go in bags.
        /// </summary>
        private JsonArray MissionWin(int missionId, JsonObject bags)
        {
            JsonObject info = Stored("LJCharInfoResultProtocol");
            info["Gold"] = (int)info["Gold"] + MissionCell(missionId, "Gold");
            info["Exp"] = (int)info["Exp"] + MissionCell(missionId, "CharExp");
            JsonArray goods = new JsonArray();
            foreach (string drop in (Cell("Mission", missionId, "BossDrop")).Split(',', StringSplitOptions.RemoveEmptyEntries))
            {
                int id = int.Parse(drop);
                bool equip = Row("Equip", id) != null;
                JsonObject bag = AddToBag(equip ? LJItemTypeEnum.Equip : LJItemTypeEnum.Reel, id, 1);
                bags[((int)bag["Pos"]).ToString()] = bag.DeepClone();
                goods.Add(new JsonObject { ["TypeEnum"] = (int)(equip ? LJDropDownEnum.Equipment : LJDropDownEnum.Item), ["ConfigId"] = id, ["Num"] = 1 });
            }
            return goods;
        }

        /// <summary>
        /// A bag row of that good, stacked on the row that holds it, else on a new place.
        /// </summary>
        private JsonObject AddToBag(LJItemTypeEnum type, int id, int number)
        {
            JsonArray items = StoredArray("LJCharBagInfosResultProtocol", "Items");
            JsonObject row = items.OfType<JsonObject>().FirstOrDefault(i => (int)i["ItemId"] == id && EnumValue<LJItemTypeEnum>(i["ResType"]) == (int)type && type != LJItemTypeEnum.Equip);
            if (row == null)
            {
                int pos = items.OfType<JsonObject>().Select(i => (int)i["Pos"] + 1).DefaultIfEmpty(0).Max();
                row = new JsonObject { ["Pos"] = pos, ["ResType"] = (int)type, ["ItemId"] = id, ["Number"] = 0, ["JoinTime"] = DateTime.Now };
                items.Add(row);
            }
            row["Number"] = (int)row["Number"] + number;
            return row;
        }

        /// <summary>
        /// The change push of the character's gold, stamina, level and exp and of the bag rows.
        /// </summary>
        private JsonObject CharChange(JsonObject bags)
        {
            JsonObject info = Stored("LJCharInfoResultProtocol");
            return new JsonObject
            {
                ["Moneys"] = new JsonObject { ["10"] = (int)info["Gold"], ["11"] = (int)info["CurStrength"] },
                ["ChangeBags"] = bags,
                ["Char"] = new JsonObject { ["Level"] = (int)info["Level"], ["Exp"] = (int)info["Exp"] },
            };
        }

        private int MissionCell(int missionId, string column)
        {
            int value;
            return int.TryParse(Cell("Mission", missionId, column), out value) ? value : 0;
        }

        private int MissionMap(int missionId)
        {
            return MissionCell(missionId, "MapId");
        }

        /// <summary>
        /// The account's record of a mission in its map list (LJMapInfosResultProtocol), made
        /// when missing.
        /// </summary>
        private JsonObject MissionRecord(int mapId, int missionId)
        {
            JsonArray maps = StoredArray("LJMapInfosResultProtocol", "MapInfos");
            JsonObject map = maps.OfType<JsonObject>().FirstOrDefault(m => (int)m["MapId"] == mapId);
            if (map == null)
            {
                map = new JsonObject { ["MapId"] = mapId, ["IsPass"] = false, ["DayFightCount"] = 0, ["DayWinFightCount"] = 0, ["MissionInfos"] = new JsonArray() };
                maps.Add(map);
            }
            JsonObject mission = map["MissionInfos"].AsArray().OfType<JsonObject>().FirstOrDefault(m => (int)m["MissionId"] == missionId);
            if (mission == null)
            {
                mission = new JsonObject { ["MissionId"] = missionId, ["IsPass"] = false, ["WarRank"] = 0, ["DayFightCount"] = 0, ["DayWinFightCount"] = 0, ["ResetNumber"] = 0 };
                map["MissionInfos"].AsArray().Add(mission);
            }
            if (mission["ResetNumber"] == null)
            {
                mission["ResetNumber"] = 0;
            }
            return mission;
        }
    }
}
