using System.Collections.Generic;
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.UI.Process
{
    /// <summary>
    /// One equipment or material of a forge chain as the equipment screens show it: what it is,
    /// how many are held and needed, and the gold forging it costs.
    /// </summary>
    public class SubEquipUIData
    {
        public int Id;
        public string Name;
        public string Desc;
        public string DBDesc;
        public int IconId;
        public byte Quality;
        public LJItemTypeEnum Type;
        public int Number;
        public int NeedNum;
        public uint Cost;
    }

    /// <summary>
    /// A story map that drops a material, and whether the player has passed it.
    /// </summary>
    public class DropMapInfo
    {
        public string Name;
        public string FullName;
        public bool IsPass;
    }

    /// <summary>
    /// Where the clicked material of a forge chain comes from: the maps that drop it, or the
    /// other ways (LJHeroGainDropType) when no map does.
    /// </summary>
    public class EquipTreeData
    {
        public List<DropMapInfo> maps = new List<DropMapInfo>();
        public List<int> dropTypes = new List<int>();
    }
}
