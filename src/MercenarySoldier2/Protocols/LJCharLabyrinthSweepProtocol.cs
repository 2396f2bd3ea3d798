/*
 * A sweep request naming one labyrinth stage. The id goes in MapId, unlike the PointId used by the
 * remove and war-end messages.
 */
namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// 扫荡请发CharLabyrinthFlashProtocol或CharLabyrinthInfosProtocol
    /// 扫荡魔域
    /// </summary>
    public class LJCharLabyrinthSweepProtocol : LJClientSendProtocolBase
    {

        public LJCharLabyrinthSweepProtocol()
        {

        }

        /// <summary>
        /// 魔王观关卡Id
        /// </summary>
        public int MapId { get; set; }

    }
}
