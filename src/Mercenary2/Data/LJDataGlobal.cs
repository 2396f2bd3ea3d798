/*
 * Byte id constants for data sets, split by prefix: IdDtCfg values lie between 1 and 77, and the
 * other IdDt values are 68, 71, 76 and 181 to 209. No two constants share a value, and byte limits
 * every id to 0 to 255, so a new id must be an unused number in that range.
 */
using UnityEngine;

namespace Cymevel.Mercenary2.Data
{
    public static class LJDataGlobal
    {
        /// <summary>
        /// Ids 1 to 27 run one apart in declared order, from IdDtCfgGameMaster to IdDtCfgSign.
        /// </summary>
        public const byte IdDtCfgGameMaster = 1;
        public const byte IdDtCfgScene = 2;
        public const byte IdDtCfgUI = 3;
        public const byte IdDtCfgSkill = 4;
        public const byte IdDtCfgBattleSkill = 5;
        public const byte IdDtCfgSkillAction = 6;
        public const byte IdDtCfgBuff = 7;
        public const byte IdDtCfgMap = 8;
        public const byte IdDtCfgMission = 9;
        public const byte IdDtCfgHero = 10;
        public const byte IdDtCfgHeroLevel = 11;
        public const byte IdDtCfgEquipment = 12;
        public const byte IdDtCfgMail = 13;
        public const byte IdDtCfgMonster = 14;
        public const byte IdDtCfgMonsterTeam = 15;
        public const byte IdDtCfgItem = 16;
        public const byte IdDtCfgLanguage = 17;
        public const byte IdDtCfgNumber = 18;
        public const byte IdDtCfgCharLevelSetting = 19;
        public const byte IdDtCfgUIMutex = 20;
        public const byte IdDtCfgCalculate = 21;
        public const byte IdDtCfgCharFace = 22;
        public const byte IdDtCfgShopGoods = 23;
        public const byte IdDtCfgShopMatchs = 24;
        public const byte IdDtCfgShopExpedition = 25;
        public const byte IdDtCfgShopSetting = 26;
        public const byte IdDtCfgSign = 27;
        /// <summary>
        /// Declaration order does not match value order here: 31 to 33 come before 28 to 30, so
        /// reading only the last lines does not show which numbers are taken.
        /// </summary>
        public const byte IdDtCfgArenaRobot = 31;
        public const byte IdDtCfgArenaReward = 32;
        public const byte IdDtCfgBox = 33;
        public const byte IdDtCfgActivityMission = 28;
        public const byte IdDtCfgVipPay = 29;
        public const byte IdDtCfgVip = 30;
        /// <summary>
        /// From IdDtCfgTaskMain at 34 up to IdDtCfgHeroStarPiece at 54, the ids rise one per line.
        /// </summary>
        public const byte IdDtCfgTaskMain = 34;
        public const byte IdDtCfgTaskDaily = 35;
        public const byte IdDtCfgDropBag = 36;
        public const byte IdDtCfgFunctionOpen = 37;
        public const byte IdDtCfgGuideTrigger = 38;
        public const byte IdDtCfgExpedition = 39;
        public const byte IdDtCfgShopSpecial = 40;
        public const byte IdDtCfgStory = 41;
        public const byte IdDtCfgAllianceTuitu = 42;
        public const byte IdDtCfgAllianceMaster = 43;
        public const byte IdDtCfgAllianceIcon = 44;
        public const byte IdDtCfgModel = 45;
        public const byte IdDtCfgReplaceWorld = 46;
        public const byte IdDtCfgRandomName = 47;
        public const byte IdDtCfgCreateCharSetting = 48;
        public const byte IdDtCfgMysticCastle = 49;
        public const byte IdDtCfgPlatform = 50;
        public const byte IdDtCfgShopMysticCastle = 51;
        public const byte IdDtCfgLanguageEN = 52;
        public const byte IdDtCfgFontSetting = 53;
        public const byte IdDtCfgHeroStarPiece = 54;

        /// <summary>
        /// Past 54 the lower range is sparse. The taken values are 66, 68, 71, 72, 76 and 77, which
        /// leaves 55 to 65, 67, 69, 70 and 73 to 75 free below 78.
        /// </summary>
        public const byte IdDtCfgShopAlliance = 66;

        public const byte IdDtCfgShopResourceWar = 72;

        /// <summary>
        /// IdDtShopPeakNess and the IdDt names at 68 and 76 lack the Cfg part, yet they sit among
        /// the IdDtCfg numbers, so the prefix alone does not tell which range an id is in.
        /// </summary>
        public const byte IdDtShopPeakNess = 71;

        public const byte IdDtCfgHeroContacts = 77;

        public const byte IdDtAchievement = 68;

        public const byte IdDtAllianceTechnology = 76;
        /// <summary>
        /// From here the ids run without a gap from 181 to 209, each one more than the line before;
        /// 210 to 255 is the room left in a byte.
        /// </summary>
        public const byte IdDtLevelLoading = 181;
        public const byte IdDtGameInfo = 182;
        public const byte IdDtLogin = 183;
        public const byte IdDtPlayerMe = 184;
        public const byte IdDtPVEFight = 185;
        public const byte IdDtError = 186;
        public const byte IdDtShop = 187;
        public const byte IdDtArena = 188;
        public const byte IdDtTask = 189;
        public const byte IdDtExpediton = 190;
        public const byte IdDtGuide = 191;
        public const byte IdDtStory = 192;
        public const byte IdDtPan = 193;
        public const byte IdDtFunctionTips = 194;
        public const byte IdDtAlliance = 195;
        public const byte IdDtAllianceBattle = 196;
        public const byte IdDtVipPay = 197;
        public const byte IdDtTestCommand = 198;
        public const byte IdDtMazeLogic = 199;
        public const byte IdDtFriends = 200;
        public const byte IdDtArenaFight = 201;
        public const byte IdDtAllianceTuitu = 202;
        public const byte IdDtSwitchPlatform = 203;
        public const byte IdDtPlunder = 204;
        public const byte IdDtPeakedness = 205;
        public const byte IdDtTestArena = 206;
        public const byte IdDtAward = 207;
        public const byte IdDtHeroComment = 208;
        public const byte IdDtResourceFight = 209;
    }
}
