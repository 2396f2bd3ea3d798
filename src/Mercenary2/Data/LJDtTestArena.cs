namespace Cymevel.Mercenary2.Data
{
    /// <summary>
    /// Test arena fight: an arena fight played again on the client, for checking the arena
    /// battle (test fight) or watching it once more (test record).
    /// </summary>
    public class LJDtTestArena : LJData
    {
        public class QPTestArena : LJDtQueryParam
        {
        }

        public class QPTestArenaRecord : LJDtQueryParam
        {
        }

        public class OPTestArenaRecord : LJDtOperationParam
        {
        }

        protected LJArenFightInfo _arenaFightInfo = new LJArenFightInfo();
        public LJArenFightInfo ArenaFightInfo { get { return _arenaFightInfo; } }
    }
}
