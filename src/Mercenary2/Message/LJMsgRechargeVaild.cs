namespace Cymevel.Mercenary2.Message
{
    /// <summary>
    /// Recharge validation notice for the recharge manager.
    /// </summary>
    public class LJMsgRechargeVaild : LJMsgArgs
    {
    }
}
