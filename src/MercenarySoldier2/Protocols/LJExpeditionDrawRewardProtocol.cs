/*
 * Claims an expedition reward. The int MissionId selects the mission and defaults to zero when
 * unset.
 */
namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// 远征领取状态奖励
    /// </summary>
    public class LJExpeditionDrawRewardProtocol : LJClientSendProtocolBase
    {

        public LJExpeditionDrawRewardProtocol()
        {

        }
        
        /// <summary>
        /// 任务Id
        /// </summary>
        public int MissionId { get; set; }

    }
}
