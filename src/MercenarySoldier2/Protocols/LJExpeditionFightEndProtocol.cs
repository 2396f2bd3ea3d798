/*
 * Adds nothing to LJFighteEndBase; only its type marks the fight end as an expedition.
 */
namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// 远征战斗结束
    /// </summary>
    public class LJExpeditionFightEndProtocol : LJFighteEndBase
    {

        public LJExpeditionFightEndProtocol()
        {

        }
    }
}
