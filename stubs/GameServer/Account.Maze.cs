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
    /// ("id,kind,x,y,stamina,team or item|...": kind 0 nothing, 1 a box of that item, 2 that
    /// monster team); two cells are neighbours one step apart on x or y. Buying steps costs the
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
                case LJProtocolCode.LJCharLabyrinthSweepCmd:
                    MazeSweep(maze, Int(req, "MapId"), result);
                    break;
            }
        }

        /// <summary>
        /// The maze's cells: id, kind, x, y, stamina, team or item.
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
            Push(LJProtocolCode.LJCharChangeResultCmd, new JsonObject { ["Moneys"] = Moneys(), ["ChangeBags"] = bags });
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
