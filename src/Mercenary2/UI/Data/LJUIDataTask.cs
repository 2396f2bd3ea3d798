namespace Cymevel.Mercenary2.UI.Data
{
    /// <summary>
    /// The task screens' data: a screen opened from a task goes back to the tasks when closed.
    /// </summary>
    public class LJUIDataTask : LJUIData
    {
        public bool OpenFromTask;

        private static LJUIDataTask _handler = null;

        public static LJUIDataTask Instance
        {
            get
            {
                if (_handler != null && _handler.IsDispose)
                {
                    _handler = null;
                }
                if (_handler == null)
                {
                    _handler = new LJUIDataTask();
                }
                return _handler;
            }
        }
    }
}
