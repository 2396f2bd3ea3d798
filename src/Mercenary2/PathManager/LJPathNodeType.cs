/*
 * Path node kinds: Move is 0 and Fight is 1, by declaration order.
 */
using UnityEngine;
namespace Cymevel.Mercenary2.PathManager
{
    /// <summary>
    /// 路径管理的枚举
    /// </summary>
    public enum LJPathNodeType
    {
        Move,
        Fight
    }
}
