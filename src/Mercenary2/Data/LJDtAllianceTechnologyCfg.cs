/*
 * Declares the abstract configuration base for alliance technology rows, tying the generic table
 * config to LJDtAllianceTechnologyTab without adding members.
 */
#pragma warning disable 1591
#pragma warning disable 219
#pragma warning disable 168

namespace Cymevel.Mercenary2.Data
{
    public abstract class LJDtAllianceTechnologyCfg : LJDtTabCfg<LJDtAllianceTechnologyTab>
    {
        #region ConfigField

        #endregion

        #region ConfigProperty

        #endregion

        #region ConfigFunction

        protected LJDtAllianceTechnologyCfg()
        { }
        #endregion
    }
}
