namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// Base of every message the server sends. The reply handlers override ProtocolCode with the
    /// code they are registered under; the base has no code (0).
    /// </summary>
    public class LJClientReicveProtocolBase
    {
        public virtual LJProtocolCode ProtocolCode
        {
            get { return default(LJProtocolCode); }
        }
    }
}
