/*
 * Declares the abstract configuration base for battle skill rows, tying the generic table config
 * to LJDtBattleSkillTab without adding members.
 */
#pragma warning disable 1591
#pragma warning disable 219
#pragma warning disable 168

namespace Cymevel.Mercenary2.Data
{
    public abstract class LJDtBattleSkillCfg : LJDtTabCfg<LJDtBattleSkillTab>
    {
        #region ConfigField

        #endregion

        #region ConfigProperty

        #endregion

        #region ConfigFunction

        protected LJDtBattleSkillCfg()
        { }
        #endregion
    }
}
