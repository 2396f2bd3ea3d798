/*
 * Ends a labyrinth challenge for one stage id, plus the fight-end data for that stage.
 */
namespace Cymevel.MercenarySoldier2.Protocols
{
    /// <summary>
    /// 天域挑战结束
    /// </summary>
    public class LJCharLabyrinthWarEndProtocol : LJClientSendProtocolBase
    {

        public LJCharLabyrinthWarEndProtocol()
        {

        }

        /// <summary>
        /// 魔王观关卡Id
        /// </summary>
        public int PointId { get; set; }

        /// <summary>
        /// Wraps the fight-end payload instead of inheriting from LJFighteEndBase, as the activity
        /// and expedition fight-end messages do.
        /// </summary>
        public LJFighteEndBase FighteEndBase { get; set; }

    }

}
