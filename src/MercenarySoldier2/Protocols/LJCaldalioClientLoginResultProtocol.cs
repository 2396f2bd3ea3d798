namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// Caldalio login reply: the account guid and the device it is bound to.
    /// </summary>
    public class LJCaldalioClientLoginResultProtocol : LJClientReicveProtocolBase
    {
        public string Guid { get; set; }

        public string DeviceId { get; set; }
    }
}
