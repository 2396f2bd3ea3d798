/*
 * On its first Update, asks the main state machine to switch to the Login state; the flag keeps
 * the message from being sent again on later frames.
 */
using Cymevel.Mercenary2.Data;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Main;

namespace Cymevel.Mercenary2.Logic.LJLoading
{
    class LJDownLoading
    {
        private bool _StateSwitched = false;

        public LJDownLoading()
        {
        }

        public void Init()
        {
        }
        public void Update()
        {
            //跳转状态
            if (_StateSwitched == false)
            {
                LJGame.Instance.SendMessage(this, MsgTarget.Main, new LJMsgMainChangeState() { NextState = MainStateEnum.Login });
                _StateSwitched = true;
            }
        }
    }
}
