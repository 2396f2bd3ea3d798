namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// Material MaterialId was made from its chips.
    /// </summary>
    public class LJExclusiveComposeResultProtocol : LJClientReicveProtocolBase
    {
        public int MaterialId { get; set; }
    }
}
