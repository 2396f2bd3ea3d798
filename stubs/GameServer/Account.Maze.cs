using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using Cymevel.MercenarySoldier2.Protocols;

namespace GameServer
{
    /// <summary>
    /// The maze (labyrinth): its state is the stored LJCharLabyrinthGetInfoResultProtocol (the
    /// maze entered, ConfigId, a MysticCastle row, 0 for none; the cell stood on; the cells
    /// cleared and the boxes and monster teams found; free and bought steps, the purchases and
    /// resets of today; the mazes finished). A maze's cells are its row's ExtraInfo
    /// ("id,kind,x,y,stamina,mission or item|...": kind 0 nothing, 1 a box of that item, 2 the
    /// monsters of that mission); two cells are neighbours one step apart on x or y. Buying steps costs the
    /// PNumberSetting LabyrinthSpend diamonds of that purchase and gives GameMaster DimandStepNum
    /// steps; a reset (GameMaster LabyrinthResetNum a day) leaves the maze.
    /// </summary>
    public partial class Account
    {
        partial void Maze(LJProtocolCode request, JsonObject req, JsonObject result)
        {
            JsonObject maze = Stored("LJCharLabyrinthGetInfoResultProtocol");
            switch (request)
            {
                case LJProtocolCode.LJCharLabyrinthBuyStepCmd:
                    int cost = Rows("PNumberSetting").Where(r => Int(r, "Num") <= Int(maze, "TodayBuyNum") + 1 && Int(r, "LabyrinthSpend") > 0)
                        .Select(r => Int(r, "LabyrinthSpend")).LastOrDefault();
                    if (!Pay((int)LJMoneyTypeEnum.Diamond, cost))
                    {
                        Refuse(LJDataConstCode.ERR_MONEY_NOT_ENOUGH);
                        return;
                    }
                    maze["DiamandStepTotal"] = Int(maze, "DiamandStepTotal") + GameMaster("DimandStepNum");
                    maze["TodayBuyNum"] = Int(maze, "TodayBuyNum") + 1;
                    result["DiamandStepTotal"] = maze["DiamandStepTotal"].DeepClone();
                    result["TodayBuyNum"] = maze["TodayBuyNum"].DeepClone();
                    Push(LJProtocolCode.LJCharChangeResultCmd, new JsonObject { ["Moneys"] = Moneys() });
                    break;
                case LJProtocolCode.LJCharLabyrinthResetCmd:
                    if (Int(maze, "TodayResetNum") >= GameMaster("LabyrinthResetNum"))
                    {
                        Refuse(LJDataConstCode.ERR_MAZE_NO_COUNT);
                        return;
                    }
                    maze["TodayResetNum"] = Int(maze, "TodayResetNum") + 1;
                    LeaveMaze(maze, 0);
                    result["ConfigId"] = 0;
                    result["TodayResetNum"] = maze["TodayResetNum"].DeepClone();
                    break;
                case LJProtocolCode.LJCharLabyrinthEnterCmd:
                    // the maze of that quality (its first row); one already under way goes on
                    int quality = EnumValue<LJQualityEnum>(req["Quality"]);
                    int configId = Rows("MysticCastle").Where(r => Int(r, "Quality") == quality).Select(r => Int(r, "Id")).DefaultIfEmpty(0).Min();
                    if (Int(maze, "ConfigId") != configId)
                    {
                        LeaveMaze(maze, configId);
                    }
                    result["ConfigId"] = configId;
                    result["PointId"] = Int(maze, "CurrentPointId");
                    result["FriendHeroInfo"] = string.Empty;
                    result["HeroInfos"] = string.Empty;
                    break;
                case LJProtocolCode.LJCharLabyrinthSweepCmd:
                    MazeSweep(maze, Int(req, "MapId"), result);
                    break;
                case LJProtocolCode.LJCharLabyrinthRemoveCmd:
                    MazeMove(maze, req, result);
                    break;
                case LJProtocolCode.LJCharLabyrinthFlashCmd:
                    // a flash to the entrance or a cell passed only
                    int flash = Int(req, "FlashPoint");
                    if (flash != 0 && !(maze["AlreadyPassPoints"] as JsonArray ?? new JsonArray()).Any(p => (int)p == flash))
                    {
                        Refuse(LJDataConstCode.ERR_MAZE_NOT_NEIGHBOUR);
                        return;
                    }
                    maze["CurrentPointId"] = flash;
                    result["CurrentPoint"] = flash;
                    break;
                case LJProtocolCode.LJCharLabyrinthWarEndCmd:
                    // the monsters of the cell stood on beaten: the cell is cleared, its coins given
                    int[] fought = MazeCells(Int(maze, "ConfigId")).FirstOrDefault(c => c[0] == Int(req, "PointId") && c[1] == 2 && c[0] == Int(maze, "CurrentPointId"));
                    bool won = req["FighteEndBase"] is JsonObject end && EnumValue<LJWarResult>(end["WarResult"]) == (int)LJWarResult.Success;
                    if (won && fought != null && !(maze["AlreadyPassPoints"] as JsonArray ?? new JsonArray()).Any(p => (int)p == fought[0]))
                    {
                        MazeClear(maze, fought);
                        JsonObject me = Stored("LJCharInfoResultProtocol");
                        me["MysticCastleCoin"] = Int(me, "MysticCastleCoin") + MazeCoins;
                    }
                    result["FightEndResult"] = new JsonObject { ["WarResult"] = (int)(won && fought != null ? LJWarResult.Success : LJWarResult.Fail) };
                    break;
                case LJProtocolCode.LJCharLabyrinthGetPassAwardCmd:
                    // every cell cleared: the maze is finished (it can be swept)
                    int map = Int(maze, "ConfigId");
                    if (MazeCells(map).Any(c => c[1] != 0 && !(maze["AlreadyPassPoints"] as JsonArray ?? new JsonArray()).Any(p => (int)p == c[0])))
                    {
                        Refuse(LJDataConstCode.ERR_MAZE_NO_COUNT);
                        return;
                    }
                    JsonArray maps = maze["AlreadyPassMaps"] as JsonArray ?? (JsonArray)(maze["AlreadyPassMaps"] = new JsonArray());
                    if (!maps.Any(m => (int)m == map))
                    {
                        maps.Add(map);
                    }
                    result["GoodsInfos"] = new JsonArray();
                    break;
                case LJProtocolCode.LJExpeditionInfoCmd:
                case LJProtocolCode.LJExpeditionResetCmd:
                case LJProtocolCode.LJExpeditionFightPrepareCmd:
                case LJProtocolCode.LJExpeditionFightEndCmd:
                case LJProtocolCode.LJExpeditionDrawRewardCmd:
                    Expedition(request, req, result, Stored("LJExpeditionInfoResultProtocol"));
                    break;
            }
        }

        /// <summary>
        /// The expedition: 15 stages, stage n against the seeded enemy (n - 1) modulo their count
        /// ("Expedition" Enemies, players as the arena's). The heroes' and the enemies' health
        /// (HeroInfos, EnemyHealth by stage) carries from fight to fight; a won stage's box waits
        /// in Rewards until claimed, once; a reset (Vip ExpeditionResetTimes a day) starts over.
        /// </summary>
        private void Expedition(LJProtocolCode request, JsonObject req, JsonObject result, JsonObject exp)
        {
            JsonArray enemies = Stored("Expedition")["Enemies"] as JsonArray ?? new JsonArray();
            Func<int, JsonObject> enemy = n => (JsonObject)enemies[(n - 1) % enemies.Count];
            JsonObject health = Stored("Expedition")["EnemyHealth"] as JsonObject ?? (JsonObject)(Stored("Expedition")["EnemyHealth"] = new JsonObject());
            int stage = Int(exp, "CurrentMission");
            switch (request)
            {
                case LJProtocolCode.LJExpeditionResetCmd:
                    if (Int(exp, "ResetTimes") >= Int(Row("Vip", Int(Stored("LJCharInfoResultProtocol"), "VipLevel")) ?? new Dictionary<string, string>(), "ExpeditionResetTimes"))
                    {
                        Refuse(LJDataConstCode.ERR_EXPEDITION_NO_RESET);
                        return;
                    }
                    exp["ResetTimes"] = Int(exp, "ResetTimes") + 1;
                    exp["CurrentMission"] = stage = 1;
                    exp["Rewards"] = new JsonArray();
                    exp["HeroInfos"] = new JsonArray();
                    health.Clear();
                    break;
                case LJProtocolCode.LJExpeditionFightPrepareCmd:
                    PvePrepare(req, result);
                    result["Challenger"] = WithHealth((string)result["Challenger"], exp["HeroInfos"] as JsonArray);
                    result["Accepter"] = WithHealth(ArenaWar(enemy(stage)), health[stage.ToString()] as JsonArray);
                    result["FightItems"] = new JsonArray();
                    return;
                case LJProtocolCode.LJExpeditionFightEndCmd:
                    JsonArray mine = exp["HeroInfos"] as JsonArray ?? (JsonArray)(exp["HeroInfos"] = new JsonArray());
                    foreach (JsonObject hero in (req["Challenger"] as JsonArray ?? new JsonArray()).OfType<JsonObject>())
                    {
                        JsonNode old = mine.FirstOrDefault(h => (int)h["Id"] == (int)hero["Id"]);
                        mine.Remove(old);
                        mine.Add(hero.DeepClone());
                    }
                    int fought = stage;
                    health[fought.ToString()] = (req["Accepter"] ?? new JsonArray()).DeepClone();
                    // the client reports a won fight by its rank (LJExpeditionBattle.OnEndBattle)
                    bool won = stage > 0 && EnumValue<LJWarRankEnum>(req["WarRank"]) >= (int)LJWarRankEnum.One;
                    if (won)
                    {
                        (exp["Rewards"] as JsonArray ?? (JsonArray)(exp["Rewards"] = new JsonArray())).Add(stage);
                        exp["CurrentMission"] = stage = stage < ExpeditionStages ? stage + 1 : 0;
                    }
                    result["WarResult"] = (int)(won ? LJWarResult.Success : LJWarResult.Fail);
                    result["CurrentMission"] = stage;
                    result["Challenger"] = mine.DeepClone();
                    result["Accepter"] = health[fought.ToString()].DeepClone();
                    result["CurEnemyCharInfo"] = stage > 0 ? WithHealth(ArenaWar(enemy(stage)), null) : string.Empty;
                    result["EnemyCharInfo"] = new JsonObject { [stage.ToString()] = (string)result["CurEnemyCharInfo"] };
                    result["CurEnemyIcon"] = stage > 0 ? (int)enemy(stage)["Icon"] : 0;
                    result["CurEnemyVip"] = 0;
                    return;
                case LJProtocolCode.LJExpeditionDrawRewardCmd:
                    JsonArray rewards = exp["Rewards"] as JsonArray ?? new JsonArray();
                    int mission = Int(req, "MissionId");
                    JsonNode box = rewards.FirstOrDefault(r => (int)r == mission);
                    if (box == null)
                    {
                        Refuse(LJDataConstCode.ERR_EXPEDITION_NO_BOX);
                        return;
                    }
                    rewards.Remove(box);
                    Dictionary<string, string> tab = Row("ExpeditionMission", mission) ?? new Dictionary<string, string>();
                    JsonObject info = Stored("LJCharInfoResultProtocol");
                    int gold = Int(tab, "GoldNumber") * Int(info, "Level");
                    info["Gold"] = Int(info, "Gold") + gold;
                    result["DrownItems"] = new JsonArray(new JsonObject { ["TypeEnum"] = (int)LJDropDownEnum.Gold, ["ConfigId"] = 0, ["Num"] = gold });
                    Push(LJProtocolCode.LJCharChangeResultCmd, new JsonObject { ["Moneys"] = Moneys() });
                    return;
            }
            exp["EnemyBaseInfos"] = new JsonArray(Enumerable.Range(1, ExpeditionStages).Select(n => (JsonNode)Cell("Hero", (int)enemy(n)["Heroes"][0]["HeroId"], "IconResId")).ToArray());
            exp["EnemyCharInfos"] = new JsonObject(Enumerable.Range(1, stage > 0 ? stage : ExpeditionStages)
                .Select(n => new KeyValuePair<string, JsonNode>(n.ToString(), WithHealth(ArenaWar(enemy(n)), health[n.ToString()] as JsonArray))));
            exp["CurEnemyIcon"] = stage > 0 ? (int)enemy(stage)["Icon"] : 0;
            exp["CurEnemyVip"] = 0;
            foreach (KeyValuePair<string, JsonNode> field in exp)
            {
                result[field.Key] = field.Value?.DeepClone();
            }
        }

        private const int ExpeditionStages = 15;

        /// <summary>
        /// A fighting side ("5#1#char#heroes#details#") with the health and energy its heroes have
        /// left (LJFighterInfo Id, CurHealth, CurEnergy); heroes not listed are fresh.
        /// </summary>
        private static string WithHealth(string war, JsonArray left)
        {
            string[] parts = war.Split('#');
            if (left == null || parts.Length < 4)
            {
                return war;
            }
            parts[3] = string.Join("&", parts[3].Split('&').Select(h =>
            {
                string[] f = h.Split('|');
                JsonNode info = left.FirstOrDefault(i => i["Id"] != null && ((int)i["Id"]).ToString() == f[0]);
                if (info != null && f.Length > 5)
                {
                    f[4] = ((int)info["CurHealth"]).ToString();
                    f[5] = ((int)info["CurEnergy"]).ToString();
                }
                return string.Join("|", f);
            }));
            return string.Join("#", parts);
        }

        /// <summary>
        /// The maze's cells: id, kind, x, y, stamina, mission or item.
        /// </summary>
        private List<int[]> MazeCells(int configId)
        {
            return Cell("MysticCastle", configId, "ExtraInfo").Split('|', StringSplitOptions.RemoveEmptyEntries)
                .Select(c => c.Split(',').Select(int.Parse).ToArray()).Where(c => c.Length > 5).ToList();
        }

        private static void LeaveMaze(JsonObject maze, int configId)
        {
            maze["ConfigId"] = configId;
            maze["CurrentPointId"] = 0;
            maze["AlreadyPassPoints"] = new JsonArray();
            maze["AlreadyFoundBoxNum"] = 0;
            maze["AlreadyFoundMonsterNum"] = 0;
        }

        private static int Int(Dictionary<string, string> row, string column)
        {
            int value;
            return row.ContainsKey(column) && int.TryParse(row[column], out value) ? value : 0;
        }

        /// <summary>
        /// Sweeps a finished maze: each cell not yet cleared is cleared at its stamina (all
        /// refused when short), a box gives its item, a monster team maze coins.
        /// </summary>
        private void MazeSweep(JsonObject maze, int mapId, JsonObject result)
        {
            JsonObject info = Stored("LJCharInfoResultProtocol");
            JsonArray passed = maze["AlreadyPassPoints"] as JsonArray ?? new JsonArray();
            bool current = Int(maze, "ConfigId") == mapId;
            List<int[]> cells = MazeCells(mapId).Where(c => c[1] != 0 && !(current && passed.Any(p => (int)p == c[0]))).ToList();
            int stamina = cells.Sum(c => c[4]);
            if (!(maze["AlreadyPassMaps"] as JsonArray ?? new JsonArray()).Any(m => (int)m == mapId) || Int(info, "CurStrength") < stamina)
            {
                Refuse(LJDataConstCode.ERR_SWEEP_NOT_ENOUGH);
                return;
            }
            info["CurStrength"] = Int(info, "CurStrength") - stamina;
            if (!current)
            {
                LeaveMaze(maze, mapId);
            }
            JsonObject bags = new JsonObject();
            JsonArray results = new JsonArray();
            foreach (int[] cell in cells)
            {
                JsonArray goods = new JsonArray();
                if (cell[1] == 1)
                {
                    ChangeBag(cell[5], 1, bags);
                    goods.Add(new JsonObject { ["TypeEnum"] = (int)LJDropDownEnum.Item, ["ConfigId"] = cell[5], ["Num"] = 1 });
                }
                else
                {
                    goods.Add(new JsonObject { ["TypeEnum"] = (int)LJDropDownEnum.MysticCastleCoin, ["ConfigId"] = 0, ["Num"] = MazeCoins });
                }
                MazeClear(maze, cell);
                results.Add(new JsonObject { ["CharExp"] = 0, ["Gold"] = 0, ["DrownItems"] = goods, ["MazePointID"] = cell[0] });
            }
            result["MapId"] = mapId;
            result["GoodsInfos"] = results;
            result["PassInfos"] = new JsonArray();
            Spend(LJMoneyTypeEnum.MysticCastleCoin, -MazeCoins * cells.Count(c => c[1] != 1));
            Push(LJProtocolCode.LJCharChangeResultCmd, new JsonObject { ["Moneys"] = Moneys(), ["ChangeBags"] = bags });
        }

        /// <summary>
        /// A step to a neighbouring cell (one apart on x or y) only. A cell not yet passed takes a
        /// step (the free ones first, then the bought ones) and its stamina, refused when short;
        /// its box gives its item, its monster team a fight: the fight's start as a PvE fight's,
        /// for the lineup asked, and the coins it gives when won (LJCharLabyrinthWarEndCmd).
        /// </summary>
        private void MazeMove(JsonObject maze, JsonObject req, JsonObject result)
        {
            List<int[]> cells = MazeCells(Int(maze, "ConfigId"));
            int[] from = cells.FirstOrDefault(c => c[0] == Int(maze, "CurrentPointId"));
            int[] to = cells.FirstOrDefault(c => c[0] == Int(req, "PointId"));
            if (from == null || to == null || Math.Abs(from[2] - to[2]) + Math.Abs(from[3] - to[3]) != 1)
            {
                Refuse(LJDataConstCode.ERR_MAZE_NOT_NEIGHBOUR);
                return;
            }
            JsonObject info = Stored("LJCharInfoResultProtocol");
            bool passed = (maze["AlreadyPassPoints"] as JsonArray ?? new JsonArray()).Any(p => (int)p == to[0]);
            string steps = Int(maze, "RemainFreeStepNum") > 0 ? "RemainFreeStepNum" : "DiamandStepTotal";
            if (!passed && (Int(maze, steps) <= 0 || Int(info, "CurStrength") < to[4]))
            {
                Refuse(LJDataConstCode.ERR_MAZE_NO_COUNT);
                return;
            }
            JsonArray goods = new JsonArray();
            JsonObject bags = new JsonObject();
            result["FightePrepareResult"] = null;
            if (!passed)
            {
                maze[steps] = Int(maze, steps) - 1;
                info["CurStrength"] = Int(info, "CurStrength") - to[4];
                if (to[1] == 2)
                {
                    JsonObject fight = new JsonObject();
                    PvePrepare(req["FightPrepareBase"] as JsonObject ?? new JsonObject(), fight);
                    result["FightePrepareResult"] = fight;
                    goods.Add(new JsonObject { ["TypeEnum"] = (int)LJDropDownEnum.MysticCastleCoin, ["ConfigId"] = 0, ["Num"] = MazeCoins });
                }
                else if (to[1] == 1)
                {
                    ChangeBag(to[5], 1, bags);
                    goods.Add(new JsonObject { ["TypeEnum"] = (int)LJDropDownEnum.Item, ["ConfigId"] = to[5], ["Num"] = 1 });
                    MazeClear(maze, to);
                }
                else
                {
                    (maze["AlreadyPassPoints"] as JsonArray ?? (JsonArray)(maze["AlreadyPassPoints"] = new JsonArray())).Add(to[0]);
                }
                Push(LJProtocolCode.LJCharChangeResultCmd, new JsonObject { ["Moneys"] = Moneys(), ["ChangeBags"] = bags });
            }
            maze["CurrentPointId"] = to[0];
            result["RemainFreeStepNum"] = Int(maze, "RemainFreeStepNum");
            result["DiamandStepTotal"] = Int(maze, "DiamandStepTotal");
            result["GoodsInfos"] = goods;
        }

        /// <summary>
        /// The maze coins a monster team gives.
        /// </summary>
        private const int MazeCoins = 10;

        private static void MazeClear(JsonObject maze, int[] cell)
        {
            JsonArray passed = maze["AlreadyPassPoints"] as JsonArray ?? (JsonArray)(maze["AlreadyPassPoints"] = new JsonArray());
            passed.Add(cell[0]);
            string found = cell[1] == 1 ? "AlreadyFoundBoxNum" : "AlreadyFoundMonsterNum";
            maze[found] = Int(maze, found) + 1;
        }
    }
}
