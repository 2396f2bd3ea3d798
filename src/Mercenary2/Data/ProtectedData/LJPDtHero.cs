/*
 * Builds one hero's client-side data from a server hero record and works out its attributes and
 * fight power. The full Prepare copies the record, asks the data system for ten configuration
 * tables and the player record, and once the nine tables it caches and the player record have all
 * arrived it builds the equipment slots and skills. Equipment readiness sets bit 0 of a flag and
 * skill readiness sets bit 1. When both are set, the player's bag is fetched, each unequipped slot
 * is marked equippable, craftable or missing, and bit 2 is set; that runs the attribute
 * calculation and then the caller's callback. Two lighter Prepare overloads skip the queries: one
 * copies only the record and skills, and the other also takes server-computed totals and marks the
 * hero ready at once. ReCheckEquips repeats the slot check on demand, and ToHeroInfo turns the
 * hero back into a protocol record.
 */
using System;
using System.Collections.Generic;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Utils;
using LJData = Cymevel.Mercenary2.Data.LJData;

namespace Cymevel.Mercenary2.Data.ProtectedData
{
    using Protocols = Cymevel.MercenarySoldier2.Protocols;

    /// <summary>
    /// 英雄
    /// </summary>
    public class LJPDtHero : LJDtHero
    {
        /// <summary>
        /// 是否机器人形象
        /// </summary>
        public bool IsRobot;

        /// <summary>
        /// 名称
        /// </summary>
        public string charName;

        /// <summary>
        /// 唯一ID
        /// </summary>
        public string charID;

        /// <summary>
        /// 英雄配置表数据缓存
        /// </summary>
        private LJDtHeroCfg heroCfg;

        /// <summary>
        /// 英雄等级数据缓存
        /// </summary>
        private LJDtHeroLevelCfg heroLevelCfg;

        /// <summary>
        /// 技能配置数据缓存
        /// </summary>
        private LJDtSkillCfg skillCfg;

        /// <summary>
        /// 装备配置数据缓存
        /// </summary>
        private LJDtEquipCfg equipCfg;

        /// <summary>
        /// 提升品质划星星的需求碎片个数缓存
        /// </summary>
        private LJDtPNumberSettingCfg numberCfg;

        /// <summary>
        /// 物品缓存
        /// </summary>
        private LJDtPItemCfg itemCfg;

        /// <summary>
        /// 表达式缓存
        /// </summary>
        private LJDtCalculateCfg calculateCfg;

        /// <summary>
        /// 游戏功能主界面缓存
        /// </summary>
        private LJDtGameMasterCfg gameMasterCfg;

        /// <summary>
        /// 功能开启界面缓存
        /// </summary>
        private LJDtFunctionOpenCfg funCfg;

        /// <summary>
        /// 玩家缓存
        /// </summary>
        private LJDtPlayerMe _playerMe;

        /// <summary>
        /// 初始化构造函数
        /// </summary>
        public LJPDtHero()
        {
            // attrs gets an entry for every AttrEnum value, so later code can add to any attribute
            // id without a missing-key check; curAddAttrs stays empty until CaculateAttributes
            // fills it.
            attrs = new Dictionary<ushort, float>();
            curAddAttrs = new Dictionary<ushort, float>();
            Array enumArr = Enum.GetValues(typeof(AttrEnum));
            // The foreach unboxes each boxed enum value straight to ushort, which only works while
            // AttrEnum's underlying type is ushort.
            foreach (ushort item in enumArr)
            {
                attrs[item] = 0;
            }
        }

        /// <summary>
        /// 本英雄是否已经准备好
        /// </summary>
        public bool Prepared
        {
            get
            {
                // Bit 0 is set by OnEquipPrepared, bit 1 by OnSkillPrepared and bit 2 by
                // OnGetBagData, so the value 7 also means the bag check has finished, not only
                // equipment and skills.
                return preparedFlag == (1 << 0 | 1 << 1 | 1 << 2);    // 装备和技能都准备好后即为准备好
            }
        }

        /// <summary>
        /// 准备数据的标记（二进制，包括装备和技能标记）
        /// </summary>
        private byte preparedFlag;

        /// <summary>
        /// 准备的标记
        /// </summary>
        private byte PreparedFlag
        {
            get { return preparedFlag; }
            // The bit updates elsewhere go through this setter, which reacts to the combined value
            // after the OR: 3 starts the bag query, 7 runs the calculation and the callback, and
            // any other value just waits. Writing preparedFlag directly, as the Prepare overloads
            // do, skips both reactions.
            set 
            {
                preparedFlag = value;
                // 背包数据准备完成后才获取英雄详情
                if(preparedFlag == (1 << 0 | 1 << 1))
                {
                    // The bag reply goes to OnGetBagData, which sets bit 2 and so comes back into
                    // this setter with the value 7.
                    LJGame.Instance.SendMessage(this, MsgTarget.Data, new Mercenary2.Message.LJMsgDtQuery(
                        (int)LJDataGlobal.IdDtPlayerMe, OnGetBagData, new LJDtPlayerMe.QPBag()));
                }
                else if (Prepared)
                {
                    // 计算属性
                    CaculateAttributes();

                    // 回调客户处理函数
                    if (handler != null) handler();
                }
            }
        }

        /// <summary>
        /// 数据准备完成后的处理函数
        /// </summary>
        protected DataPreparedHandler handler;

        /// <summary>
        /// 英雄数据信息
        /// </summary>
        protected Protocols.LJHeroInfo info;

        /// <summary>
        /// 等待数据准备完成后自动初始化
        /// </summary>
        /// <param name="info">想要初始化的英雄数据信息</param>
        /// <param name="handler">初始化数据准备好后的回调函数</param>
        public void Prepare(Protocols.LJHeroInfo info, DataPreparedHandler handler)
        {
            // Resetting preparedFlag to 0 lets a hero object be prepared again. The eleven queries
            // below all reply to OnHeroCfgQueried, which does nothing until every reply it needs
            // is cached, so the order of the replies does not matter.
            this.info = info;
            this.handler = handler;
            preparedFlag = 0;

            Id = (ushort)info.HeroId;
            // Quality and Star are converted through byte, so the numeric value is kept across the
            // protocol and client enum types.
            Quality = (QualityEnum)(byte)info.Quality;
            Star = (StarEnum)(byte)info.Star;
            Level = (ushort)info.Level;
            // Both fight power values start at 0 and are only filled in by CaculateAttributes once
            // preparation completes.
            FightPower = 0;
            FightPowerWithoutFumo = 0;

            Exp = (uint)info.Exp;
            StarPiece = info.StarPiece;
            // A record without exclusive info counts as no exclusive equipment and engrave level
            // 0, so the engraving loop in CaculateAttributes adds nothing for it.
            if (info.ExclusiveInfo != null)
            {
                EquipmentQuality = info.ExclusiveInfo.EquipEnum;
                EngraveLevel = info.ExclusiveInfo.StrengthRank;
            }
            else
            {
                EquipmentQuality = Protocols.LJEquipmentEnum.None;
                EngraveLevel = 0;
            }

            // Only the stand position comes from the UI helper's hero row here; Tab itself is set
            // later from the queried hero table in OnHeroCfgQueried.
            StandPosition = UI.Utils.LJUIUtils.Instance.GetHeroTab(Id).StandPosition;

            AlreadyActiveContacts = info.AlreadyActiveContacts;

            // 查询英雄配置表
            LJGame.Instance.SendMessage(this, MsgTarget.Data,
                new Message.LJMsgDtQuery(LJDataGlobal.IdDtCfgHero, OnHeroCfgQueried, new LJData.QPAll()));

            // 查询英雄等级经验配置表
            LJGame.Instance.SendMessage(this, MsgTarget.Data,
                new Message.LJMsgDtQuery(LJDataGlobal.IdDtCfgHeroLevel, OnHeroCfgQueried, new LJData.QPAll()));

            // 查询装备配置表
            LJGame.Instance.SendMessage(this, MsgTarget.Data,
                new Message.LJMsgDtQuery(LJDataGlobal.IdDtCfgEquipment, OnHeroCfgQueried, new LJData.QPAll()));

            // 查询技能配置表
            LJGame.Instance.SendMessage(this, MsgTarget.Data,
                new Message.LJMsgDtQuery(LJDataGlobal.IdDtCfgSkill, OnHeroCfgQueried, new LJData.QPAll()));

            // 查询提升品质划星星的需求碎片个数数据
            LJGame.Instance.SendMessage(this, MsgTarget.Data,
                new Message.LJMsgDtQuery(LJDataGlobal.IdDtCfgNumber, OnHeroCfgQueried, new LJData.QPAll()));

            // 查询物品配置表数据
            LJGame.Instance.SendMessage(this, MsgTarget.Data,
                new Message.LJMsgDtQuery(LJDataGlobal.IdDtCfgItem, OnHeroCfgQueried, new LJData.QPAll()));

            // 查询物品配置表数据 公式英雄属性加成
            LJGame.Instance.SendMessage(this, MsgTarget.Data,
                new Message.LJMsgDtQuery(LJDataGlobal.IdDtCfgCalculate, OnHeroCfgQueried, new LJData.QPAll()));

            // 请求游戏功能主界面表
            LJGame.Instance.SendMessage(this, MsgTarget.Data,
                new Message.LJMsgDtQuery(LJDataGlobal.IdDtCfgGameMaster, OnHeroCfgQueried, new LJData.QPAll()));

            // 请求游戏功能界面表
            LJGame.Instance.SendMessage(this, MsgTarget.Data,
                new Message.LJMsgDtQuery(LJDataGlobal.IdDtCfgFunctionOpen, OnHeroCfgQueried, new LJData.QPAll()));

            // 请求英雄伙伴配置表
            LJGame.Instance.SendMessage(this, MsgTarget.Data,
                new Message.LJMsgDtQuery(LJDataGlobal.IdDtCfgHeroContacts, OnHeroCfgQueried, new LJData.QPAll()));

            // 背包数据缓存，背包数据为常驻数据，可直接开始准备
            LJGame.Instance.SendMessage(this, MsgTarget.Data, 
                new Message.LJMsgDtQuery(LJDataGlobal.IdDtPlayerMe, OnHeroCfgQueried, new LJDtPlayer.QPBase()));
        }
       
        /// <summary>
        /// 只初始化英雄数据信息，不牵扯到单局内的数据初始化
        /// </summary>
        /// <param name="info"></param>
        public void Prepare(Protocols.LJHeroInfo info)
        {
            // This overload sends no queries and touches neither preparedFlag nor handler, so
            // Prepared keeps its current value and no equipment slots or attributes are built.
            this.info = info;
          
            Id = (ushort)info.HeroId;
            Quality = (QualityEnum)(byte)info.Quality;
            Star = (StarEnum)(byte)info.Star;
            Level = (ushort)info.Level;
            FightPower = 0;
            FightPowerWithoutFumo = 0;

            Exp = (uint)info.Exp;
            StarPiece = info.StarPiece;
            if (info.ExclusiveInfo != null)
            {
                EquipmentQuality = info.ExclusiveInfo.EquipEnum;
                EngraveLevel = info.ExclusiveInfo.StrengthRank;
            }
            else
            {
                EquipmentQuality = Protocols.LJEquipmentEnum.None;
                EngraveLevel = 0;
            }

            // Unlike the full Prepare, Tab comes straight from the UI helper's hero row, so it can
            // be used as soon as this method returns.
            Tab = UI.Utils.LJUIUtils.Instance.GetHeroTab(Id);

            // Skills come only from the server record, with no quality-based defaults, and each is
            // prepared without a callback; a key that is neither a SkillTypeEnum name nor a number
            // makes Enum.Parse throw.
            skills = new Dictionary<SkillTypeEnum, LJPDtSkill>();
            if (info.SkillInfos != null && info.SkillInfos.Count > 0)
            {
                foreach (var item in info.SkillInfos)
                {
                    LJPDtSkill skill = new LJPDtSkill();
                    skills[(SkillTypeEnum)Enum.Parse(typeof(SkillTypeEnum), item.Key)] = skill;
                    skill.Prepare(item.Value, null);
                }
            }

            StandPosition = UI.Utils.LJUIUtils.Instance.GetHeroTab(Id).StandPosition;
        }

        /// <summary>
        /// 用服务器算好的属性初始化：英雄表行、技能和最终属性当即可用，不再查表计算
        /// </summary>
        /// <param name="info">英雄数据信息</param>
        /// <param name="living">服务器随战斗方发来的英雄（属性合计、血量、怒气）</param>
        public void Prepare(Protocols.LJHeroInfo info, MercenarySoldier2.Domain.LJGameLivingAbstarct living)
        {
            // The lightweight overload runs first so that Tab and skills exist before the totals
            // are copied; the attack range is taken only when the UI helper found a hero row.
            Prepare(info);
            if (Tab != null)
            {
                AttackRange = Tab.AttackRange;
            }
            // Each total is copied one to one from the server's living object; the two sputtering
            // totals are read from its Spurt fields.
            StrengthTotal = living.StrengthTotal;
            AgilityTotal = living.AgilityTotal;
            IntelligenceTotal = living.IntelligenceTotal;
            HealthTotal = living.HealthTotal;
            PhyAttactTotal = living.PhyAttactTotal;
            PhyArmorTotal = living.PhyArmorTotal;
            PhyCriticalTotal = living.PhyCriticalTotal;
            ManaAttactTotal = living.ManaAttactTotal;
            ManaResistancesTotal = living.ManaResistancesTotal;
            ManaCriticalTotal = living.ManaCriticalTotal;
            EnergyRecoveryTotal = living.EnergyRecoveryTotal;
            HealthRecoveryTotal = living.HealthRecoveryTotal;
            AttachSpeedTotal = living.AttachSpeedTotal;
            DecPhyArmorTotal = living.DecPhyArmorTotal;
            DecManaResistancesTotal = living.DecManaResistancesTotal;
            SuckBloodRatioTotal = living.SuckBloodRatioTotal;
            SuckBloodNumberTotal = living.SuckBloodNumberTotal;
            CriticalDamageTotal = living.CriticalDamageTotal;
            PhyHitTotal = living.PhyHitTotal;
            ManaHitTotal = living.ManaHitTotal;
            ManaDodgeTotal = living.ManaDodgeTotal;
            MoveSpeedTotal = living.MoveSpeedTotal;
            PhyDodgeTotal = living.PhyDodgeTotal;
            HealEffectTotal = living.HealEffectTotal;
            SputteringRatioTotal = living.SpurtRatioTotal;
            SputteringRangeTotal = living.SpurtRangeTotal;
            EnergyExtraTotal = living.EnergyExtraTotal;
            LinkDamageRatioTotal = living.LinkDamageRatioTotal;
            ReflectRateTotal = living.ReflectRateTotal;
            ReflectRatioTotal = living.ReflectRatioTotal;
            BlockNumberTotal = living.BlockNumberTotal;
            BlockPhyTotal = living.BlockPhyTotal;
            BlockPhyRateTotal = living.BlockPhyRateTotal;
            BlockPhyRatioTotal = living.BlockPhyRatioTotal;
            BlockManaTotal = living.BlockManaTotal;
            BlockManaRateTotal = living.BlockManaRateTotal;
            BlockManaRatioTotal = living.BlockManaRatioTotal;
            ReboundRateTotal = living.ReboundRateTotal;
            ReboundRatioTotal = living.ReboundRatioTotal;
            ControlledTotal = living.ControlledTotal;
            SilenceTotal = living.SilenceTotal;
            ForceMoveTotal = living.ForceMoveTotal;
            DisableAttackTotal = living.DisableAttackTotal;
            // The server sends the hero's current health and energy with the totals.
            Hp = (LogicBattleTool.Math.FightNumber)living.CurHealth;
            Ep = (LogicBattleTool.Math.FightNumber)living.CurEnergyPoint;
            IsRebirth = living.IsReborn;
            // Only FightPower is taken from the server; FightPowerWithoutFumo stays at the 0 that
            // Prepare(info) set.
            FightPower = living.CurFightValue;
            // Nothing is left to query, so the hero is ready now (the flag is set directly: the
            // setter would start the table calculation that the server's totals replace).
            preparedFlag = (1 << 0 | 1 << 1 | 1 << 2);
        }


        // 功能是否开启
        private bool OpenPlunderFunction()
        {
            // Returns true only when the player's level reaches the exclusive-equipment open level
            // and the hero's quality reaches the game master row's EffectQuality. It reads funCfg
            // and _playerMe, which are set only when OnHeroCfgQueried receives them;
            // CaculateAttributes does not clear these two.
            LJDtFunctionOpenTab tab = funCfg.GetTab((int)Protocols.LJFunTypeEnum.ExclusiveEquipment) as LJDtFunctionOpenTab;
            if (_playerMe.Level < tab.OpenLevel || (byte)Quality < UI.Utils.LJUIUtils.Instance.GetGameMasterTab().EffectQuality)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 拼装英雄装备和技能数据时的回调
        /// </summary>
        /// <param name="data"></param>
        protected void OnHeroCfgQueried(LJData data)
        {
            // Each reply is routed by its runtime type into one cache field; a reply whose type
            // matches no branch changes nothing but still runs the completeness check below.
            if (data is LJDtHeroCfg) heroCfg = data as LJDtHeroCfg;
            else if (data is LJDtHeroLevelCfg) heroLevelCfg = data as LJDtHeroLevelCfg;
            else if (data is LJDtSkillCfg) skillCfg = data as LJDtSkillCfg;
            else if (data is LJDtEquipCfg) equipCfg = data as LJDtEquipCfg;
            else if (data is LJDtPNumberSettingCfg) numberCfg = data as LJDtPNumberSettingCfg;
            else if (data is LJDtPItemCfg) itemCfg = data as LJDtPItemCfg;
            else if (data is LJDtCalculateCfg) calculateCfg = data as LJDtCalculateCfg;
            else if (data is LJDtGameMasterCfg) gameMasterCfg = data as LJDtGameMasterCfg;
            else if (data is LJDtFunctionOpenCfg) funCfg = data as LJDtFunctionOpenCfg;
            else if (data is LJDtPlayerMe) _playerMe = data as LJDtPlayerMe;

            // 数据都准备就绪后才可以进行数据的拼装
            if (heroCfg == null || heroLevelCfg == null || skillCfg == null || equipCfg == null
                 || numberCfg == null || itemCfg == null || calculateCfg == null || gameMasterCfg == null || funCfg == null || _playerMe == null) return;

            // Assembly runs on the reply that fills the last missing cache. If the hero id has no
            // row in the hero table it stops here, no readiness bit is ever set, and the handler
            // is never called.
            Tab = heroCfg.GetTab(Id) as LJDtHeroTab;
            if (Tab == null) return;

            if (Tab.ExclusiveEquipment != null)
            {
                foreach (var item in Tab.ExclusiveEquipment)
                {
                    // Each ExclusiveEquipment entry is keyed by an EquipmentQuality value and
                    // holds [minimum hero quality, equipment id]. The loop does not stop, so when
                    // several entries match the last one wins.
                    if (item.Value != null && item.Value.Count > 1 && item.Key == (int)this.EquipmentQuality && (byte)this.Quality >= item.Value[0])
                    {
                        ExclusiveEquipID = item.Value[1];
                    }
                }
            }

            AttackRange = Tab.AttackRange;
            // The fragment target for the next star comes from number-settings row Star + 1, for
            // example row 3 when Star's value is 2; without that row TotalFragmentCount keeps its
            // previous value.
            LJDtPNumberSettingTab tab4 = numberCfg.GetTab((byte)Star + 1) as LJDtPNumberSettingTab;
            if (tab4 != null)
            {
                TotalFragmentCount = tab4.StarLevelUpMerge;
            }
            // LevelMaxExp is the experience of the hero's current level row and is left unchanged
            // when that row is missing.
            LJDtHeroLevelTab tab5 = heroLevelCfg.GetTab(Level) as LJDtHeroLevelTab;
            if (tab5 != null)
            {
                LevelMaxExp = tab5.Exp;
            }

            // Every slot from Pos1 to Pos6 is created before any is prepared, because
            // OnEquipPrepared checks every slot in the dictionary and could otherwise report
            // equipment ready while later slots are still missing.
            eqipments = new Dictionary<EquipPosEnum, LJPDtEquipment>();

            // 先初始化一个空的英雄装备
            for (EquipPosEnum posEnum = EquipPosEnum.Pos1; posEnum <= EquipPosEnum.Pos6; posEnum++)
            {
                LJPDtEquipment newEquip = new LJPDtEquipment();
                eqipments[posEnum] = newEquip;
            }

            // 用从服务器请求来的英雄装备数据去初始化英雄里的装备数据
            for (EquipPosEnum posEnum = EquipPosEnum.Pos1; posEnum <= EquipPosEnum.Pos6; posEnum++)
            {
                // Server equipment data is keyed by the slot's byte value as a string. A slot
                // missing there is prepared through a different Prepare overload from the hero
                // row's default equipment for that position and the hero's quality.
                string posStr = ((byte)posEnum).ToString();
                if (info.EquipInfos != null && info.EquipInfos.ContainsKey(posStr)) // 玩家要有这个英雄，而且要有装备
                {
                    eqipments[posEnum].Prepare(info.EquipInfos[posStr], OnEquipPrepared);
                }
                else // 对于空缺的装备位，用英雄配置表里载入装备的信息去初始化英雄装备数据
                {
                    eqipments[posEnum].Prepare(Tab.GetEquipByPosQuality((byte)posEnum, (byte)this.Quality), posEnum, OnEquipPrepared);
                }
            }


            // A missing skill map is replaced on the server record itself, so the default skills
            // added below also end up in info.
            if (info.SkillInfos == null) info.SkillInfos = new Dictionary<string, Protocols.LJHeroSkillInfo>();
            // Robots get no default skills and keep only what the server sent.
            if (!IsRobot)
            {
                // 查询游戏功能主界面表的缓存
                LJDtGameMasterTab gameTab = gameMasterCfg.GetTab(0) as LJDtGameMasterTab;
                // QualityOpenSkill needs more than three entries, and entry (byte)type - 2 is the
                // quality needed to unlock that skill type. A type the hero's quality reaches but
                // the server did not send is added at level 1, with the config id the hero row
                // gives for that type and level.
                if (gameTab != null && gameTab.QualityOpenSkill != null && gameTab.QualityOpenSkill.Count > 3)
                {
                    for (SkillTypeEnum type = SkillTypeEnum.Active; type <= SkillTypeEnum.Skill3; type++)
                    {
                        byte quality = gameTab.QualityOpenSkill[(byte)type - 2];
                        string posStr = ((byte)type).ToString();
                        if ((byte)this.Quality >= quality && !info.SkillInfos.ContainsKey(posStr))
                        {
                            Protocols.LJHeroSkillInfo skillchangqi = new Protocols.LJHeroSkillInfo();
                            skillchangqi.Level = 1;
                            skillchangqi.ConfigId = this.Tab.GetSkillByType((byte)type, skillchangqi.Level);
                            info.SkillInfos[posStr] = skillchangqi;
                        }
                    }
                }
            }


            // As with equipment, every skill object is created before any is prepared. With no
            // skills, OnSkillPrepared is called directly, and its loop over the empty dictionary
            // lets it set bit 1 at once.
            skills = new Dictionary<SkillTypeEnum, LJPDtSkill>();
            if (info.SkillInfos.Count > 0)
            {
                // 先自动创建空的英雄技能实例存储起来
                foreach (var item in info.SkillInfos)
                {
                    LJPDtSkill skill = new LJPDtSkill();
                    skills[(SkillTypeEnum)Enum.Parse(typeof(SkillTypeEnum), item.Key)] = skill;
                }

                // 用从服务器请求来的英雄技能数据去初始化英雄里的技能数据
                foreach (var item in skills)
                {
                    // Each key is parsed to SkillTypeEnum and turned back into its byte string for
                    // the lookup, so info.SkillInfos keys must be in that numeric form for this
                    // lookup to find them.
                    item.Value.Prepare(info.SkillInfos[((byte)item.Key).ToString()], OnSkillPrepared);
                }
            }
            else
            {
                OnSkillPrepared();
            }
        }

        /// <summary>
        /// 英雄装备准备好的时候调用该函数
        /// </summary>
        protected void OnEquipPrepared()
        {
            // Each slot calls this when it finishes; it returns quietly while any slot is not yet
            // Prepared, so bit 0 is set by the first call that finds every slot ready.
            foreach (var item in eqipments)
            {
                // 如果有一条装备没有准备好，则装备还没有准备好
                if (!item.Value.Prepared)
                {
                    return;
                }
            }

            PreparedFlag |= (1 << 0);
        }

        /// <summary>
        /// 英雄技能准备好的时候调用该函数
        /// </summary>
        protected void OnSkillPrepared()
        {
            // Same rule as for equipment: bit 1 is set by the first call that finds every skill
            // Prepared, and an empty skill set passes at once.
            foreach (var item in skills)
            {
                if (!item.Value.Prepared)
                {
                    return;
                }
            }

            PreparedFlag |= (1 << 1);
        }

        /// <summary>
        /// 给主界面装备特效发射器的检查
        /// </summary>
        public void ReCheckEquips()
        {
            // Both tables are queried again because CaculateAttributes drops its references to
            // them; the bag is fetched only once both are cached.
            LJGame.Instance.SendMessage(this, MsgTarget.Data,
               new Message.LJMsgDtQuery(LJDataGlobal.IdDtCfgEquipment, ReCheckQuryDataOk, new LJData.QPAll()));
            LJGame.Instance.SendMessage(this, MsgTarget.Data,
                new Message.LJMsgDtQuery(LJDataGlobal.IdDtCfgItem, ReCheckQuryDataOk, new LJData.QPAll()));
        }

        /// <summary>
        /// Collects the two table replies in either order; the reply that completes the pair sends
        /// the bag query, whose answer goes to OnCheckBagData.
        /// </summary>
        public void ReCheckQuryDataOk(LJData data)
        {
            if (data is LJDtEquipCfg) equipCfg = data as LJDtEquipCfg;
            else if (data is LJDtPItemCfg) itemCfg = data as LJDtPItemCfg;
            if (equipCfg == null || itemCfg == null) return;

            LJGame.Instance.SendMessage(this, MsgTarget.Data, new Message.LJMsgDtQuery(
                        (int)LJDataGlobal.IdDtPlayerMe, OnCheckBagData, new LJDtPlayerMe.QPBag()));
        }
        /// <summary>
        /// 获取背包物品后开始检查
        /// </summary>
        /// <param name="data"></param>
        private void OnCheckBagData(LJData data)
        {
            // An unequipped slot gets CanEquip when the bag holds that exact equipment and the
            // hero's level is high enough, and ShouldEquip when the level is too low. Without it
            // in the bag, the slot gets CanCreate when the bag holds the materials, directly or
            // through sub-recipes, and NoEquip otherwise. Equipped slots keep their state.
            LJDtPlayerMe playerMe = data as LJDtPlayerMe;
            // The check runs only after equipment has been assembled; before that there are no
            // slots to check. A recheck answered after the hero's attributes were worked out
            // finds the tables released (CaculateAttributes) and is left to the next one.
            if (eqipments == null || equipCfg == null) return;
            foreach (var item in eqipments)
            {
                LJPDtEquipment equip = item.Value;
                if (equip.Equiped) continue;//已穿装备不需检测
                if (CheckExistEquipInBagUnderQuality(playerMe.BagItems, equip))       //有品质以下的装备
                {
                    bool isCheck = CheckEquipCanEquipUnderLevel(playerMe.BagItems, equip);   //检查是是否满足等级
                    if (isCheck)
                    {
                        equip.EquipState = EquipStateEnum.CanEquip;
                    }
                    else
                    {
                        equip.EquipState = EquipStateEnum.ShouldEquip;
                    }
                }
                else if (CheckEquipCanCreateFromBag(playerMe.BagItems, equip.Id))//检查能不能合成装备
                {
                    equip.EquipState = EquipStateEnum.CanCreate;
                }
                else//不能合成
                {
                    equip.EquipState = EquipStateEnum.NoEquip;
                }
            }
            // The fragment count is refreshed whenever the check gets past the guard above.
            OnUpdateHeroInfo(playerMe);  //更新英雄信息
        }
        /// <summary>
        /// 获取英雄拥有的碎片数
        /// </summary>
        /// <param name="data"></param>
        private void OnGetBagData(LJData data)
        {
            // The slot check runs before bit 2 is set, so slot states and the fragment count are
            // in place, with equipCfg still cached, before setting the bit starts
            // CaculateAttributes and the handler.
            OnCheckBagData(data);
            PreparedFlag |= (1 << 2);
        }
        /// <summary>
        /// 更新英雄信息
        /// </summary>
        /// <param name="playerMe"></param>
        private void OnUpdateHeroInfo(LJDtPlayerMe playerMe)
        {
            // Tab.FragId is the hero's fragment item; all of its bag stacks are summed.
            CurFragmentCount = GetItemCount(playerMe.BagItems, this.Tab.FragId);
        }
        /// <summary>
        /// 查询背包装备数量
        /// </summary>
        /// <param name="bag"></param>
        /// <param name="itemId"></param>
        /// <returns></returns>
        private ushort GetItemCount(List<LJDtBagItem> bag, int itemId)
        {
            // Adds the Number of every stack with the given id; for example stacks of 3 and 5 give
            // 8, and an id with no stack gives 0.
            ushort count = 0;
            List<LJDtBagItem> equips = bag.FindAll(item => item.ItemId == itemId);
            foreach (var item in equips)
            {
                count += (ushort)item.Number;
            }
            return count;
        }
        /// <summary>
        /// 检查装备能不能合成
        /// </summary>
        /// <param name="bagItems">背包装备</param>
        /// <param name="formulaId">配方ID</param>
        /// <returns></returns>
        private bool CheckEquipCanCreateFromBag(List<LJDtBagItem> bagItems, int formulaId)
        {
            // The recipe is looked up first in the equipment table and, only when the id is not
            // there, in the item table. An id in neither, or a missing equipCfg or itemCfg, gives
            // false.
            bool isCheckSubEquip = false;
            if (equipCfg != null && itemCfg != null)
            {
                LJDtEquipTab equipTab = equipCfg.GetTab(formulaId) as LJDtEquipTab;//装备表
                LJDtPItemTab itemTab = itemCfg.GetTab(formulaId) as LJDtPItemTab;//物品表
                Dictionary<int, ushort> formulas = null;
                if (equipTab != null)
                {
                    formulas = equipTab.MergeFormula;
                }
                else if (itemTab != null)
                {
                    formulas = itemTab.MergeFormula;
                }
                if (formulas != null)
                {
                    // An empty recipe counts as not craftable.
                    if (formulas.Count == 0) return false;
                    foreach (var info in formulas)
                    {
                        int itemId = info.Key;
                        int needCount = info.Value;
                        // An ingredient that is in the bag must cover the needed count, and one
                        // that is absent passes only if it can itself be crafted from the bag,
                        // checked recursively. For example recipe {A:2, B:1} with 3 A and no B
                        // passes only when B's own recipe, say {C:4}, finds at least 4 C.
                        int curCount = GetItemCount(bagItems, itemId);
                        if (curCount != 0)
                        {
                            if (curCount < needCount)
                            {
                                return false;
                            }
                        }
                        else
                        {
                            isCheckSubEquip = CheckEquipCanCreateFromBag(bagItems, itemId);
                            if (!isCheckSubEquip)
                            {
                                return false;
                            }
                        }
                    }
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 检查身上装备能不能穿戴
        /// </summary>
        /// <param name="bagItems"></param>
        /// <param name="equipment"></param>
        /// <returns></returns>
        private bool CheckEquipCanEquipUnderLevel(List<LJDtBagItem> bagItems, LJPDtEquipment equipment)
        {
            // Only the level requirement of the equipment row is checked, so EquipLevel 30 passes
            // for a hero at level 30. A missing row counts as not wearable, and the caller then
            // marks the slot ShouldEquip.
            LJDtEquipTab tab = equipCfg.GetTab(equipment.Id) as LJDtEquipTab;
            if (tab != null)
            {
                ushort needLevel = tab.EquipLevel;
                if (needLevel <= Level)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// 检查背包里是否有适合类型和品质的装备
        /// </summary>
        /// <param name="bagItems"></param>
        /// <param name="equipment"></param>
        /// <returns></returns>
        private bool CheckExistEquipInBagUnderQuality(List<LJDtBagItem> bagItems, LJPDtEquipment equipment)
        {
            // Only a bag item of type Equip with the slot's exact equipment id counts; other item
            // types with the same id do not.
            LJDtBagItem item = bagItems.Find(equipItem => equipItem.ResType == Protocols.LJItemTypeEnum.Equip && equipItem.ItemId == equipment.Id);
            if (item != null)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// 获取物品数据
        /// </summary>
        /// <param name="data"></param>
        private void OnGetItemData(LJData data)
        {
            // The as-cast leaves itemCfg null when the reply is not an LJPDtPItemCfg.
            itemCfg = data as LJPDtPItemCfg;
        }

        /// <summary>
        /// 根据英雄数据计算各个属性
        /// </summary>
        protected void CaculateAttributes()
        {
            // Without a hero row nothing is calculated: the table references are dropped and attrs
            // keep their current values.
            if (Tab == null)
            {
                heroCfg = null; heroLevelCfg = null; skillCfg = null; equipCfg = null;
                numberCfg = null; info = null;
                itemCfg = null;
                calculateCfg = null; gameMasterCfg = null; info = null;
                return;
            }
            // 先用Dictionary来统一计算属性，以便处理属性的叠加
            Dictionary<ushort, float> tempAttrs = new Dictionary<ushort,float>();

            #region 属性清零
            // Every attribute is zeroed in attrs, curAddAttrs and tempAttrs, so a repeated
            // calculation starts from nothing and the += steps below never meet a missing key for
            // an AttrEnum id.
            Array enumArr = Enum.GetValues(typeof(AttrEnum));
            foreach (ushort item in enumArr)
            {
                attrs[item] = 0;
                curAddAttrs[item] = 0;
                tempAttrs[item] = 0;
            }
            #endregion

            #region 提交英雄血量等信息

            // The hero row's base strength, agility and intelligence are the starting values.
            attrs[(ushort)AttrEnum.Strength] += Tab.Strength;
            attrs[(ushort)AttrEnum.Agility] += Tab.Agility;
            attrs[(ushort)AttrEnum.Intelligence] += Tab.Intelligence;
            #endregion
            #region 提升部分英雄属性

            List<float> StarAttr = null;
            //计算英雄各种属性相关
            if (Tab.StarAdds != null && Tab.StarAdds.TryGetValue((byte)Star, out StarAttr) && StarAttr.Count > 2)
            {
                // StarAdds holds three multipliers per star, for strength, agility and
                // intelligence. A primary grows by its growth × Level × multiplier, and the
                // StrengthA-style entries keep the per-level step. For example StrengthAdd 2,
                // Level 10 and multiplier 1.5 add 30 Strength and 3 StrengthA.
                attrs[(ushort)AttrEnum.Strength] += Tab.StrengthAdd * Level * StarAttr[0];
                attrs[(ushort)AttrEnum.Agility] += Tab.AgilityAdd * Level * StarAttr[1];
                attrs[(ushort)AttrEnum.Intelligence] += Tab.IntelligenceAdd * Level * StarAttr[2];

                attrs[(ushort)AttrEnum.StrengthA] += Tab.StrengthAdd * StarAttr[0];
                attrs[(ushort)AttrEnum.AgilityA] += Tab.AgilityAdd * StarAttr[1];
                attrs[(ushort)AttrEnum.IntelligenceA] += Tab.IntelligenceAdd * StarAttr[2];
            }

            #endregion

            #region 伙伴相关

            // Contact bonuses collect in tempAttrs and reach attrs only after the first
            // derived-stat pass, so they stay out of the 2001–2113 record but count in the final
            // pass. Each contact attribute is a triple [kind, attribute id, value], and other
            // lengths are skipped. Kind 1 is a flat amount and kind 2 a ratio, summed per
            // attribute across all contacts.
            if (this.AlreadyActiveContacts != null && this.AlreadyActiveContacts.Count != 0)
            {
                Dictionary<ushort, float> dics = new Dictionary<ushort, float>();
                foreach (int item in AlreadyActiveContacts)
                {
                    LJDtHeroContactTab contactTab = UI.Utils.LJUIUtils.Instance.GetHeroContactTab(item);
                    foreach (List<float> list in contactTab.ContactAttributes)
                    {
                        if (list.Count != 3)
                        {
                            continue;
                        }
                        if ((float)1 == list[0])
                        {
                            tempAttrs[(ushort)list[1]] += list[2];
                        }
                        if ((float)2 == list[0])
                        {
                            if (dics.ContainsKey((ushort)list[1]))
                                dics[(ushort)list[1]] += list[2];
                            else
                                dics[(ushort)list[1]] = list[2];
                        }
                    }
                }
                foreach (var item in dics)
                {
                    // A ratio applies to the attribute as it stands now, after base and star
                    // growth only; for example two contacts each giving 0.05 Strength, with
                    // Strength at 200, give 20.
                    tempAttrs[item.Key] = item.Value * attrs[item.Key];
                }
            }
            #endregion
            #region 被动技能

            // Each passive skill Attribute entry is [base, per level], and the skill adds base +
            // Level × per level, so [10, 2] at level 5 adds 20. Ids missing from attrs and entries
            // with fewer than two values are skipped.
            foreach (var item in skills)
            {
                if (item.Value.Tab == null || item.Value.Tab.Attribute == null)
                    continue;
                foreach (var itemAttr in item.Value.Tab.Attribute)
                {
                    if (attrs.ContainsKey(itemAttr.Key) && itemAttr.Value != null && itemAttr.Value.Count > 1)
                    {        
                        attrs[itemAttr.Key] += (itemAttr.Value[0] + item.Value.Level * itemAttr.Value[1]) ;
                    }
                }
            }
            #endregion

            #region  按品质奖励

            List<float> attrList = null;

            // The hero row's quality reward adds flat strength, agility and intelligence for the
            // current quality when it has at least three values.
            if (Tab.QualityReward != null && Tab.QualityReward.TryGetValue((byte)Quality, out attrList) && attrList.Count > 2)
            {
                attrs[(ushort)AttrEnum.Strength] += attrList[0];
                attrs[(ushort)AttrEnum.Agility] += attrList[1];
                attrs[(ushort)AttrEnum.Intelligence] += attrList[2];
            }        

            #endregion
            #region 星级战斗力


            // 作战力先清空
            FightPower = 0;
            // Both totals are rebuilt from 0. FightPowerWithoutFumo gets the same parts as
            // FightPower except the magic enhancement of equipment and the whole
            // exclusive-equipment section, which only FightPower receives.
            FightPowerWithoutFumo = 0;

            // 按星级遍历所有拥有的星级之下的星星数（即傅茂分父类前面所有星级加成）

            Dictionary<byte, List<float>> starValue = null;
            // Pass j reads table StarValue(j+1). A star level below the current one adds every
            // entry of its table plus 10 × StarCapacity of number row j. The current level adds
            // entries 1 to StarPiece plus StarPiece × StarCapacity, and the loop stops at the
            // first level above Star. For example Star 3 with StarPiece 4 runs passes 1 and 2 in
            // full, then pass 3 adds entries 1 to 4 of StarValue4 and 4 × StarCapacity, and pass 4
            // breaks.
            for (int j = 1; j < 5; j++)
            {
                if (j == 1)
                {
                    starValue = Tab.StarValue2;
                }
                if (j == 2)
                {
                    starValue = Tab.StarValue3;
                }
                if (j == 3)
                {
                    starValue = Tab.StarValue4;
                }
                if (j == 4)
                {
                    starValue = Tab.StarValue5;
                }
                if ((byte)Star == j)
                {
                    // 星星数星数循环，遍历当前星级的星数
                    if (starValue != null)
                    {
                        List<float> starValueList = null;
                        for (int m = 0; m < starValue.Count; m++)
                        {

                            // 当前星级有星星的情况下（ == 那个星级的星级的情况下傅茂分超过当前星级的累加
                            if (this.StarPiece > m)
                            {
                                starValue.TryGetValue((byte)(m + 1), out starValueList);
                                for (int n = 0; n < starValueList.Count; n = n + 2)
                                {
                                    // Each entry is a flat list of pairs: attribute id, amount,
                                    // attribute id, amount, and so on.
                                    attrs[(ushort)starValueList[n]] += starValueList[n + 1];
                                }
                            }
                            else
                            {
                                break;
                            }
                        }
                    }

                    LJDtPNumberSettingTab tabStars = UI.Utils.LJUIUtils.Instance.GetNumberSettingTab(j);       
                    FightPower += tabStars.StarCapacity * this.StarPiece;
                    FightPowerWithoutFumo += tabStars.StarCapacity * this.StarPiece;
                }
                else if ((byte)this.Star > j)
                {
                    // “前几个星星的加成”遍历所有之前星星的加成
                    List<float> starValueList = null;
                    for (int m = 0; m < starValue.Count; m++)
                    {
                        starValue.TryGetValue((byte)(m + 1), out starValueList);
                        for (int n = 0; n < starValueList.Count; n = n + 2)
                        {
                            attrs[(ushort)starValueList[n]] += starValueList[n + 1];
                        }
                    }
                    LJDtPNumberSettingTab tabStars = UI.Utils.LJUIUtils.Instance.GetNumberSettingTab(j);
                    FightPower += tabStars.StarCapacity * 10;
                    FightPowerWithoutFumo += tabStars.StarCapacity * 10;
                }
                else
                    break;
            }

            #endregion
            #region 装备

            // Ids from the first list count whether or not a slot has them equipped; ids from the
            // second list count only for slots that have one of them equipped.
            List<ushort> equipComITEM = Tab.GetEquipsByKeyRange(1, (byte)this.Quality);      //有品质以下的装备
            List<ushort> equipITEMAndMagicIems = Tab.GetEquipsByKeyRange((byte)this.Quality, (byte)(this.Quality + 1)); //有品质的魔灵装备

            #region 基础装备单独处理
            for (int i = 0, count = equipComITEM.Count; i < count; i++)
            {
                ushort id = equipComITEM[i];
                LJDtEquipTab tab = equipCfg.GetTab(id) as LJDtEquipTab;
                if (tab == null || tab.AttrTypes == null)
                {
                    continue;
                }
                foreach (var attr in tab.AttrTypes)
                {
                    if (attrs.ContainsKey(attr.Key))
                    {
                        attrs[attr.Key] += attr.Value;
                    }
                }
            }
            #endregion

            #region 装备以及魔灵装备属性

            //装备属性初始化
            Dictionary<ushort, float> attrTemp = new Dictionary<ushort, float>();
            // The first derived-stat pass runs on a copy, so attrs itself still holds only primary
            // and flat values at this point.
            foreach (var item in attrs)
            {
                attrTemp[item.Key] = item.Value;
            }

            // 记录当前的基础属性值
            CalculateExpressProperty(ref attrTemp);
            foreach (ushort item in enumArr)
            {
                // The copy's result fills the ids 2001 to 2113 from the attribute id minus 2000;
                // for example 2005 takes attrTemp[5].
                if (item >= 2001 && item <= 2113)
                {
                    attrs[item] = attrTemp[(ushort)(item - 2001 + 1)];
                }
            }

            // 叠加伙伴属性加成
            foreach (var item in tempAttrs)
            {
                // The contact bonuses computed earlier are added only now, after that record was
                // taken.
                attrs[item.Key] += item.Value;
            }

            foreach (var item in eqipments)
            {
                // An equipped item from the current-quality list adds its flat attributes. If its
                // quality is above 1, attributes also listed in EnhanceAttr get the
                // magic-experience bonus from CalculateMagicAttrAdd. An item with no AttrTypes or
                // no EnhanceAttr adds nothing.
                if (equipITEMAndMagicIems.Contains(item.Value.Id) && item.Value.Equiped)
                {
                    if (item.Value.Tab == null || item.Value.Tab.AttrTypes == null || item.Value.Tab.EnhanceAttr == null)
                    {
                        continue;
                    }

                    foreach (var attrInfo in item.Value.Tab.AttrTypes)
                    {
                        if (attrs.ContainsKey(attrInfo.Key))
                        {
                            attrs[attrInfo.Key] += attrInfo.Value;
                        }
                        if (item.Value.Tab.EnhanceAttr.ContainsKey(attrInfo.Key) && item.Value.Tab.Quality > 1)
                        {
                            attrs[attrInfo.Key] += LJUIUtils.Instance.CalculateMagicAttrAdd(item.Value.Tab.Quality, item.Value.CurMagicExp, item.Value.Tab.EnhanceAttr[attrInfo.Key]);
                        }
                    }
                }
            }
            #endregion
            #endregion 装备

            #region 战斗力计算
            // 计算英雄战斗力的各种公式涉及到星级数、品质等与数据配置表相关的数据，只能在这里计算，方便的话直接引用两个表

            LJDtPNumberSettingTab tab2 = numberCfg.GetTab((byte)Star) as LJDtPNumberSettingTab;
            LJDtGameMasterTab tab3 = gameMasterCfg.GetTab(0) as LJDtGameMasterTab;
            if (tab2 != null && tab3 != null)
            {
                // The level part is HeroInitFighteValue + Level × 5 × StarCoefficient from number
                // row Star; for example 100 + 20 × 5 × 1.2 = 220.
                FightPower += tab3.HeroInitFighteValue + Level * 5 * tab2.StarCoefficient;
                FightPowerWithoutFumo += tab3.HeroInitFighteValue + Level * 5 * tab2.StarCoefficient;
            }

            tab2 = numberCfg.GetTab((byte)Quality) as LJDtPNumberSettingTab;
            if (tab2 != null)
            {
                // The quality part comes from the number row whose id equals the quality value.
                FightPower += tab2.QualityCapacity;
                FightPowerWithoutFumo += tab2.QualityCapacity;
            }

            // Every id in the first equipment list adds its fight capacity, as its attributes were
            // added above.
            for (int i = 0, count = equipComITEM.Count; i < count; i++)
            {
                ushort id = equipComITEM[i];
                LJDtEquipTab tab = equipCfg.GetTab(id) as LJDtEquipTab;
                if (tab == null)
                {
                    continue;
                }
                FightPower += tab.FightCapacity;
                FightPowerWithoutFumo += tab.FightCapacity;
            }
            foreach (var item in eqipments)
            {
                if (!item.Value.Equiped)
                {
                    continue;
                }
                if (!equipITEMAndMagicIems.Contains(item.Value.Id))
                {
                    continue;
                }
                if (item.Value.Tab == null)
                {
                    continue;
                }
                FightPower += item.Value.Tab.FightCapacity;
                FightPowerWithoutFumo += item.Value.Tab.FightCapacity;
                //魔灵强化战斗力加成
                if (item.Value.Tab.Quality > 1)
                {
                    // The magic-enhancement bonus is truncated to int and goes to FightPower only.
                    FightPower += (int)LJUIUtils.Instance.CalculateMagicAttrAdd(item.Value.Tab.Quality, item.Value.CurMagicExp, item.Value.Tab.EnhanceFightCapacity);

                }
            }              

            foreach (var item in skills)
            {
                if (item.Value.Tab == null)
                {
                    continue;
                }
                //技能的战斗力=技能战斗力*技能等级
                FightPower += item.Value.Tab.SkillCapacity * item.Value.Level;
                FightPowerWithoutFumo += item.Value.Tab.SkillCapacity * item.Value.Level;
            }
            #endregion
            #region 刻印装备
            // 刻印与装备点击事件无关，在这里计算
            
            if ((byte)this.Quality >= LJUIUtils.Instance.GetGameMasterTab().EffectQuality)
            {
                // quality counts ExclusiveEquipment entries scanned up to and including the first
                // match, or all entries when none matches, and picks the number row whose
                // EngraveCost is read; a match on the second entry gives row 2. With no match
                // ExclusiveEquipID keeps its earlier value.
                int quality = 0;
                if (Tab.ExclusiveEquipment != null)
                {
                    foreach (var item in Tab.ExclusiveEquipment)
                    {
                        if (item.Value != null && item.Value.Count > 1 && item.Key == (int)this.EquipmentQuality && (byte)this.Quality >= item.Value[0])
                        {
                            ExclusiveEquipID = item.Value[1];
                            quality++;
                            break;
                        }
                        else
                        {
                            quality++;
                        }
                    }
                }

                // The exclusive item's attributes and fight capacity come from its equipment row;
                // its fight capacity goes to FightPower only.
                LJDtEquipTab tab = equipCfg.GetTab(ExclusiveEquipID) as LJDtEquipTab;
                if (tab != null)
                {
                    if (tab.AttrTypes != null)
                    {
                        foreach (var attr in tab.AttrTypes)
                        {
                            attrs[attr.Key] += attr.Value;
                        }
                    }

                    FightPower += tab.FightCapacity;   //刻印装备战斗力增加

                    LJDtPNumberSettingTab tabStars = numberCfg.GetTab(quality) as LJDtPNumberSettingTab;
                    if (tabStars != null)
                    {
                        float count = 0;   //亲密值=每次刻印之前当前刻印等级下的可刻印次数
                        // count sums the second value of EngraveCost rows 1 to EngraveLevel and
                        // works as a percentage: each EnhanceAttr value and EnhanceFightCapacity
                        // is scaled by count / 100. For example rows [_, 5] and [_, 10] at
                        // EngraveLevel 2 give 15, so an enhance value of 200 adds 30.
                        for (int i = 0; i < EngraveLevel; i++)
                        {
                            List<float> temp = tabStars.EngraveCost[(byte)(i + 1)];
                            if (temp.Count > 1)
                            {
                                count += temp[1];
                            }
                        }
                        if (tab.EnhanceAttr != null && count != 0)
                        {
                            foreach (var item in tab.EnhanceAttr)
                            {
                                float enhanceAttr = item.Value * count / 100;
                                attrs[item.Key] += enhanceAttr;
                            }
                        }

                        FightPower += tab.EnhanceFightCapacity * count / 100;
                    }
                }
            }
            #endregion
            #region 最终属性
            // The final pass adds derived stats computed from the full primary values, now
            // including contacts, equipment and exclusive bonuses, on top of what equipment
            // already put on those ids. Hp starts at MaxHp and Ep at 0.
            CalculateExpressProperty(ref attrs);
            Hp = (LogicBattleTool.Math.FightNumber)attrs[(ushort)AttrEnum.MaxHp];
            Ep = (LogicBattleTool.Math.FightNumber)0f;
            #endregion
            // 拼装属性方面的数据后把缓存的表数据引用设空
            heroCfg = null; heroLevelCfg = null; skillCfg = null; equipCfg = null;
            // funCfg and _playerMe are not cleared here, so OpenPlunderFunction can still read
            // them after the calculation.
            numberCfg = null; info = null;
            itemCfg = null;
            calculateCfg = null; gameMasterCfg = null; info = null;
        }


        #region 表达式计算

        /// <summary>
        /// 根据表达式由基础属性计算各项二级属性，加到相应属性值上
        /// </summary>
        protected void CalculateExpressProperty(ref Dictionary<ushort, float> dic)
        {
            // Inputs always come from attrs while results go into dic, so when dic is a copy attrs
            // is left unchanged. Each expression id is a calculation table row, and a missing row
            // adds 0.
            dic[(ushort)AttrEnum.MaxHp] += CalculateByExpress(10001, "StrengthM", attrs[(ushort)AttrEnum.Strength]);

            // Physical attack depends on Profession: 1 uses strength, 2 agility, 3 intelligence,
            // and any other value adds no physical attack.
            if (Tab.Profession == 1)
            {
                dic[(ushort)AttrEnum.PhysicsAttackValue] += CalculateByExpress(10002, "StrengthM", attrs[(ushort)AttrEnum.Strength]);
            }
            else if (Tab.Profession == 2)
            {
                dic[(ushort)AttrEnum.PhysicsAttackValue] += CalculateByExpress(10003, "AgilityM", attrs[(ushort)AttrEnum.Agility]);
            }
            else if (Tab.Profession == 3)
            {
                dic[(ushort)AttrEnum.PhysicsAttackValue] += CalculateByExpress(10004, "IntelligenceM", attrs[(ushort)AttrEnum.Intelligence]);
            }

            dic[(ushort)AttrEnum.PhysicalArmor] += CalculateByExpress(10012, new string[] { "StrengthM", "AgilityM" }, attrs[(ushort)AttrEnum.Strength], attrs[(ushort)AttrEnum.Agility]);
            dic[(ushort)AttrEnum.PhysicalAvoidability] += CalculateByExpress(10005, "AgilityM", attrs[(ushort)AttrEnum.Agility]);
            dic[(ushort)AttrEnum.MagicAttackValue] += CalculateByExpress(10006, "IntelligenceM", attrs[(ushort)AttrEnum.Intelligence]);

            dic[(ushort)AttrEnum.MagicArmor] += CalculateByExpress(10007, new string[] { "StrengthM", "IntelligenceM" }, attrs[(ushort)AttrEnum.Strength], attrs[(ushort)AttrEnum.Intelligence]);
            dic[(ushort)AttrEnum.MagicAvoidability] += CalculateByExpress(10008, "IntelligenceM", attrs[(ushort)AttrEnum.Intelligence]);

            dic[(ushort)AttrEnum.CriticalValue] += CalculateByExpress(10009, "IntelligenceM", attrs[(ushort)AttrEnum.Intelligence]);
            dic[(ushort)AttrEnum.HpRecoverValue] += CalculateByExpress(10010, "StrengthM", attrs[(ushort)AttrEnum.Strength]);
            dic[(ushort)AttrEnum.EpRecoverValue] += CalculateByExpress(10011, "AgilityM", attrs[(ushort)AttrEnum.Agility]);
        }

        protected float CalculateByExpress(ushort expressId, string variableName, float variableValue)
        {
            // Wraps the single name and value in arrays for the general overload.
            return CalculateByExpress(expressId, new string[] { variableName }, new float[] { variableValue });
        }


        protected float CalculateByExpress(ushort expressId, string[] variableName, params float[] variableValues)
        {
            // A missing row or empty expression text gives 0 without running anything. Names and
            // values pair by index, so variableValues needs at least as many entries as
            // variableName. The context is disposed after each run, and the ANS result is narrowed
            // to float.
            LJDtCalculateTab CalculateTab = calculateCfg.GetTab(expressId) as LJDtCalculateTab;
            if (CalculateTab != null && !String.IsNullOrEmpty(CalculateTab.Expression))
            {
                using (CalcEngine.CalculationContext context = new CalcEngine.CalculationContext())
                {
                    context.Analyze(string.Format("{0}=", CalculateTab.Expression));

                    CalcEngine.CalculationEngine engine = new CalcEngine.CalculationEngine(context);

                    for (int i = 0; i < variableName.Length; i++)
                    {
                        context.SetVariable(variableName[i], variableValues[i]);
                    }

                    engine.Run();
                    return (float)context.ANS;
                }
            }
            return 0;
        }

        #endregion
        /// <summary>
        /// 把现有英雄数据转化为接口数据模型
        /// </summary>
        /// <returns></returns>
        public Protocols.LJHeroInfo ToHeroInfo()
        {
            // Builds a new protocol record from the current state by reading eqipments and skills,
            // which the preparation steps build.
            Protocols.LJHeroInfo heroInfo = new Protocols.LJHeroInfo();
            heroInfo.HeroId = Id;
            heroInfo.Quality = (Protocols.LJQualityEnum)this.Quality;
            heroInfo.Star = (Protocols.LJStarEnum)this.Star;
            heroInfo.Level = Level;
            heroInfo.Exp = (int)Exp;
            heroInfo.StarPiece = StarPiece;
            if (heroInfo.ExclusiveInfo == null)
            {
                heroInfo.ExclusiveInfo = new Protocols.LJHeroExclusiveInfo();
            }
            heroInfo.ExclusiveInfo.EquipEnum = EquipmentQuality;
            heroInfo.ExclusiveInfo.StrengthRank = EngraveLevel;
            heroInfo.AlreadyActiveContacts = AlreadyActiveContacts;

            heroInfo.EquipInfos = new Dictionary<string, Protocols.LJHeroEquipInfo>();
            // Only equipped slots are written, keyed by their position byte as a string, so empty
            // slots are left out of the record.
            foreach (var item in this.eqipments)
            {
                if (item.Value.Equiped)
                {
                    Protocols.LJHeroEquipInfo info = new Protocols.LJHeroEquipInfo();
                    info.Config = item.Value.Id;
                    info.EnhanceExp = item.Value.CurMagicExp;
                    info.Position = (Protocols.LJEquipmentPositionEnum)item.Value.Position;
                    heroInfo.EquipInfos[((byte)info.Position).ToString()] = info;
                }
            }

            heroInfo.SkillInfos = new Dictionary<string, Protocols.LJHeroSkillInfo>();
            // Every skill is written with its config id and its level narrowed to short, keyed by
            // its type byte as a string, the same form the preparation lookup expects.
            foreach (var item in skills)
            {
                Protocols.LJHeroSkillInfo info = new Protocols.LJHeroSkillInfo();
                info.ConfigId = item.Value.Id;
                info.Level = (short)item.Value.Level;
                heroInfo.SkillInfos[((byte)item.Key).ToString()] = info;
            }

            return heroInfo;
        }
    }
}
