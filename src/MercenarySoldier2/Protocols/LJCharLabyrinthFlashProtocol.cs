/*
 * A request to jump within the labyrinth, sending the current stage id and the target stage id,
 * both as ints.
 */
namespace Cymevel.MercenarySoldier2.Protocols
{
    public class LJCharLabyrinthFlashProtocol : LJClientSendProtocolBase
    {

        public LJCharLabyrinthFlashProtocol()
        {

        }
        

        /// <summary>
        /// 当前魔王观关卡Id
        /// </summary>
        public int CurrentPoint { get; set; }

        /// <summary>
        /// 跳转魔王观关卡Id
        /// </summary>
        public int FlashPoint { get; set; }

    }
}
