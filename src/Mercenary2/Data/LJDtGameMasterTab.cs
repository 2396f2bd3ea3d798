/*
 * Converts one row of a delimited settings table into an object that holds global game tuning
 * values. ReadTitleInfos must run first. It looks up each expected header name in the table's
 * title row and records that column's position, or -1, in a static list whose order is fixed.
 * ReadInstance then goes through that list slot by slot, parses the matching cell of a row with
 * LJStringConverter into a typed property, and skips any slot whose column was not found.
 * ReleaseTitleInfos drops the shared list, so reading another row afterwards needs a fresh
 * ReadTitleInfos call.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

namespace Cymevel.Mercenary2.Data
{
    /// <summary>
    /// 游戏数据表格数据类
    /// </summary>
    public class LJDtGameMasterTab : LJDtConfigTab
    {
        #region static fields

        //这里是 LJDtGameMasterTab 需要的Titile处理索引
        static List<int> titleIndex;

        /// <summary>
        /// 读取标题信息
        /// </summary>
        /// <param name="titleNames"></param>
        /// <returns></returns>
        public static bool ReadTitleInfos(string[] titleNames)
        {
            //创建的索引列表
            titleIndex = new List<int>();
            //分离现有标题
            List<string> currentTitles = new List<string>(titleNames);
            //判断是否有数据
            if (currentTitles.Count < 1)
            {
                // Returning here leaves titleIndex as an empty list, not null, because it was
                // replaced above before this check. A ReadInstance call after a false result
                // indexes titleIndex[0] on that empty list and throws ArgumentOutOfRangeException,
                // so rows should only be read after a true return. A null titleNames never reaches
                // this test, because the List<string> constructor throws ArgumentNullException
                // first.
                return false;
            }
            //英雄初始等级战斗力影响值
            titleIndex.Add(currentTitles.IndexOf("HeroLevelFighteValue"));
            //英雄战斗力等级阶数影响值
            titleIndex.Add(currentTitles.IndexOf("HeroInitFighteValue"));
            //动态邮件ID起始值
            titleIndex.Add(currentTitles.IndexOf("DynamicMailBeginId"));
            //触发玩家最少执行时间
            titleIndex.Add(currentTitles.IndexOf("TriggerMinExeTime"));
            //邮件有效期
            titleIndex.Add(currentTitles.IndexOf("MailGeneralDays"));
            //[扩展标记]:附件保留期
            titleIndex.Add(currentTitles.IndexOf("MailAttachmentDays"));
            //通用Icon资源ID
            titleIndex.Add(currentTitles.IndexOf("CommonIconResId"));
            //通用模型资源ID
            titleIndex.Add(currentTitles.IndexOf("CommonModelResId"));
            //玩家解锁新技能列表
            titleIndex.Add(currentTitles.IndexOf("QualityOpenSkill"));
            //体力恢复公式
            titleIndex.Add(currentTitles.IndexOf("PhysicalRecovery"));
            //强化回收公式
            titleIndex.Add(currentTitles.IndexOf("EnhancePayback"));
            //一键强化次数
            titleIndex.Add(currentTitles.IndexOf("AutoEnhanceTimes"));
            //恢复碎片展示ID
            titleIndex.Add(currentTitles.IndexOf("FragIconId"));
            //[扩展标记]:背包展示ID
            titleIndex.Add(currentTitles.IndexOf("BagIconId"));
            //装备品质颜色
            titleIndex.Add(currentTitles.IndexOf("EquipColor"));
            //英雄品质颜色
            titleIndex.Add(currentTitles.IndexOf("HeroColor"));
            //金币Icon颜色
            titleIndex.Add(currentTitles.IndexOf("GoldColor"));
            //经验Icon颜色
            titleIndex.Add(currentTitles.IndexOf("ExpColor"));
            //修改玩家昵称需要的钻石
            titleIndex.Add(currentTitles.IndexOf("RenameMonsy"));
            //修改玩家昵称冷却时间(单位:天)
            titleIndex.Add(currentTitles.IndexOf("RenameDay"));
            //竞技场今日挑战次数
            titleIndex.Add(currentTitles.IndexOf("ArenaTimes"));
            //竞技场-刷新对手-消耗钻石
            titleIndex.Add(currentTitles.IndexOf("ArenaRefreshMoney"));
            //竞技场-重置冷却时间
            titleIndex.Add(currentTitles.IndexOf("ArenaResetMoney"));
            //竞技场每次冷却时间
            titleIndex.Add(currentTitles.IndexOf("ArenaCdTimes"));
            //邮件收件人
            titleIndex.Add(currentTitles.IndexOf("Receiver"));
            //邮件发送人
            titleIndex.Add(currentTitles.IndexOf("From"));
            //技能级别影响列表additions_alt
            titleIndex.Add(currentTitles.IndexOf("SkillRenew"));
            //远征已上阵英雄越过第几个坑位
            titleIndex.Add(currentTitles.IndexOf("ExpeditionHeroLimit"));
            //远征复活消耗
            titleIndex.Add(currentTitles.IndexOf("ReviveSpend"));
            //副本开启难度分割关卡
            titleIndex.Add(currentTitles.IndexOf("EliteOpenMissionId"));
            //聊天显示条数
            titleIndex.Add(currentTitles.IndexOf("ChatNumber"));
            //世界聊天消耗
            titleIndex.Add(currentTitles.IndexOf("WorldMoney"));
            //世界聊天CD
            titleIndex.Add(currentTitles.IndexOf("WorldCd"));
            //世界聊天开放等级
            titleIndex.Add(currentTitles.IndexOf("WorldLevel"));
            //黑名单数量
            titleIndex.Add(currentTitles.IndexOf("BlacklistNumber"));
            //其他频道聊天间隔
            titleIndex.Add(currentTitles.IndexOf("OtherChannelCD"));
            //[新增]:王冠积分进入加成影响基础值
            titleIndex.Add(currentTitles.IndexOf("CoronaBase"));
            //[新增]:王冠入场消耗
            titleIndex.Add(currentTitles.IndexOf("CoronaSpend"));
            //[新增]:充值达到此额度时刷新记录值
            titleIndex.Add(currentTitles.IndexOf("ChargeTime"));
            //[扩展标记]:英雄属性项目个数，方便效率表格填写
            titleIndex.Add(currentTitles.IndexOf("ParameterCount"));
            //[特殊怪物组]:虚拟玩家所使用的怪物列表
            titleIndex.Add(currentTitles.IndexOf("VritualBattleMonsterId"));
            //屏蔽字替换个数
            titleIndex.Add(currentTitles.IndexOf("ChangeWordSum"));
            //开启所有模块
            titleIndex.Add(currentTitles.IndexOf("AllOpen"));
            //[扩展标记]:全局城邦的空置宝箱的位置
            titleIndex.Add(currentTitles.IndexOf("CityBoxPositions"));
            //[扩展标记]:会否启用低额次扫荡
            titleIndex.Add(currentTitles.IndexOf("SweepLowPay"));
            //当玩家拥有30张低级扫荡令时可执行低额次扫荡
            titleIndex.Add(currentTitles.IndexOf("SweepTicketId"));
            //一键强化所使用的素材
            titleIndex.Add(currentTitles.IndexOf("EnhanceItem"));
            //迷宫重置次数
            titleIndex.Add(currentTitles.IndexOf("LabyrinthResetNum"));
            //[扩展标记]:请求步进次数
            titleIndex.Add(currentTitles.IndexOf("DimandStepNum"));
            //金色迷宫的梦魇虚拟一号
            titleIndex.Add(currentTitles.IndexOf("FirstVirtualBattle"));
            //金色迷宫的梦魇虚拟二号
            titleIndex.Add(currentTitles.IndexOf("SecondVirtualBattle"));
            //英雄的最大品质限制
            titleIndex.Add(currentTitles.IndexOf("HeroMaxQuality"));
            //金色迷宫的梦魇虚拟一号的掉落
            titleIndex.Add(currentTitles.IndexOf("FirstVirtualBattleDropItem"));
            //金色迷宫的梦魇虚拟二号的掉落
            titleIndex.Add(currentTitles.IndexOf("SecondVirtualBattleDropItem"));
            //好友赠送代币
            titleIndex.Add(currentTitles.IndexOf("FriendPresentXdl"));
            //好友领取上限
            titleIndex.Add(currentTitles.IndexOf("FriendTopLimit"));
            //领取新赠送邮件需要时间过滤
            titleIndex.Add(currentTitles.IndexOf("FriendAwardXdlNum"));
            //好友数量最大数量
            titleIndex.Add(currentTitles.IndexOf("FriendCount"));
            //菜单签入强度影响公式
            titleIndex.Add(currentTitles.IndexOf("SumUpLevel"));
            //城邦使用第N次后就会发生变化
            titleIndex.Add(currentTitles.IndexOf("CityChangeTime"));
            //可购买次数
            titleIndex.Add(currentTitles.IndexOf("SkillBuyNum"));
            //箱子显示对应掉落
            titleIndex.Add(currentTitles.IndexOf("BoxDropShow"));
            //[扩展标记]:多语言ID
            titleIndex.Add(currentTitles.IndexOf("MultiLanguageID"));
            //[扩展标记]:对照ID
            titleIndex.Add(currentTitles.IndexOf("ContrastID"));
            //[扩展标记]:多语言Flag图片贴图ID
            titleIndex.Add(currentTitles.IndexOf("MultiFlagID"));
            //选择语言多语言名字
            titleIndex.Add(currentTitles.IndexOf("ShowLanguageName"));
            //教学任务强制完成ID
            titleIndex.Add(currentTitles.IndexOf("ForceTutorialCompleteId"));
            //每月签到赠送颗数
            titleIndex.Add(currentTitles.IndexOf("MonthlyCardSend"));
            //多语言切换支持语言
            titleIndex.Add(currentTitles.IndexOf("LanguageStr"));
            //默认语言
            titleIndex.Add(currentTitles.IndexOf("DefaultLanguage"));
            //对方城邦防守道具ID
            titleIndex.Add(currentTitles.IndexOf("DefendItemId"));
            //抢夺消耗的体力
            titleIndex.Add(currentTitles.IndexOf("RobConsumeStaminaPoint"));
            //抢夺消耗的道具ID
            titleIndex.Add(currentTitles.IndexOf("RobConsumeItemId"));
            //每X秒恢复1点体力
            titleIndex.Add(currentTitles.IndexOf("StaminaRecovery"));
            //装备信模板里面的品质等级
            titleIndex.Add(currentTitles.IndexOf("EffectQuality"));
            //多语言切换支持地域
            titleIndex.Add(currentTitles.IndexOf("LanguageLocale"));
            //抢夺保护时间
            titleIndex.Add(currentTitles.IndexOf("ProtectedTime"));
            //体力恢复倒计时
            titleIndex.Add(currentTitles.IndexOf("StaminaRecoveryTime"));
            //箱子抽取刷新时间
            titleIndex.Add(currentTitles.IndexOf("RefreshTime"));
            //刷新抽取转盘CD
            titleIndex.Add(currentTitles.IndexOf("RefreshCD"));
            //箱子动画链条滚动
            titleIndex.Add(currentTitles.IndexOf("DrawBoxReel"));
            //领取任务获取体力
            titleIndex.Add(currentTitles.IndexOf("GetTaskPhyicese"));
            //发起抢夺初始怒气
            titleIndex.Add(currentTitles.IndexOf("EnemyInitEnergy"));
            //(改名字卡)
            titleIndex.Add(currentTitles.IndexOf("ChangeNameCfg"));
            //[矿点]资源点类型与生命上限的对应关系
            titleIndex.Add(currentTitles.IndexOf("ResPointClassification"));
            //[矿点]资源点类型占用基础位置的对应关系
            titleIndex.Add(currentTitles.IndexOf("ResPointExtend"));
            //[矿点]资源点采集恢复时间
            titleIndex.Add(currentTitles.IndexOf("ResPointNum"));
            //[矿点]资源点重置冷却时间
            titleIndex.Add(currentTitles.IndexOf("ResPointCountDown"));
            //[矿点]开启保护消耗的疲劳值
            titleIndex.Add(currentTitles.IndexOf("ResPointProtectExpend"));
            //[矿点]掠夺消耗的疲劳值
            titleIndex.Add(currentTitles.IndexOf("ResPointRobExpend"));
            //[矿点]偷取消耗的疲劳值
            titleIndex.Add(currentTitles.IndexOf("ResPointSneakExpend"));
            //[矿点]偷取因保护消耗的额外体力值
            titleIndex.Add(currentTitles.IndexOf("ResPointSneakExtraExpend"));
            //[矿点]偷取选择选项最低保护限制时间
            titleIndex.Add(currentTitles.IndexOf("ResPointChoiceCountDown"));
            //[矿点]偷取选择保护补偿限制开始执行战斗时间
            titleIndex.Add(currentTitles.IndexOf("ResPointBattleCountDown"));
            //[矿点]放弃资源点消耗表
            titleIndex.Add(currentTitles.IndexOf("ResPointAbandonExpend"));
            //[矿点]资源点可占领最低品质限制
            titleIndex.Add(currentTitles.IndexOf("ResPointQualityRequire"));
            //[矿点]资源点偷取道具ID
            titleIndex.Add(currentTitles.IndexOf("ResSneakItemId"));
            //[矿点]资源点防御道具ID
            titleIndex.Add(currentTitles.IndexOf("ResDefendItemId"));
            //[矿点]增加资源地容量需要的道具
            titleIndex.Add(currentTitles.IndexOf("ResPointIncreaseExpend"));
            //[矿点]资源点保护执行天数
            titleIndex.Add(currentTitles.IndexOf("ResPointProtectLength"));
            //[矿点]资源点偷取保护执行天数
            titleIndex.Add(currentTitles.IndexOf("ResPointSneakBenifit"));
            //[矿点]资源点偷取资源比例
            titleIndex.Add(currentTitles.IndexOf("ResPointMineGuaranteed"));
            //[矿点]资源点生产消耗表
            titleIndex.Add(currentTitles.IndexOf("ResPointOwnLimit"));
            //[矿点]资源点生产量
            titleIndex.Add(currentTitles.IndexOf("ResPointExtendLimit"));
            //[矿点]英雄联系功能开启等级
            titleIndex.Add(currentTitles.IndexOf("HeroContactOpenLevel"));

            // At this point the list holds 105 positions, one per Add above, in the same order
            // that ReadInstance reads as titleIndex[0] to titleIndex[104]. A header missing from
            // the row gives -1 from IndexOf, and a header that appears twice resolves to its first
            // column. For example, titles {"Id", "RenameMonsy"} give slot 18 the value 1 and every
            // other slot -1. A new column needs its Add appended here and a matching block at the
            // same slot in ReadInstance; inserting it in the middle would shift every later slot.
            return true;
        }

        /// <summary>
        /// 释放验证资源
        /// </summary>
        public static void ReleaseTitleInfos()
        {
            // Only the shared column map is dropped; objects already built keep their values.
            // Because titleIndex is static, this affects every caller. Any ReadInstance call after
            // this and before the next ReadTitleInfos indexes a null list and throws
            // NullReferenceException, so release it only after the last row of the table has been
            // read.
            titleIndex = null;
        }

        /// <summary>
        /// 获取一份表格数据实例化对象
        /// </summary>
        /// <returns></returns>
        public static LJDtGameMasterTab ReadInstance(string[] segments, bool checkSpecialChar)
        {
            // Each property starts at its type default and keeps it when its slot holds -1: 0 for
            // numbers, and null for strings, lists and dictionaries. A sheet that lacks a column
            // therefore yields null collections, and callers must check for them. segments must
            // come from a row of the same table whose titles were passed to ReadTitleInfos. It
            // must also be long enough for the largest column index found, or the array access
            // throws IndexOutOfRangeException.
            LJDtGameMasterTab LJDtGameMasterTabObj = new LJDtGameMasterTab();
            //英雄初始等级战斗力影响值
            if (titleIndex[0] > -1)
            {
                // Slot numbers must match the Add order in ReadTitleInfos, so slot 0 is the column
                // headed HeroLevelFighteValue. For example, if that header is the fourth title,
                // titleIndex[0] is 3, segments[3] is parsed as an int, and the result lands here.
                LJDtGameMasterTabObj.HeroLevelFighteValue = LJStringConverter.StringToValue<int>(segments[titleIndex[0]]);
            }

            //英雄战斗力等级阶数影响值
            if (titleIndex[1] > -1)
            {
                // Slot 1 is the HeroInitFighteValue header, the second Add. Swapping these two
                // blocks without swapping the Adds would cross the two values silently, because
                // both are ints and no type check would fail.
                LJDtGameMasterTabObj.HeroInitFighteValue = LJStringConverter.StringToValue<int>(segments[titleIndex[1]]);
            }

            //动态邮件ID起始值
            if (titleIndex[2] > -1)
            {
                // This is the only long setting in the table. It is parsed with
                // StringToValue<long>, so an ID beyond the int range still fits.
                LJDtGameMasterTabObj.DynamicMailBeginId = LJStringConverter.StringToValue<long>(segments[titleIndex[2]]);
            }

            //触发玩家最少执行时间
            if (titleIndex[3] > -1)
            {
                // This and the two mail settings after it are parsed as floats. What a blank or
                // malformed cell turns into is decided inside LJStringConverter, not here.
                LJDtGameMasterTabObj.TriggerMinExeTime = LJStringConverter.StringToValue<float>(segments[titleIndex[3]]);
            }

            //邮件有效期
            if (titleIndex[4] > -1)
            {
                LJDtGameMasterTabObj.MailGeneralDays = LJStringConverter.StringToValue<float>(segments[titleIndex[4]]);
            }

            //[扩展标记]:附件保留期
            if (titleIndex[5] > -1)
            {
                LJDtGameMasterTabObj.MailAttachmentDays = LJStringConverter.StringToValue<float>(segments[titleIndex[5]]);
            }

            //通用Icon资源ID
            if (titleIndex[6] > -1)
            {
                // The two resource IDs in slots 6 and 7 are plain ints. A missing column leaves
                // them at 0, and this class does nothing to tell that apart from a real ID of 0.
                LJDtGameMasterTabObj.CommonIconResId = LJStringConverter.StringToValue<int>(segments[titleIndex[6]]);
            }

            //通用模型资源ID
            if (titleIndex[7] > -1)
            {
                LJDtGameMasterTabObj.CommonModelResId = LJStringConverter.StringToValue<int>(segments[titleIndex[7]]);
            }

            //玩家解锁新技能列表
            if (titleIndex[8] > -1)
            {
                // This calls the list overload with no separator argument, unlike the three fields
                // further down that pass ',' explicitly. The byte element type limits each entry
                // to 0–255.
                LJDtGameMasterTabObj.QualityOpenSkill = LJStringConverter.StringToList<byte>(segments[titleIndex[8]]);
            }

            //体力恢复公式
            if (titleIndex[9] > -1)
            {
                // Only the string properties receive checkSpecialChar. Numeric, list and
                // dictionary cells are converted without it, so the flag has no effect on them.
                LJDtGameMasterTabObj.PhysicalRecovery = LJStringConverter.StringToString(segments[titleIndex[9]], checkSpecialChar);
            }

            //强化回收公式
            if (titleIndex[10] > -1)
            {
                LJDtGameMasterTabObj.EnhancePayback = LJStringConverter.StringToValue<float>(segments[titleIndex[10]]);
            }

            //一键强化次数
            if (titleIndex[11] > -1)
            {
                LJDtGameMasterTabObj.AutoEnhanceTimes = LJStringConverter.StringToValue<int>(segments[titleIndex[11]]);
            }

            //恢复碎片展示ID
            if (titleIndex[12] > -1)
            {
                LJDtGameMasterTabObj.FragIconId = LJStringConverter.StringToValue<int>(segments[titleIndex[12]]);
            }

            //[扩展标记]:背包展示ID
            if (titleIndex[13] > -1)
            {
                LJDtGameMasterTabObj.BagIconId = LJStringConverter.StringToValue<int>(segments[titleIndex[13]]);
            }

            //装备品质颜色
            if (titleIndex[14] > -1)
            {
                // EquipColor, GoldColor and ExpColor are split into lists of strings. HeroColor,
                // just below, is kept as one unsplit string, so code that reads these color
                // settings gets different shapes.
                LJDtGameMasterTabObj.EquipColor = LJStringConverter.StringToList<string>(segments[titleIndex[14]]);
            }

            //英雄品质颜色
            if (titleIndex[15] > -1)
            {
                LJDtGameMasterTabObj.HeroColor = LJStringConverter.StringToString(segments[titleIndex[15]], checkSpecialChar);
            }

            //金币Icon颜色
            if (titleIndex[16] > -1)
            {
                LJDtGameMasterTabObj.GoldColor = LJStringConverter.StringToList<string>(segments[titleIndex[16]]);
            }

            //经验Icon颜色
            if (titleIndex[17] > -1)
            {
                LJDtGameMasterTabObj.ExpColor = LJStringConverter.StringToList<string>(segments[titleIndex[17]]);
            }

            //修改玩家昵称需要的钻石
            if (titleIndex[18] > -1)
            {
                // The column headed "RenameMonsy" (slot 18) is read into RenameMoney. The header
                // text and the property name differ, so the sheet must keep that header spelling;
                // otherwise the slot becomes -1 and the cost stays 0.
                LJDtGameMasterTabObj.RenameMoney = LJStringConverter.StringToValue<int>(segments[titleIndex[18]]);
            }

            //修改玩家昵称冷却时间(单位:天)
            if (titleIndex[19] > -1)
            {
                // Slot 19 reads the RenameDay header as an int. A missing column leaves 0.
                LJDtGameMasterTabObj.RenameDay = LJStringConverter.StringToValue<int>(segments[titleIndex[19]]);
            }

            //竞技场今日挑战次数
            if (titleIndex[20] > -1)
            {
                LJDtGameMasterTabObj.ArenaTimes = LJStringConverter.StringToValue<int>(segments[titleIndex[20]]);
            }

            //竞技场-刷新对手-消耗钻石
            if (titleIndex[21] > -1)
            {
                // The cell is kept as raw text through StringToString, as is ArenaResetMoney in
                // the next slot. This object holds no numeric form of either value.
                LJDtGameMasterTabObj.ArenaRefreshMoney = LJStringConverter.StringToString(segments[titleIndex[21]], checkSpecialChar);
            }

            //竞技场-重置冷却时间
            if (titleIndex[22] > -1)
            {
                LJDtGameMasterTabObj.ArenaResetMoney = LJStringConverter.StringToString(segments[titleIndex[22]], checkSpecialChar);
            }

            //竞技场每次冷却时间
            if (titleIndex[23] > -1)
            {
                // Slot 23 is parsed as an int, unlike the two text settings before it.
                LJDtGameMasterTabObj.ArenaCdTimes = LJStringConverter.StringToValue<int>(segments[titleIndex[23]]);
            }

            //邮件收件人
            if (titleIndex[24] > -1)
            {
                // Receiver and From both pass through StringToString with checkSpecialChar. They
                // stay as single strings with no splitting.
                LJDtGameMasterTabObj.Receiver = LJStringConverter.StringToString(segments[titleIndex[24]], checkSpecialChar);
            }

            //邮件发送人
            if (titleIndex[25] > -1)
            {
                LJDtGameMasterTabObj.From = LJStringConverter.StringToString(segments[titleIndex[25]], checkSpecialChar);
            }

            //技能级别影响列表additions_alt
            if (titleIndex[26] > -1)
            {
                // Like QualityOpenSkill, this is a list of bytes read with the default-separator
                // overload.
                LJDtGameMasterTabObj.SkillRenew = LJStringConverter.StringToList<byte>(segments[titleIndex[26]]);
            }

            //远征已上阵英雄越过第几个坑位
            if (titleIndex[27] > -1)
            {
                // This is a single byte, so the value can only be 0–255.
                LJDtGameMasterTabObj.ExpeditionHeroLimit = LJStringConverter.StringToValue<byte>(segments[titleIndex[27]]);
            }

            //远征复活消耗
            if (titleIndex[28] > -1)
            {
                // ReviveSpend is a list of ints. A missing column leaves it null rather than
                // empty.
                LJDtGameMasterTabObj.ReviveSpend = LJStringConverter.StringToList<int>(segments[titleIndex[28]]);
            }

            //副本开启难度分割关卡
            if (titleIndex[29] > -1)
            {
                LJDtGameMasterTabObj.EliteOpenMissionId = LJStringConverter.StringToValue<int>(segments[titleIndex[29]]);
            }

            //聊天显示条数
            if (titleIndex[30] > -1)
            {
                // The header "ChatNumber" fills ChatNum. The next three slots likewise map the
                // headers WorldMoney, WorldCd and WorldLevel onto WorldChatCost, WorldChatCd and
                // WorldChatLevel, so renaming a property does not require renaming the sheet
                // column.
                LJDtGameMasterTabObj.ChatNum = LJStringConverter.StringToValue<byte>(segments[titleIndex[30]]);
            }

            //世界聊天消耗
            if (titleIndex[31] > -1)
            {
                // The world chat cost is kept as text, while the CD and level that follow are
                // bytes.
                LJDtGameMasterTabObj.WorldChatCost = LJStringConverter.StringToString(segments[titleIndex[31]], checkSpecialChar);
            }

            //世界聊天CD
            if (titleIndex[32] > -1)
            {
                LJDtGameMasterTabObj.WorldChatCd = LJStringConverter.StringToValue<byte>(segments[titleIndex[32]]);
            }

            //世界聊天开放等级
            if (titleIndex[33] > -1)
            {
                LJDtGameMasterTabObj.WorldChatLevel = LJStringConverter.StringToValue<byte>(segments[titleIndex[33]]);
            }

            //黑名单数量
            if (titleIndex[34] > -1)
            {
                LJDtGameMasterTabObj.BlacklistNumber = LJStringConverter.StringToValue<byte>(segments[titleIndex[34]]);
            }

            //其他频道聊天间隔
            if (titleIndex[35] > -1)
            {
                // The chat counts and intervals in slots 30 and 32–35 are all bytes, so each is
                // limited to 0–255.
                LJDtGameMasterTabObj.OtherChannelCD = LJStringConverter.StringToValue<byte>(segments[titleIndex[35]]);
            }

            //[新增]:王冠积分进入加成影响基础值
            if (titleIndex[36] > -1)
            {
                // CoronaBase is a list of ints, while CoronaSpend in the next slot is a single
                // int.
                LJDtGameMasterTabObj.CoronaBase = LJStringConverter.StringToList<int>(segments[titleIndex[36]]);
            }

            //[新增]:王冠入场消耗
            if (titleIndex[37] > -1)
            {
                LJDtGameMasterTabObj.CoronaSpend = LJStringConverter.StringToValue<int>(segments[titleIndex[37]]);
            }

            //[新增]:充值达到此额度时刷新记录值
            if (titleIndex[38] > -1)
            {
                LJDtGameMasterTabObj.ChargeTime = LJStringConverter.StringToValue<int>(segments[titleIndex[38]]);
            }

            //[扩展标记]:英雄属性项目个数，方便效率表格填写
            if (titleIndex[39] > -1)
            {
                LJDtGameMasterTabObj.ParameterCount = LJStringConverter.StringToValue<int>(segments[titleIndex[39]]);
            }

            //[特殊怪物组]:虚拟玩家所使用的怪物列表
            if (titleIndex[40] > -1)
            {
                // The header keeps the spelling VritualBattleMonsterId, and so does the property.
                // The monster list stays as one string here and is not split.
                LJDtGameMasterTabObj.VritualBattleMonsterId = LJStringConverter.StringToString(segments[titleIndex[40]], checkSpecialChar);
            }

            //屏蔽字替换个数
            if (titleIndex[41] > -1)
            {
                LJDtGameMasterTabObj.ChangeWordSum = LJStringConverter.StringToValue<byte>(segments[titleIndex[41]]);
            }

            //开启所有模块
            if (titleIndex[42] > -1)
            {
                // AllOpen is read as a byte. This class stores it without interpreting it.
                LJDtGameMasterTabObj.AllOpen = LJStringConverter.StringToValue<byte>(segments[titleIndex[42]]);
            }

            //[扩展标记]:全局城邦的空置宝箱的位置
            if (titleIndex[43] > -1)
            {
                // The header "CityBoxPositions" is read into AllCityBoxPos as a single string. No
                // parsing of positions happens here.
                LJDtGameMasterTabObj.AllCityBoxPos = LJStringConverter.StringToString(segments[titleIndex[43]], checkSpecialChar);
            }

            //[扩展标记]:会否启用低额次扫荡
            if (titleIndex[44] > -1)
            {
                LJDtGameMasterTabObj.SweepLowPay = LJStringConverter.StringToValue<byte>(segments[titleIndex[44]]);
            }

            //当玩家拥有30张低级扫荡令时可执行低额次扫荡
            if (titleIndex[45] > -1)
            {
                // Slot 45 reads the SweepTicketId header as an int.
                LJDtGameMasterTabObj.SweepTicketId = LJStringConverter.StringToValue<int>(segments[titleIndex[45]]);
            }

            //一键强化所使用的素材
            if (titleIndex[46] > -1)
            {
                // EnhanceItem is the only Dictionary<int, int> in the table and is built by
                // StringToDictionary. The pair format and the handling of repeated keys are
                // decided by that converter.
                LJDtGameMasterTabObj.EnhanceItem = LJStringConverter.StringToDictionary<int, int>(segments[titleIndex[46]]);
            }

            //迷宫重置次数
            if (titleIndex[47] > -1)
            {
                LJDtGameMasterTabObj.LabyrinthResetNum = LJStringConverter.StringToValue<byte>(segments[titleIndex[47]]);
            }

            //[扩展标记]:请求步进次数
            if (titleIndex[48] > -1)
            {
                // The header and the property both use the spelling DimandStepNum. The value is a
                // byte.
                LJDtGameMasterTabObj.DimandStepNum = LJStringConverter.StringToValue<byte>(segments[titleIndex[48]]);
            }

            //金色迷宫的梦魇虚拟一号
            if (titleIndex[49] > -1)
            {
                // The settings in slots 49, 50, 52 and 53 are all kept as raw strings. Slot 51,
                // between them, is the int HeroMaxQuality.
                LJDtGameMasterTabObj.FirstVirtualBattle = LJStringConverter.StringToString(segments[titleIndex[49]], checkSpecialChar);
            }

            //金色迷宫的梦魇虚拟二号
            if (titleIndex[50] > -1)
            {
                LJDtGameMasterTabObj.SecondVirtualBattle = LJStringConverter.StringToString(segments[titleIndex[50]], checkSpecialChar);
            }

            //英雄的最大品质限制
            if (titleIndex[51] > -1)
            {
                LJDtGameMasterTabObj.HeroMaxQuality = LJStringConverter.StringToValue<int>(segments[titleIndex[51]]);
            }

            //金色迷宫的梦魇虚拟一号的掉落
            if (titleIndex[52] > -1)
            {
                LJDtGameMasterTabObj.FirstVirtualBattleDropItem = LJStringConverter.StringToString(segments[titleIndex[52]], checkSpecialChar);
            }

            //金色迷宫的梦魇虚拟二号的掉落
            if (titleIndex[53] > -1)
            {
                LJDtGameMasterTabObj.SecondVirtualBattleDropItem = LJStringConverter.StringToString(segments[titleIndex[53]], checkSpecialChar);
            }

            //好友赠送代币
            if (titleIndex[54] > -1)
            {
                LJDtGameMasterTabObj.FriendPresentXdl = LJStringConverter.StringToValue<int>(segments[titleIndex[54]]);
            }

            //好友领取上限
            if (titleIndex[55] > -1)
            {
                LJDtGameMasterTabObj.FriendTopLimit = LJStringConverter.StringToValue<int>(segments[titleIndex[55]]);
            }

            //领取新赠送邮件需要时间过滤
            if (titleIndex[56] > -1)
            {
                // Although the header ends in Num, this cell is stored as a string, not a number.
                LJDtGameMasterTabObj.FriendAwardXdlNum = LJStringConverter.StringToString(segments[titleIndex[56]], checkSpecialChar);
            }

            //好友数量最大数量
            if (titleIndex[57] > -1)
            {
                LJDtGameMasterTabObj.FriendCount = LJStringConverter.StringToValue<int>(segments[titleIndex[57]]);
            }

            //菜单签入强度影响公式
            if (titleIndex[58] > -1)
            {
                // SumUpLevel is split into a list of strings with the default-separator overload.
                LJDtGameMasterTabObj.SumUpLevel = LJStringConverter.StringToList<string>(segments[titleIndex[58]]);
            }

            //城邦使用第N次后就会发生变化
            if (titleIndex[59] > -1)
            {
                LJDtGameMasterTabObj.CityChangeTime = LJStringConverter.StringToList<byte>(segments[titleIndex[59]]);
            }

            //可购买次数
            if (titleIndex[60] > -1)
            {
                LJDtGameMasterTabObj.SkillBuyNum = LJStringConverter.StringToValue<byte>(segments[titleIndex[60]]);
            }

            //箱子显示对应掉落
            if (titleIndex[61] > -1)
            {
                LJDtGameMasterTabObj.BoxDropShow = LJStringConverter.StringToList<int>(segments[titleIndex[61]]);
            }

            //[扩展标记]:多语言ID
            if (titleIndex[62] > -1)
            {
                // StringToListDictionary yields a Dictionary<int, List<int>>, where each key maps
                // to several ints. MultiFlagID and the resource-point tables in slots 84, 85, 89,
                // 90 and 94 are built the same way.
                LJDtGameMasterTabObj.MultiLanguageID = LJStringConverter.StringToListDictionary<int, int>(segments[titleIndex[62]]);
            }

            //[扩展标记]:对照ID
            if (titleIndex[63] > -1)
            {
                LJDtGameMasterTabObj.ContrastID = LJStringConverter.StringToList<int>(segments[titleIndex[63]]);
            }

            //[扩展标记]:多语言Flag图片贴图ID
            if (titleIndex[64] > -1)
            {
                LJDtGameMasterTabObj.MultiFlagID = LJStringConverter.StringToListDictionary<int, int>(segments[titleIndex[64]]);
            }

            //选择语言多语言名字
            if (titleIndex[65] > -1)
            {
                // ShowLanguageName uses the default-separator overload. LanguageStr and
                // LanguageLocale pass ',' explicitly.
                LJDtGameMasterTabObj.ShowLanguageName = LJStringConverter.StringToList<string>(segments[titleIndex[65]]);
            }

            //教学任务强制完成ID
            if (titleIndex[66] > -1)
            {
                LJDtGameMasterTabObj.ForceTutorialCompleteId = LJStringConverter.StringToValue<int>(segments[titleIndex[66]]);
            }

            //每月签到赠送颗数
            if (titleIndex[67] > -1)
            {
                LJDtGameMasterTabObj.MonthlyCardSend = LJStringConverter.StringToValue<int>(segments[titleIndex[67]]);
            }

            //多语言切换支持语言
            if (titleIndex[68] > -1)
            {
                // This is one of three list fields that pass ',' as the separator (with
                // LanguageLocale and DrawBoxReel), so these cells are always split on commas.
                LJDtGameMasterTabObj.LanguageStr = LJStringConverter.StringToList<string>(segments[titleIndex[68]],',');
            }

            //默认语言
            if (titleIndex[69] > -1)
            {
                // The default language is stored as an int, while LanguageStr holds text entries.
                // No link between the two is checked here.
                LJDtGameMasterTabObj.DefaultLanguage = LJStringConverter.StringToValue<int>(segments[titleIndex[69]]);
            }

            //对方城邦防守道具ID
            if (titleIndex[70] > -1)
            {
                LJDtGameMasterTabObj.DefendItemId = LJStringConverter.StringToValue<int>(segments[titleIndex[70]]);
            }

            //抢夺消耗的体力
            if (titleIndex[71] > -1)
            {
                LJDtGameMasterTabObj.RobConsumeStaminaPoint = LJStringConverter.StringToValue<int>(segments[titleIndex[71]]);
            }

            //抢夺消耗的道具ID
            if (titleIndex[72] > -1)
            {
                LJDtGameMasterTabObj.RobConsumeItemId = LJStringConverter.StringToValue<int>(segments[titleIndex[72]]);
            }

            //每X秒恢复1点体力
            if (titleIndex[73] > -1)
            {
                LJDtGameMasterTabObj.StaminaRecovery = LJStringConverter.StringToValue<int>(segments[titleIndex[73]]);
            }

            //装备信模板里面的品质等级
            if (titleIndex[74] > -1)
            {
                LJDtGameMasterTabObj.EffectQuality = LJStringConverter.StringToValue<int>(segments[titleIndex[74]]);
            }

            //多语言切换支持地域
            if (titleIndex[75] > -1)
            {
                // LanguageLocale is split on ',' like LanguageStr. Nothing here checks that the
                // two lists have the same length.
                LJDtGameMasterTabObj.LanguageLocale = LJStringConverter.StringToList<string>(segments[titleIndex[75]],',');
            }

            //抢夺保护时间
            if (titleIndex[76] > -1)
            {
                // ProtectedTime is a list of bytes, so each entry is limited to 0–255.
                LJDtGameMasterTabObj.ProtectedTime = LJStringConverter.StringToList<byte>(segments[titleIndex[76]]);
            }

            //体力恢复倒计时
            if (titleIndex[77] > -1)
            {
                LJDtGameMasterTabObj.StaminaRecoveryTime = LJStringConverter.StringToValue<int>(segments[titleIndex[77]]);
            }

            //箱子抽取刷新时间
            if (titleIndex[78] > -1)
            {
                LJDtGameMasterTabObj.RefreshTime = LJStringConverter.StringToValue<int>(segments[titleIndex[78]]);
            }

            //刷新抽取转盘CD
            if (titleIndex[79] > -1)
            {
                LJDtGameMasterTabObj.RefreshCD = LJStringConverter.StringToValue<int>(segments[titleIndex[79]]);
            }

            //箱子动画链条滚动
            if (titleIndex[80] > -1)
            {
                // DrawBoxReel is the third list that is split explicitly on ','.
                LJDtGameMasterTabObj.DrawBoxReel = LJStringConverter.StringToList<string>(segments[titleIndex[80]], ',');
            }

            //领取任务获取体力
            if (titleIndex[81] > -1)
            {
                LJDtGameMasterTabObj.GetTaskPhyicese = LJStringConverter.StringToValue<int>(segments[titleIndex[81]]);
            }

            //发起抢夺初始怒气
            if (titleIndex[82] > -1)
            {
                LJDtGameMasterTabObj.EnemyInitEnergy = LJStringConverter.StringToValue<int>(segments[titleIndex[82]]);
            }


            //(改名字卡)
            if (titleIndex[83] > -1)
            {
                // ChangeNameCfg is a list of ints read with the default-separator overload.
                LJDtGameMasterTabObj.ChangeNameCfg = LJStringConverter.StringToList<int>(segments[titleIndex[83]]);
            }

            //[矿点]资源点类型与生命上限的对应关系
            if (titleIndex[84] > -1)
            {
                LJDtGameMasterTabObj.ResPointClassification = LJStringConverter.StringToListDictionary<int, int>(segments[titleIndex[84]]);
            }

            //[矿点]资源点类型占用基础位置的对应关系
            if (titleIndex[85] > -1)
            {
                LJDtGameMasterTabObj.ResPointExtend = LJStringConverter.StringToListDictionary<int, int>(segments[titleIndex[85]]);
            }

            //[矿点]资源点采集恢复时间
            if (titleIndex[86] > -1)
            {
                // The resource-point settings in slots 86, 87, 92, 93 and 95–97 are single ints.
                LJDtGameMasterTabObj.ResPointNum = LJStringConverter.StringToValue<int>(segments[titleIndex[86]]);
            }

            //[矿点]资源点重置冷却时间
            if (titleIndex[87] > -1)
            {
                LJDtGameMasterTabObj.ResPointCountDown = LJStringConverter.StringToValue<int>(segments[titleIndex[87]]);
            }

            //[矿点]开启保护消耗的疲劳值
            if (titleIndex[88] > -1)
            {
                // ResPointProtectExpend, ResPointSneakExtraExpend and ResPointIncreaseExpend are
                // flat int lists. The other expend tables in this group are keyed dictionaries.
                LJDtGameMasterTabObj.ResPointProtectExpend = LJStringConverter.StringToList<int>(segments[titleIndex[88]]);
            }

            //[矿点]掠夺消耗的疲劳值
            if (titleIndex[89] > -1)
            {
                LJDtGameMasterTabObj.ResPointRobExpend = LJStringConverter.StringToListDictionary<int, int>(segments[titleIndex[89]]);
            }

            //[矿点]偷取消耗的疲劳值
            if (titleIndex[90] > -1)
            {
                LJDtGameMasterTabObj.ResPointSneakExpend = LJStringConverter.StringToListDictionary<int, int>(segments[titleIndex[90]]);
            }

            //[矿点]偷取因保护消耗的额外体力值
            if (titleIndex[91] > -1)
            {
                LJDtGameMasterTabObj.ResPointSneakExtraExpend = LJStringConverter.StringToList<int>(segments[titleIndex[91]]);
            }

            //[矿点]偷取选择选项最低保护限制时间
            if (titleIndex[92] > -1)
            {
                LJDtGameMasterTabObj.ResPointChoiceCountDown = LJStringConverter.StringToValue<int>(segments[titleIndex[92]]);
            }

            //[矿点]偷取选择保护补偿限制开始执行战斗时间
            if (titleIndex[93] > -1)
            {
                LJDtGameMasterTabObj.ResPointBattleCountDown = LJStringConverter.StringToValue<int>(segments[titleIndex[93]]);
            }

            //[矿点]放弃资源点消耗表
            if (titleIndex[94] > -1)
            {
                LJDtGameMasterTabObj.ResPointAbandonExpend = LJStringConverter.StringToListDictionary<int, int>(segments[titleIndex[94]]);
            }

            //[矿点]资源点可占领最低品质限制
            if (titleIndex[95] > -1)
            {
                LJDtGameMasterTabObj.ResPointQualityRequire = LJStringConverter.StringToValue<int>(segments[titleIndex[95]]);
            }

            //[矿点]资源点偷取道具ID
            if (titleIndex[96] > -1)
            {
                LJDtGameMasterTabObj.ResSneakItemId = LJStringConverter.StringToValue<int>(segments[titleIndex[96]]);
            }

            //[矿点]资源点防御道具ID
            if (titleIndex[97] > -1)
            {
                LJDtGameMasterTabObj.ResDefendItemId = LJStringConverter.StringToValue<int>(segments[titleIndex[97]]);
            }

            //[矿点]增加资源地容量需要的道具
            if (titleIndex[98] > -1)
            {
                LJDtGameMasterTabObj.ResPointIncreaseExpend = LJStringConverter.StringToList<int>(segments[titleIndex[98]]);
            }

            //[矿点]资源点保护执行天数
            if (titleIndex[99] > -1)
            {
                // Slots 99–101 are floats. They are the only fractional values among the
                // resource-point settings.
                LJDtGameMasterTabObj.ResPointProtectLength = LJStringConverter.StringToValue<float>(segments[titleIndex[99]]);
            }

            //[矿点]资源点偷取保护执行天数
            if (titleIndex[100] > -1)
            {
                LJDtGameMasterTabObj.ResPointSneakBenifit = LJStringConverter.StringToValue<float>(segments[titleIndex[100]]);
            }

            //[矿点]资源点偷取资源比例
            if (titleIndex[101] > -1)
            {
                LJDtGameMasterTabObj.ResPointMineGuaranteed = LJStringConverter.StringToValue<float>(segments[titleIndex[101]]);
            }

            //[矿点]资源点生产消耗表
            if (titleIndex[102] > -1)
            {
                // Slots 102 and 103 are plain ints.
                LJDtGameMasterTabObj.ResPointOwnLimit = LJStringConverter.StringToValue<int>(segments[titleIndex[102]]);
            }

            //[矿点]资源点生产量
            if (titleIndex[103] > -1)
            {
                LJDtGameMasterTabObj.ResPointExtendLimit = LJStringConverter.StringToValue<int>(segments[titleIndex[103]]);
            }
            //[矿点]英雄联系功能开启等级
            if (titleIndex[104] > -1)
            {
                // Slot 104 is the last one, matching the final Add in ReadTitleInfos. A setting
                // appended later takes slot 105 in both places.
                LJDtGameMasterTabObj.HeroContactOpenLevel = LJStringConverter.StringToValue<int>(segments[titleIndex[104]]);
            }

            // The object is returned even if no slot matched. In that case every property holds
            // its default.
            return LJDtGameMasterTabObj;
        }
        #endregion

        #region properties

        /// <summary>
        /// 获取该表格主键
        /// </summary>
        public override int Key
        {
            // Overrides the base class key.
            get
            {
                // The key is a constant, not read from any column, so every instance of this table
                // reports the same key, 0.
                return 0;
            }
        }

        /// <summary>
        /// 英雄初始等级战斗力影响值
        /// </summary>
        public int HeroLevelFighteValue
        {
            // Auto-property. It holds 0 unless ReadInstance found the HeroLevelFighteValue column.
            get;
            // protected set lets ReadInstance and subclasses assign the value; all other code can
            // only read it.
            protected set;
        }

        /// <summary>
        /// 英雄战斗力等级阶数影响值
        /// </summary>
        public int HeroInitFighteValue
        {
            get;
            protected set;
        }

        /// <summary>
        /// 动态邮件ID起始值
        /// </summary>
        public long DynamicMailBeginId
        {
            // This is long, matching the StringToValue<long> call in slot 2.
            get;
            protected set;
        }

        /// <summary>
        /// 触发玩家最少执行时间
        /// </summary>
        public float TriggerMinExeTime
        {
            // A float that stays 0 when the TriggerMinExeTime column is absent.
            get;
            protected set;
        }

        /// <summary>
        /// 邮件有效期
        /// </summary>
        public float MailGeneralDays
        {
            get;
            protected set;
        }

        /// <summary>
        /// [扩展标记]:附件保留期
        /// </summary>
        public float MailAttachmentDays
        {
            get;
            protected set;
        }

        /// <summary>
        /// 通用Icon资源ID
        /// </summary>
        public int CommonIconResId
        {
            get;
            protected set;
        }

        /// <summary>
        /// 通用模型资源ID
        /// </summary>
        public int CommonModelResId
        {
            get;
            protected set;
        }

        /// <summary>
        /// 玩家解锁新技能列表
        /// </summary>
        public List<byte> QualityOpenSkill
        {
            // This is null, not an empty list, when the QualityOpenSkill column is absent.
            get;
            protected set;
        }

        /// <summary>
        /// 体力恢复公式
        /// </summary>
        public string PhysicalRecovery
        {
            // Holds whatever StringToString returned for the cell, with checkSpecialChar applied.
            get;
            protected set;
        }

        /// <summary>
        /// 强化回收公式
        /// </summary>
        public float EnhancePayback
        {
            get;
            protected set;
        }

        /// <summary>
        /// 一键强化次数
        /// </summary>
        public int AutoEnhanceTimes
        {
            get;
            protected set;
        }

        /// <summary>
        /// 恢复碎片展示ID
        /// </summary>
        public int FragIconId
        {
            get;
            protected set;
        }

        /// <summary>
        /// [扩展标记]:背包展示ID
        /// </summary>
        public int BagIconId
        {
            get;
            protected set;
        }

        /// <summary>
        /// 装备品质颜色
        /// </summary>
        public List<string> EquipColor
        {
            // The getter hands out the list instance itself, so a caller that changes it changes
            // the shared settings object.
            get;
            protected set;
        }

        /// <summary>
        /// 英雄品质颜色
        /// </summary>
        public string HeroColor
        {
            // A single string, unlike the color lists around it.
            get;
            protected set;
        }

        /// <summary>
        /// 金币Icon颜色
        /// </summary>
        public List<string> GoldColor
        {
            get;
            protected set;
        }

        /// <summary>
        /// 经验Icon颜色
        /// </summary>
        public List<string> ExpColor
        {
            get;
            protected set;
        }

        /// <summary>
        /// 修改玩家昵称需要的钻石
        /// </summary>
        public int RenameMoney
        {
            // Filled from the column headed "RenameMonsy".
            get;
            protected set;
        }

        /// <summary>
        /// 修改玩家昵称冷却时间(单位:天)
        /// </summary>
        public int RenameDay
        {
            get;
            protected set;
        }

        /// <summary>
        /// 竞技场今日挑战次数
        /// </summary>
        public int ArenaTimes
        {
            get;
            protected set;
        }

        /// <summary>
        /// 竞技场-刷新对手-消耗钻石
        /// </summary>
        public string ArenaRefreshMoney
        {
            // Kept as text even though it names a cost.
            get;
            protected set;
        }

        /// <summary>
        /// 竞技场-重置冷却时间
        /// </summary>
        public string ArenaResetMoney
        {
            get;
            protected set;
        }

        /// <summary>
        /// 竞技场每次冷却时间
        /// </summary>
        public int ArenaCdTimes
        {
            get;
            protected set;
        }

        /// <summary>
        /// 邮件收件人
        /// </summary>
        public string Receiver
        {
            get;
            protected set;
        }

        /// <summary>
        /// 邮件发送人
        /// </summary>
        public string From
        {
            get;
            protected set;
        }

        /// <summary>
        /// 技能级别影响列表additions_alt
        /// </summary>
        public List<byte> SkillRenew
        {
            get;
            protected set;
        }

        /// <summary>
        /// 远征已上阵英雄越过第几个坑位
        /// </summary>
        public byte ExpeditionHeroLimit
        {
            // byte, so only 0–255 fits.
            get;
            protected set;
        }

        /// <summary>
        /// 远征复活消耗
        /// </summary>
        public List<int> ReviveSpend
        {
            get;
            protected set;
        }

        /// <summary>
        /// 副本开启难度分割关卡
        /// </summary>
        public int EliteOpenMissionId
        {
            get;
            protected set;
        }

        /// <summary>
        /// 聊天显示条数
        /// </summary>
        public byte ChatNum
        {
            // Filled from the column headed "ChatNumber".
            get;
            protected set;
        }

        /// <summary>
        /// 世界聊天消耗
        /// </summary>
        public string WorldChatCost
        {
            // Filled from the "WorldMoney" column, as a string.
            get;
            protected set;
        }

        /// <summary>
        /// 世界聊天CD
        /// </summary>
        public byte WorldChatCd
        {
            // Filled from the "WorldCd" column.
            get;
            protected set;
        }

        /// <summary>
        /// 世界聊天开放等级
        /// </summary>
        public byte WorldChatLevel
        {
            // Filled from the "WorldLevel" column.
            get;
            protected set;
        }

        /// <summary>
        /// 黑名单数量
        /// </summary>
        public byte BlacklistNumber
        {
            get;
            protected set;
        }

        /// <summary>
        /// 其他频道聊天间隔
        /// </summary>
        public byte OtherChannelCD
        {
            get;
            protected set;
        }

        /// <summary>
        /// [新增]:王冠积分进入加成影响基础值
        /// </summary>
        public List<int> CoronaBase
        {
            get;
            protected set;
        }

        /// <summary>
        /// [新增]:王冠入场消耗
        /// </summary>
        public int CoronaSpend
        {
            get;
            protected set;
        }

        /// <summary>
        /// [新增]:充值达到此额度时刷新记录值
        /// </summary>
        public int ChargeTime
        {
            get;
            protected set;
        }

        /// <summary>
        /// [扩展标记]:英雄属性项目个数，方便效率表格填写
        /// </summary>
        public int ParameterCount
        {
            get;
            protected set;
        }

        /// <summary>
        /// [特殊怪物组]:虚拟玩家所使用的怪物列表
        /// </summary>
        public string VritualBattleMonsterId
        {
            get;
            protected set;
        }

        /// <summary>
        /// 屏蔽字替换个数
        /// </summary>
        public byte ChangeWordSum
        {
            get;
            protected set;
        }

        /// <summary>
        /// 开启所有模块
        /// </summary>
        public byte AllOpen
        {
            // Stores the raw byte from the AllOpen column.
            get;
            protected set;
        }

        /// <summary>
        /// [扩展标记]:全局城邦的空置宝箱的位置
        /// </summary>
        public string AllCityBoxPos
        {
            // Filled from the "CityBoxPositions" column.
            get;
            protected set;
        }

        /// <summary>
        /// [扩展标记]:会否启用低额次扫荡
        /// </summary>
        public byte SweepLowPay
        {
            get;
            protected set;
        }

        /// <summary>
        /// 当玩家拥有30张低级扫荡令时可执行低额次扫荡
        /// </summary>
        public int SweepTicketId
        {
            get;
            protected set;
        }

        /// <summary>
        /// 一键强化所使用的素材
        /// </summary>
        public Dictionary<int, int> EnhanceItem
        {
            // The getter returns the dictionary itself, so entries added or removed by a caller
            // are seen by every other reader of this object. It is null when the column is absent.
            get;
            protected set;
        }

        /// <summary>
        /// 迷宫重置次数
        /// </summary>
        public byte LabyrinthResetNum
        {
            get;
            protected set;
        }

        /// <summary>
        /// [扩展标记]:请求步进次数
        /// </summary>
        public byte DimandStepNum
        {
            get;
            protected set;
        }

        /// <summary>
        /// 金色迷宫的梦魇虚拟一号
        /// </summary>
        public string FirstVirtualBattle
        {
            get;
            protected set;
        }

        /// <summary>
        /// 金色迷宫的梦魇虚拟二号
        /// </summary>
        public string SecondVirtualBattle
        {
            get;
            protected set;
        }

        /// <summary>
        /// 英雄的最大品质限制
        /// </summary>
        public int HeroMaxQuality
        {
            get;
            protected set;
        }

        /// <summary>
        /// 金色迷宫的梦魇虚拟一号的掉落
        /// </summary>
        public string FirstVirtualBattleDropItem
        {
            get;
            protected set;
        }

        /// <summary>
        /// 金色迷宫的梦魇虚拟二号的掉落
        /// </summary>
        public string SecondVirtualBattleDropItem
        {
            get;
            protected set;
        }

        /// <summary>
        /// 好友赠送代币
        /// </summary>
        public int FriendPresentXdl
        {
            get;
            protected set;
        }

        /// <summary>
        /// 好友领取上限
        /// </summary>
        public int FriendTopLimit
        {
            get;
            protected set;
        }

        /// <summary>
        /// 领取新赠送邮件需要时间过滤
        /// </summary>
        public string FriendAwardXdlNum
        {
            get;
            protected set;
        }

        /// <summary>
        /// 好友数量最大数量
        /// </summary>
        public int FriendCount
        {
            get;
            protected set;
        }

        /// <summary>
        /// 菜单签入强度影响公式
        /// </summary>
        public List<string> SumUpLevel
        {
            get;
            protected set;
        }

        /// <summary>
        /// 城邦使用第N次后就会发生变化
        /// </summary>
        public List<byte> CityChangeTime
        {
            get;
            protected set;
        }

        /// <summary>
        /// 可购买次数
        /// </summary>
        public byte SkillBuyNum
        {
            get;
            protected set;
        }

        /// <summary>
        /// 箱子显示对应掉落
        /// </summary>
        public List<int> BoxDropShow
        {
            get;
            protected set;
        }

        /// <summary>
        /// [扩展标记]:多语言ID
        /// </summary>
        public Dictionary<int, List<int>> MultiLanguageID
        {
            // Maps each int key to a list of ints. It is null when the column is absent.
            get;
            protected set;
        }

        /// <summary>
        /// [扩展标记]:对照ID
        /// </summary>
        public List<int> ContrastID
        {
            get;
            protected set;
        }

        /// <summary>
        /// [扩展标记]:多语言Flag图片贴图ID
        /// </summary>
        public Dictionary<int, List<int>> MultiFlagID
        {
            // Same shape as MultiLanguageID.
            get;
            protected set;
        }

        /// <summary>
        /// 选择语言多语言名字
        /// </summary>
        public List<string> ShowLanguageName
        {
            get;
            protected set;
        }

        /// <summary>
        /// 教学任务强制完成ID
        /// </summary>
        public int ForceTutorialCompleteId
        {
            get;
            protected set;
        }

        /// <summary>
        /// 每月签到赠送颗数
        /// </summary>
        public int MonthlyCardSend
        {
            get;
            protected set;
        }
        /// <summary>
        /// 对方城邦防守道具ID
        /// </summary>
        public int DefendItemId
        {
            get;
            protected set;
        }
        /// <summary>
        /// 抢夺消耗的体力
        /// </summary>
        public int RobConsumeStaminaPoint
        {
            get;
            protected set;
        }
        /// <summary>
        /// 抢夺消耗的道具ID
        /// </summary>
        public int RobConsumeItemId
        {
            get;
            protected set;
        }
        /// <summary>
        /// 每X秒恢复1点体力
        /// </summary>
        public int StaminaRecovery
        {
            get;
            protected set;
        }

        /// <summary>
        /// 装备信模板里面的品质等级
        /// </summary>
        public int EffectQuality
        {
            get;
            protected set;
        }
        
        /// <summary>
        /// 多语言切换支持语言
        /// </summary>
        public List<string> LanguageStr
        {
            // Split on ','. It is null when the column is absent.
            get;
            protected set;
        }
        /// <summary>
        /// 默认语言
        /// </summary>
        public int DefaultLanguage
        {
            get;
            protected set;
        }
     
        /// <summary>
        /// 多语言切换支持地域
        /// </summary>
        public List<string> LanguageLocale
        {
            get;
            protected set;
        }

        /// <summary>
        /// 抢夺保护时间
        /// </summary>
        public List<byte> ProtectedTime
        {
            // A list of bytes, so each entry is limited to 0–255.
            get;
            protected set;
        }

        /// <summary>
        /// 体力恢复倒计时
        /// </summary>
        public int StaminaRecoveryTime
        {
            get;
            protected set;
        }

        /// <summary>
        /// 箱子抽取刷新时间
        /// </summary>
        public int RefreshTime
        {
            get;
            protected set;
        }

        /// <summary>
        /// 刷新抽取转盘CD
        /// </summary>
        public int RefreshCD
        {
            get;
            protected set;
        }

        /// <summary>
        /// 箱子动画链条滚动
        /// </summary>
        public List<string> DrawBoxReel
        {
            // Split on ','.
            get;
            protected set;
        }

        //领取任务获取体力
        public int GetTaskPhyicese
        {
            // Filled from slot 81 as an int.
            get;
            protected set;
        }
            
        /// <summary>
        ///发起抢夺初始怒气
        /// </summary>
        public int EnemyInitEnergy
        {
            // Filled from slot 82 as an int.
            get;
            protected set;
        }

        //(改名字卡)
        public List<int> ChangeNameCfg
        {
            // Filled from slot 83 as a list of ints.
            get;
            protected set;
        }

        /// <summary>
        /// [矿点]资源点类型与生命上限的对应关系
        /// </summary>
        public Dictionary<int, List<int>> ResPointClassification
        {
            // A keyed table of int lists built by StringToListDictionary. It is null when the
            // column is absent.
            get;
            protected set;
        }

        /// <summary>
        /// [矿点]资源点类型占用基础位置的对应关系
        /// </summary>
        public Dictionary<int, List<int>> ResPointExtend
        {
            get;
            protected set;
        }

        /// <summary>
        /// [矿点]资源点采集恢复时间
        /// </summary>
        public int ResPointNum
        {
            get;
            protected set;
        }

        /// <summary>
        /// [矿点]资源点重置冷却时间
        /// </summary>
        public int ResPointCountDown
        {
            get;
            protected set;
        }

        /// <summary>
        /// [矿点]开启保护消耗的疲劳值
        /// </summary>
        public List<int> ResPointProtectExpend
        {
            get;
            protected set;
        }

        /// <summary>
        /// [矿点]掠夺消耗的疲劳值
        /// </summary>
        public Dictionary<int, List<int>> ResPointRobExpend
        {
            // Same dictionary shape as ResPointClassification.
            get;
            protected set;
        }

        /// <summary>
        /// [矿点]偷取消耗的疲劳值
        /// </summary>
        public Dictionary<int, List<int>> ResPointSneakExpend
        {
            get;
            protected set;
        }

        /// <summary>
        /// [矿点]偷取因保护消耗的额外体力值
        /// </summary>
        public List<int> ResPointSneakExtraExpend
        {
            get;
            protected set;
        }

        /// <summary>
        /// [矿点]偷取选择选项最低保护限制时间
        /// </summary>
        public int ResPointChoiceCountDown
        {
            get;
            protected set;
        }

        /// <summary>
        /// [矿点]偷取选择保护补偿限制开始执行战斗时间
        /// </summary>
        public int ResPointBattleCountDown
        {
            get;
            protected set;
        }

        /// <summary>
        /// [矿点]放弃资源点消耗表
        /// </summary>
        public Dictionary<int, List<int>> ResPointAbandonExpend
        {
            // Same dictionary shape as ResPointClassification.
            get;
            protected set;
        }

        /// <summary>
        /// [矿点]资源点可占领最低品质限制
        /// </summary>
        public int ResPointQualityRequire
        {
            get;
            protected set;
        }

        /// <summary>
        /// [矿点]资源点偷取道具ID
        /// </summary>
        public int ResSneakItemId
        {
            get;
            protected set;
        }

        /// <summary>
        /// [矿点]资源点防御道具ID
        /// </summary>
        public int ResDefendItemId
        {
            get;
            protected set;
        }

        /// <summary>
        /// [矿点]增加资源地容量需要的道具
        /// </summary>
        public List<int> ResPointIncreaseExpend
        {
            get;
            protected set;
        }

        /// <summary>
        /// [矿点]资源点保护执行天数
        /// </summary>
        public float ResPointProtectLength
        {
            // A float, like the two settings after it.
            get;
            protected set;
        }

        /// <summary>
        /// [矿点]资源点偷取保护执行天数
        /// </summary>
        public float ResPointSneakBenifit
        {
            get;
            protected set;
        }

        /// <summary>
        /// [矿点]资源点偷取资源比例
        /// </summary>
        public float ResPointMineGuaranteed
        {
            get;
            protected set;
        }

        /// <summary>
        /// [矿点]资源点生产消耗表
        /// </summary>
        public int ResPointOwnLimit
        {
            get;
            protected set;
        }

        /// <summary>
        /// [矿点]资源点生产量
        /// </summary>
        public int ResPointExtendLimit
        {
            get;
            protected set;
        }
        
        /// <summary>
        /// [矿点]英雄联系功能开启等级
        /// </summary>
        public int HeroContactOpenLevel
        {
            // The last property, filled from slot 104. It stays 0 when the column is absent.
            get;
            protected set;
        }

        #endregion
    }
}
