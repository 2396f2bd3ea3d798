using UnityEngine;

namespace Cymevel.Mercenary2.Message
{
    /// <summary>
    /// Tells the guide (MsgTarget.Guide) which object its pointer is on and whether the step
    /// covers the whole screen.
    /// </summary>
    public class LJMsgGuiderSetScreen : LJMsgArgs
    {
        public LJMsgGuiderSetScreen(Transform target, bool isScreen)
        {
            Target = target;
            IsScreen = isScreen;
        }

        public Transform Target { get; private set; }

        public bool IsScreen { get; private set; }
    }
}
