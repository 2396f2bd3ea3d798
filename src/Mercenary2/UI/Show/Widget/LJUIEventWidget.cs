namespace Cymevel.Mercenary2.UI.Show.Widget
{
    /// <summary>
    /// A widget with message handlers: buttons call them with themselves as the argument,
    /// panels with an event string or a LJUIDefine.PanelBaseMessage.
    /// </summary>
    public class LJUIEventWidget : LJUIWidget
    {
        public delegate void MessageListener(object obj);

        private MessageListener listeners = null;

        public void AddMsgHandler(MessageListener listener)
        {
            listeners += listener;
        }

        public void ClearMessage()
        {
            listeners = null;
        }

        public void SendMessage(object msg)
        {
            if (listeners != null)
            {
                listeners(msg);
            }
        }

        public override void Destroy()
        {
            listeners = null;
            base.Destroy();
        }
    }
}
