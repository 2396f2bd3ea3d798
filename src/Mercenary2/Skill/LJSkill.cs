// 游戏 技能实体

using UnityEngine;
using Cymevel.Mercenary2.Battle;
using Cymevel.Mercenary2.Entity;
using Cymevel.Mercenary2.Message;

namespace Cymevel.Mercenary2.Skill
{
    /// <summary>
    /// Has no fields or behaviour beyond its parameterless constructor.
    /// </summary>
    public class LJSkill
    {
        public LJSkill()
        {
        }

     
    }

}
