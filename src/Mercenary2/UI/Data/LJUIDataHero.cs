/*
 * Holds the data that hero and upgrade screens read and write: skill entries, property rows,
 * skill-point state, and before/after values for star and quality upgrades. Two lazily created
 * singletons, LJUIDataHero and LJUIDataUpgrade, each replace their held instance once it reports
 * IsDispose, so every field goes back to its initializer on the next Instance read. The hero
 * singleton fills a quality-to-grade table when it is created, and GetGradeByQuality reads from
 * that table.
 */
using Cymevel.Mercenary2.Data;
using Cymevel.MercenarySoldier2.Protocols;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Cymevel.Mercenary2.UI.Data
{
    /// <summary>
    /// Property bag for one skill row; nothing here computes or checks the level, cost or the three
    /// flags below, so whoever fills it must keep them consistent.
    /// </summary>
    public class HeroSkill
    {   
        public string Name { get; set; }        
	    public int    Level { get; set; }       
	    public int    NextLevelCost { get; set; }       
	    public int    SkillIconId { get; set; }
		public int id { get; set; }
		public string skillDesc { get; set; }
		public string minuteDesc { get; set; }

		public bool QualityEnough { get; set; }
		public bool TeamLevelEnough { get; set; }
		public bool SkillIsMax { get; set; }
    }

    public class HeroProperty
    {
        public string Name { get; set; }
        public string Value { get; set; }
		public string AddVal { get; set; }
    }

	public class SkillPoint
	{
		public bool findSkillTab = false;
		/// <summary>
		/// LeftPoint and TotalPoint are bytes, so values wrap past 255 if callers do unchecked
		/// arithmetic on them.
		/// </summary>
		public byte LeftPoint { get; set; }
		public byte TotalPoint { get; set; }
		public DateTime? RecoveryTime { get; set; }
		public byte SkillRecoveryDelta { get; set; }
		public byte SkillRecoveryPoint { get; set; }
		//记录每次请求返回的时刻
		public DateTime baseTime { get; set; }
		//记录每次再次购买所需水晶数
		public byte buySkillCost { get; set; }
		//记录每天购买技能点次数
		public byte buySkillTimeTab { get; set; }
	}

	public class LJUIDataHero : LJUIData
    {
        /// <summary>
        /// These are const, so their values are copied into any assembly that uses them; changing
        /// one needs those assemblies rebuilt too.
        /// </summary>
        public const byte heroMaxQuality = 15;
        public const byte heroStar = 5;
		public const byte heroStarDotCount = 10;
        public const byte equipCount = 6;
        public const byte equipStar = 5;
        public const byte skillCount = 4;

		public bool isBuffTips = false;
		public int addedPoint = 0;	//加血技点数
		public bool isShowShortCut = false;
		public bool isPlayAddSkillSound = false;

		/// <summary>
		/// These const strings are plain string keys; this file never compares against them.
		/// </summary>
		public const string CanComposeEquip = "CanComposeEquip";
		public const string CanEquip = "CanEquip";
		public const string NoneEquip = "NoneEquip";
		public const string NoEquip = "NoEquip";
		public string Commentcontent;

        /// <summary>
        /// Public and writable, so code that assigns it directly bypasses the quality table fill in
        /// Instance.
        /// </summary>
        public static LJUIDataHero handler = null;
        public static LJUIDataHero Instance
        {
            get 
            {                
                // Dropping a disposed instance makes the next read build a fresh one with default
                // fields and a refilled table.
                if (handler != null && handler.IsDispose)
                {
                    handler = null;
                }
                if (handler == null)
                {                    
                    // Built only here, so a LJUIDataHero made with new elsewhere has an empty
                    // qualityGrade and every GetGradeByQuality call on it throws.
                    handler = new LJUIDataHero();

					// Fifteen qualities are mapped; Add throws on a duplicate key, so each quality
					// may appear once, e.g. Blue3 gives 2 and Purple gives 0.
					handler.qualityGrade.Add(QualityEnum.White, (byte)0);
					handler.qualityGrade.Add(QualityEnum.GreenPlus, (byte)0);
					handler.qualityGrade.Add(QualityEnum.GreenPlusPlus, (byte)1);
					handler.qualityGrade.Add(QualityEnum.GreenPlusPlusPlus, (byte)2);
					handler.qualityGrade.Add(QualityEnum.Green, (byte)0);
					handler.qualityGrade.Add(QualityEnum.Blue, (byte)1);
					handler.qualityGrade.Add(QualityEnum.Blue1, (byte)0);
					handler.qualityGrade.Add(QualityEnum.Blue2, (byte)1);
					handler.qualityGrade.Add(QualityEnum.Blue3, (byte)2);
					handler.qualityGrade.Add(QualityEnum.Blue4, (byte)3);
					handler.qualityGrade.Add(QualityEnum.Purple, (byte)0);
					handler.qualityGrade.Add(QualityEnum.Purple1, (byte)1);
					handler.qualityGrade.Add(QualityEnum.Purple2, (byte)2);
					handler.qualityGrade.Add(QualityEnum.Purple3, (byte)3);
					handler.qualityGrade.Add(QualityEnum.Orange, (byte)4);
                }
                return handler;
            }
        }

        public Dictionary<SkillTypeEnum, HeroSkill> skills = new Dictionary<SkillTypeEnum, HeroSkill>();
        public List<HeroProperty> property = new List<HeroProperty>();
        public string curHeroDesc = string.Empty;
        public LJDtHero heroInfo;
        public SkillTypeEnum LevelUpSkillType = SkillTypeEnum.None;
        public bool isHeroUpGrade = false;
        public bool isHeroStarUp = false;
        public bool isEquipChange = false;
        public SkillTypeEnum skillTipType = SkillTypeEnum.None;
        public Vector3 skillTipsLocation;
        public Vector3 skillTipsOffset;
        public bool skillTipsPanelShow = false;
		public int HeroId;
		public string CommentId;
		/// <summary>
		/// Starts at -1 rather than 0.
		/// </summary>
		public int ClickEquipPos = -1;
		public bool TipsOnRight = true;
        /// <summary>
        /// Filled only by the Instance getter above; nothing in this file removes entries.
        /// </summary>
        private Dictionary<QualityEnum, byte> qualityGrade = new Dictionary<QualityEnum, byte>();

        public byte GetGradeByQuality(QualityEnum quality)
        {
            // The indexer throws KeyNotFoundException for any QualityEnum value not among the
            // fifteen added in Instance.
            return qualityGrade[quality];
        }

        public HelpType Help { get; set; }
        public DateTime? nowCDSkillTime { get; set; }
        /// <summary>
        /// nowSkillLevel and buySkillTime both start at -1 rather than 0.
        /// </summary>
        public int nowSkillLevel = -1;
        public string buffDesc = string.Empty;
        public HeroSkill skillInfo { get; set; }
		public int buySkillTime = -1;

        public SkillPoint PlayerSP { get; set; }
        public bool CurHeroCanUpQuality { get; set; }

		public AddFriendUse addFriend = new AddFriendUse();
		public class AddFriendUse
		{
			public string CharId;
			public string Name;
			public bool IsVip;
			public int Level;
			public int IconId;
		}
    }    


    #region 英雄升级突破

    /// <summary>
    /// Before, After and Change values per stat are stored as given; nothing here derives Change
    /// from the other two.
    /// </summary>
    public class UpgradeStarProperty
    {
        public bool IsMaxStar;
        public bool IsCanUpgradeStar;

        public float BeforeGrowStr;
        public float AfterGrowStr;
        public float ChangeStr;

        public float BeforeGrowInt;
        public float AfterGrowInt;
        public float ChangeInt;

        public float BeforeGrowAgi;
        public float AfterGrowAgi;
        public float ChangeAgi;
    }

    public class UpgradeQualityProperty
    {
        public bool IsMaxQuality;
        public bool IsCanUpgradeQuality;

        public int BeforeHp;
        public int AfterHp;

        public int BeforeFightPower;
        public int AfterFightPower;

        public int Quality;

        /// <summary>
        /// NewSkill and NextSkill are references left null until a caller assigns them.
        /// </summary>
        public LJDtSkillTab NewSkill;
        public LJDtSkillTab NextSkill;
    }

    #endregion

    #region 合体魔法与合成道具

    public class AttachMagicReturnItemInfo
    {
        public int ItemID { get; set; }
        public int Num { get; set; }
        public LJItemTypeEnum ItemType { get; set; }
    }
    #endregion

    public class LJUIDataUpgrade : LJUIData
    {
        /// <summary>
        /// Private, unlike the hero singleton's field, so Instance is the only way to reach it.
        /// </summary>
        private static LJUIDataUpgrade _handler = null;

        public UpgradeStarProperty UpgradeStarProperty;
        public UpgradeQualityProperty UpgradeQualityProperty;
        public List<AttachMagicReturnItemInfo> returnItems { get; set; }

        public static LJUIDataUpgrade Instance
        {
            get
            {
                if (_handler != null && _handler.IsDispose)
                {
                    _handler = null;
                }
                if (_handler == null)
                {
                    _handler = new LJUIDataUpgrade();
                    // Both property objects are created with the singleton so callers can set
                    // their fields without a null check; returnItems is not created and stays null
                    // until assigned.
                    _handler.UpgradeQualityProperty = new UpgradeQualityProperty();
                    _handler.UpgradeStarProperty = new UpgradeStarProperty();
                }
                return _handler;
            }
        }

    }

}
