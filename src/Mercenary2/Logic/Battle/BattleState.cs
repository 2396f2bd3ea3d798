/*
 * Battle states valued 0 to 5 in declared order, with LOADING first and WIN last.
 */
using UnityEngine;

namespace Cymevel.Mercenary2.Logic.Battle
{
    /// <summary>
    /// 战斗状态
    /// </summary>
    public enum BattleState
    {
        LOADING,
        MOVE,
        BATTLE_READ,
        BATTLE,
        PLOT,
        WIN
    }
}
