/*
 * Declares the abstract configuration base for arena robot rows, tying the generic table config to
 * LJDtArenaRobotTab without adding members.
 */
#pragma warning disable 1591
#pragma warning disable 219
#pragma warning disable 168

namespace Cymevel.Mercenary2.Data
{
    public abstract class LJDtArenaRobotCfg : LJDtTabCfg<LJDtArenaRobotTab>
    {
        #region ConfigField

        #endregion

        #region ConfigProperty

        #endregion

        #region ConfigFunction

        protected LJDtArenaRobotCfg()
        { }
        #endregion
    }
}
