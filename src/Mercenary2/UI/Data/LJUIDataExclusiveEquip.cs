/*
 * Holds shared selection and battle state for the exclusive equipment screens as a lazily created
 * singleton. It stores each clicked hero, equipment, technique book, combining material and
 * plunder fragment as an ID, an untyped object and, for some, an image. It also keeps plunder and
 * auto-fight flags, per-fragment robbable lists, and enums that record which screen to return to
 * and which sub-panels were open. LJUILogicCombiningPlunderChip resets three of the click IDs to 0
 * when it closes the exclusive equipment UI.
 */
using System;
using System.Collections.Generic;
using Cymevel.MercenarySoldier2.Protocols;
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.UI.Show.Widget;

namespace Cymevel.Mercenary2.UI.Data
{
    public class LJUIDataExclusiveEquip : LJUIData
    {

        public static LJUIDataExclusiveEquip handler = null;
        /// <summary>
        /// Unlike the tip singletons, handler is public, so other code can assign or clear it
        /// directly. A disposed instance is replaced with a new one on the next access.
        /// </summary>
        public static LJUIDataExclusiveEquip Instance { get { if (null != handler && handler.IsDispose) handler = null; if (null == handler) handler = new LJUIDataExclusiveEquip(); return handler; } }

        public int clickHeroId;
        /// <summary>
        /// Stored as object, so readers must cast it to whatever type the writer stored.
        /// </summary>
        public object clickHero;

        public LJUIImage clickHeroBlack;

        public int clickHeroEquipId;

        public object clickHeroEquip;

        public LJUIImage clickHeroEquipBlack;


        /// <summary>
        /// 点击的装备技法ID
        /// </summary>
        public int clickHeroEquipBookId;
        /// <summary>
        /// 点击的装备技法对象
        /// </summary>
        public object clickHeroEquipBook;

        public LJUIImage clickHeroEquipBookBlack;

        /// <summary>
        /// 点击合成材料ID
        /// </summary>
        public int clickCombiningMaterialId;
        /// <summary>
        /// 点击合成材料对象
        /// </summary>
        public object clickCombiningMaterial;


        /// <summary>
        /// 掠夺碎片ID
        /// </summary>
        public int clickMaterialFragmentId;
        /// <summary>
        /// 掠夺信息对象
        /// </summary>
        public object clickMaterialFragment;

        public string CharId;
        public int CharRank;
        public int Index;

        public int MaterialChipId;
        public bool IsAutoWar;
        public bool IsAutoWarUI;
        public LJFightPrepareBase FightPrepareBase;
        //回放战斗时候的索引
        public int RePlayFightIndex;

        public bool openInCity;
        public bool autoFight;

        public LJPlunderInfo PlunderMyInfo;

        public DateTime RefreshPlunderPlayerTime;

        /// <summary>
        /// One cached robbable list for a single material fragment, along with the time it was
        /// fetched and a Refresh flag.
        /// </summary>
        public class PlunderRobable
        {
            public List<LJRobableInfo> RobableInfos { get; set; }

            public int MaterialFragmentID;

            public DateTime RefreshTime;

            public bool Refresh;
        }

        /// <summary>
        /// Keyed by int; the value type carries its own MaterialFragmentID.
        /// </summary>
        public Dictionary<int, PlunderRobable> RobableInfos;
        public List<ExclusiveUIRecord> UIRecord;
        /// <summary>
        /// Values start at 0 and increase in declaration order: Engrave 0, Upgrade 1, Material 2,
        /// Hero 3.
        /// </summary>
        public enum ExclusiveBackPath
        {
            Engrave = 0,
            Upgrade,
            Material,
            Hero,
        }
        public ExclusiveBackPath backPath;

        /// <summary>
        /// Left-side entries come first (0–2), then right-side entries (3–6). UIRecord keeps a list
        /// of these values.
        /// </summary>
        public enum ExclusiveUIRecord
        {
            LeftHeroList = 0,
            LeftMaterial,
            LeftEquipBook,
            RightEngrave,
            RightUpgrade,
            RightCombibing,
            RightHandBook,
        }

        public LJUIDataExclusiveEquip()
        {
        }

    }
}
