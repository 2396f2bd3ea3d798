using System.Collections.Generic;
using Cymevel.Mercenary2.Message.Internal;

namespace Cymevel.Mercenary2.Message.Manager
{
    /// <summary>
    /// Queues messages and hands them, in the order sent, to the handler registered for their
    /// target. Targets are compared by equality, since Guide, Story and Regcharge reuse the bits
    /// of Data, Main and UI.
    /// </summary>
    public sealed class LJMsgManager
    {
        private Dictionary<MsgTarget, IMsgHandler> handlers;
        private Queue<LJMsgItem> queue;
        private bool inited;

        /// <summary>
        /// While set, a message to the data layer is handed over at once, so a query of loaded data
        /// is answered before SendMessage returns (the panel manager sets it while it makes and
        /// shows a panel, whose code reads what it asked for right after asking).
        /// </summary>
        public static bool DataAtOnce { get; set; }

        public bool Initialize()
        {
            if (inited)
            {
                return true;
            }
            handlers = new Dictionary<MsgTarget, IMsgHandler>();
            queue = new Queue<LJMsgItem>();
            inited = true;
            return true;
        }

        /// <summary>
        /// A later registration for the same target replaces the earlier one; null removes it.
        /// </summary>
        public void SetMsgHandler(MsgTarget target, IMsgHandler handler)
        {
            if (handler == null)
            {
                handlers.Remove(target);
            }
            else
            {
                handlers[target] = handler;
            }
        }

        public void SendMessage(object sender, MsgTarget target, LJMsgArgs args)
        {
            if (args == null)
            {
                return;
            }
            IMsgHandler handler;
            if (DataAtOnce && target == MsgTarget.Data && handlers.TryGetValue(target, out handler))
            {
                handler.HandleMsg(sender, args);
                return;
            }
            queue.Enqueue(new LJMsgItem { Sender = sender, Target = target, Args = args });
        }

        /// <summary>
        /// Dispatches every message queued before this call; messages sent while dispatching wait
        /// for the next frame (but see DataAtOnce). A message for a target without a handler is
        /// dropped.
        /// </summary>
        public void Update()
        {
            if (!inited)
            {
                return;
            }
            for (int n = queue.Count; n > 0 && queue.Count > 0; --n)
            {
                LJMsgItem item = queue.Dequeue();
                IMsgHandler handler;
                if (handlers.TryGetValue(item.Target, out handler) && handler != null)
                {
                    handler.HandleMsg(item.Sender, item.Args);
                }
            }
        }
    }
}
