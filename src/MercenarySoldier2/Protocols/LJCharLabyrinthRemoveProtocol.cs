/*
 * A request to remove a labyrinth stage, giving the stage id and a direction enum as the removal
 * mode.
 */
namespace Cymevel.MercenarySoldier2.Protocols
{
    public class LJCharLabyrinthRemoveProtocol : LJClientSendProtocolBase
    {

        public LJCharLabyrinthRemoveProtocol()
        {

        }

        /// <summary>
        /// 魔王观关卡Id
        /// </summary>
        public int PointId { get; set; }

        /// <summary>
        /// 请求移除方式
        /// </summary>
        public LJMazeDirection RemoveType { get; set; }

        /// <summary>
        /// Nested fight-preparation data, null unless the caller sets it.
        /// </summary>
        public LJFightPrepareBase FightPrepareBase { get; set; }

    }
}
