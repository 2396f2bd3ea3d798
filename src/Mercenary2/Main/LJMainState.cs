namespace Cymevel.Mercenary2.Main
{
    /// <summary>
    /// One state of the main state machine (LJMain). LJMain calls Enter once when the state
    /// starts, Update every frame while it runs and Leave once when it is replaced.
    /// </summary>
    public abstract class LJMainState
    {
        protected LJMainState()
        {
        }

        public virtual void Enter()
        {
        }

        /// <summary>
        /// For states that can be entered again while running (a second battle round).
        /// </summary>
        public virtual void AgainEnter()
        {
        }

        public virtual void Update()
        {
        }

        public virtual void Leave()
        {
        }
    }
}
