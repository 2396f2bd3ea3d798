using UnityEngine;

namespace Cymevel.Mercenary2.Logic.Battle
{
    /// <summary>
    /// 有人物可以使用技能时发射的事件的事件处理者
    /// </summary>
    public delegate void FighterCanUseSkillDelegate(int index);
}
