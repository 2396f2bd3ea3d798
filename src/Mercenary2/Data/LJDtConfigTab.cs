/*
 * Base for config rows; Key is the value LJDtConfig indexes rows by and rejects duplicates of.
 */
using System.Xml.Serialization;
using UnityEngine;
using Cymevel.Mercenary2.Entity.Config;
using Cymevel.Mercenary2.Entity;

namespace Cymevel.Mercenary2.Data
{
    /// <summary>
    /// 配置数据条目基类，一条数据记录对应一个配置条目
    /// </summary>
    public abstract class LJDtConfigTab
    {
        public abstract int Key { get; }
    }
}
