/*
 * Adds no fields to LJFightPrepareBase; the subclass type alone marks an expedition fight start.
 */
namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// 远征战斗开始
    /// 
    /// </summary>
    public class LJExpeditionFightPrepareProtocol : LJFightPrepareBase
    {

        public LJExpeditionFightPrepareProtocol()
        {

        }

    }
}
