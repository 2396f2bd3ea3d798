namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// 领取兑换奖励的结果
    /// </summary>
    public class LJExchangeGetAwardResultProtocol : LJClientReicveProtocolBase
    {
    }
}
