using System;
using System.Collections.Generic;
using Cymevel.MercenarySoldier2.Protocols;
using UnityEngine;

namespace Cymevel.Mercenary2.Logic.Battle
{
    /// <summary>
    /// The cells of a dungeon maze.
    /// </summary>
    public class LJMazeBuild
    {
        public GameCellInfo[] GameCellInfos = new GameCellInfo[0];

        /// <summary>
        /// Distance between two neighbouring cells on the maze map.
        /// </summary>
        private const float CellSize = 4f;

        /// <summary>
        /// Builds the cells of a maze row's ExtraInfo ("id,kind,x,y,stamina,..."; shorter entries
        /// are no cells), each with its object MiniCell&lt;id&gt; under root, hidden until reached or
        /// next to a cell reached. A cell's parent is the neighbour it is first reached from,
        /// walking out from cell 0.
        /// </summary>
        public void BuildCells(List<List<int>> extraInfo, List<int> passed, Transform root)
        {
            List<GameCellInfo> cells = new List<GameCellInfo>();
            foreach (List<int> info in extraInfo)
            {
                if (info.Count <= 5)
                {
                    continue;
                }
                GameCellInfo cell = new GameCellInfo();
                cell.CellID = info[0];
                cell.X = info[2];
                cell.Y = info[3];
                cell.IsPassed = passed.Contains(cell.CellID);
                cell.CellObject = new GameObject("MiniCell" + cell.CellID);
                cell.CellObject.transform.parent = root;
                cell.CellObject.transform.localPosition = new Vector3(cell.X * CellSize, 0, cell.Y * CellSize);
                cell.CellObject.AddComponent<BoxCollider>();
                cell.CellObject.AddComponent<LJBhvMazeCell>().CellID = cell.CellID;
                cell.CellObject.SetActive(false);
                cells.Add(cell);
            }
            GameCellInfos = cells.ToArray();

            List<GameCellInfo> reached = cells.FindAll(c => c.CellID == 0);
            for (int i = 0; i < reached.Count; i++)
            {
                foreach (LJMazeDirection direction in Enum.GetValues(typeof(LJMazeDirection)))
                {
                    GameCellInfo next = GetNextCell(reached[i], direction);
                    if (next != null && next.CellID != 0 && next.Parent == null)
                    {
                        next.Parent = reached[i];
                        reached.Add(next);
                    }
                }
            }
        }

        /// <summary>
        /// Shows a cell and the cells next to it on the map.
        /// </summary>
        public void ClipCells(GameCellInfo cell)
        {
            cell.CellObject.SetActive(true);
            foreach (LJMazeDirection direction in Enum.GetValues(typeof(LJMazeDirection)))
            {
                GameCellInfo next = GetNextCell(cell, direction);
                if (next != null)
                {
                    next.CellObject.SetActive(true);
                }
            }
        }

        /// <summary>
        /// The direction of a step by dirX columns and dirY rows (columns first).
        /// </summary>
        public LJMazeDirection GetDirection(int dirX, int dirY)
        {
            if (dirX > 0)
            {
                return LJMazeDirection.Right;
            }
            if (dirX < 0)
            {
                return LJMazeDirection.Left;
            }
            return dirY > 0 ? LJMazeDirection.Up : LJMazeDirection.Down;
        }

        /// <summary>
        /// The cell one step from cell in a direction (Up is +Y, Right is +X); null at the edge.
        /// </summary>
        public GameCellInfo GetNextCell(GameCellInfo cell, LJMazeDirection direction)
        {
            int x = cell.X;
            int y = cell.Y;
            switch (direction)
            {
                case LJMazeDirection.Up: y++; break;
                case LJMazeDirection.Down: y--; break;
                case LJMazeDirection.Left: x--; break;
                case LJMazeDirection.Right: x++; break;
            }
            foreach (GameCellInfo next in GameCellInfos)
            {
                if (next != null && next.X == x && next.Y == y)
                {
                    return next;
                }
            }
            return null;
        }
    }
}
