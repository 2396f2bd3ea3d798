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
        /// Equipment and skills come from the hero's detail; a skill's config id is looked up in
        /// the hero table by type and level.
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
            info.EquipInfos = new Dictionary<string, LJHeroEquipInfo>();
            info.SkillInfos = new Dictionary<string, LJHeroSkillInfo>();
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
            hero.Prepare(info, (DataPreparedHandler)null);
            return hero;
        }
    }
}
