/*
 * Message carrying one int Id, unlike LJMsgUIDispose's byte ids.
 */
namespace Cymevel.Mercenary2.Message
{
    public class LJMsgUIHide : LJMsgArgs
    {
        public LJMsgUIHide(int id)
        {
            Id = id;
        }

        public int Id { get; private set; }
    }
}
