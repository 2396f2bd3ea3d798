/*
 * Declares the abstract configuration base for arena reward rows, tying the generic table config
 * to LJDtArenaRewardTab without adding members.
 */
#pragma warning disable 1591
#pragma warning disable 219
#pragma warning disable 168

namespace Cymevel.Mercenary2.Data
{
    public abstract class LJDtArenaRewardCfg : LJDtTabCfg<LJDtArenaRewardTab>
    {
        #region ConfigField

        #endregion

        #region ConfigProperty

        #endregion

        #region ConfigFunction

        protected LJDtArenaRewardCfg()
        { }
        #endregion
    }
}
