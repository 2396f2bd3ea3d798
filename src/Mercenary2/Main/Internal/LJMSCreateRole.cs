/*
 * Main state for role creation: Enter, Update and Leave are all empty, so this state does no work
 * of its own.
 */
using Cymevel.Mercenary2.Message;

namespace Cymevel.Mercenary2.Main.Internal
{
    public class LJMSCreateRole : LJMainState
    {
        public LJMSCreateRole()
            : base()
        {

        }

        /** Override */
        public override void Enter()
        {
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
