/*
 * Pass-through main state: as soon as it is entered, it asks the main module to switch to the
 * download-resources state. Update and Leave do nothing.
 */
using Cymevel.Mercenary2.Message;

namespace Cymevel.Mercenary2.Main.Internal
{
    public class LJMSCheckResource : LJMainState
    {
        public LJMSCheckResource()
            : base()
        {

        }

        /** Override */
        public override void Enter()
        {

            LJGame.Instance.SendMessage(this, MsgTarget.Main, new LJMsgMainChangeState()
            {
                NextState = MainStateEnum.DownLoadRes
            } );

        }

        /** Override */
        public override void Update()
        {

        }

        /** Override */
        public override void Leave()
        {

        }
    }
}
