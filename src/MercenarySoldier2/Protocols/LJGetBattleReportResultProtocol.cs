namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// A battle report asked for.
    /// </summary>
    public class LJGetBattleReportResultProtocol : LJClientReicveProtocolBase
    {
        public LJBattleReportInfo BattleReportInfo { get; set; }
    }
}
