using System.Collections.Generic;
using Cymevel.Mercenary2.Data.ProtectedData;
using Cymevel.Mercenary2.UI.Utils;
using Cymevel.MercenarySoldier2.Domain;
using Cymevel.MercenarySoldier2.Protocols;

namespace Cymevel.Mercenary2.Data
{
    /// <summary>
    /// Reads the war-character strings the server sends for other players (arena defenders,
    /// records, expedition enemies) into parse objects and hero data.
    /// </summary>
    public static class LJParsePlayerTools
    {
        /// <summary>
        /// Null for an empty string or a string that is not a player.
        /// </summary>
        public static LJParsePlayer ParsePlayer(string warCharInfo)
        {
            if (string.IsNullOrEmpty(warCharInfo))
            {
                return null;
            }
            return LJStringConvertPlayer.Parse(warCharInfo) as LJParsePlayer;
        }

        /// <summary>
        /// Builds the hero at index of the parsed player as a robot hero (not the local player's).
        /// A skill's config id is looked up in the hero table by type and level. When livings (the
        /// heroes the server deserialized with their stat totals, keyed by hero id) holds the hero,
        /// its row, skills, totals, health and energy are set at once; a side without totals (an
        /// old format with equipment) is worked out from the config tables a few frames later.
        /// </summary>
        public static LJPDtHero ParsePlayerToDtHero(LJParsePlayer parsePlayer, int index, Dictionary<int, LJGameLivingAbstarct> livings)
        {
            LJParseHero parseHero = parsePlayer.Heroes[index];
            LJParseHeroDetailBase detail = (parsePlayer.HeroDetails != null && index < parsePlayer.HeroDetails.Count) ? parsePlayer.HeroDetails[index] : null;

            LJHeroInfo info = new LJHeroInfo();
            info.HeroId = parseHero.Id;
            info.Quality = parseHero.Quality;
            info.Star = parseHero.Star;
            info.StarPiece = parseHero.StartFloor;
            info.Level = parseHero.Level;
            info.ExclusiveInfo = new LJHeroExclusiveInfo();
            info.ExclusiveInfo.EquipEnum = parseHero.ExclusiveEquip;
            info.ExclusiveInfo.StrengthRank = parseHero.ExclusiveEquipStar;
            info.EquipInfos = new Dictionary<string, LJHeroEquipInfo>();
            info.SkillInfos = new Dictionary<string, LJHeroSkillInfo>();
            LJParseHeroDetail equipDetail = detail as LJParseHeroDetail;
            if (equipDetail != null && equipDetail.Equips != null)
            {
                foreach (KeyValuePair<LJEquipmentPositionEnum, LJParseHeroEquip> pair in equipDetail.Equips)
                {
                    LJHeroEquipInfo equip = new LJHeroEquipInfo();
                    equip.Position = pair.Key;
                    equip.Config = pair.Value.EquipId;
                    equip.EnhanceExp = pair.Value.Exp;
                    info.EquipInfos[((byte)pair.Key).ToString()] = equip;
                }
            }
            if (detail != null && detail.Skills != null)
            {
                LJDtHeroTab heroTab = LJUIUtils.Instance.GetHeroTab(parseHero.Id);
                foreach (KeyValuePair<LJSkillTypeEnum, LJParseSkill> pair in detail.Skills)
                {
                    LJHeroSkillInfo skill = new LJHeroSkillInfo();
                    skill.Level = pair.Value.Level;
                    skill.ConfigId = heroTab != null ? heroTab.GetSkillByType((byte)pair.Key, pair.Value.Level) : 0;
                    info.SkillInfos[((byte)pair.Key).ToString()] = skill;
                }
            }

            LJPDtHero hero = new LJPDtHero();
            hero.IsRobot = true;
            LJGameLivingAbstarct living;
            if (livings != null && livings.TryGetValue(parseHero.Id, out living) && living != null)
            {
                hero.Prepare(info, living);
            }
            else
            {
                hero.Prepare(info, (DataPreparedHandler)null);
            }
            if (detail != null && detail.Buffs != null)
            {
                hero.Buffs = new Dictionary<int, int>(detail.Buffs);
            }
            return hero;
        }
    }
}
