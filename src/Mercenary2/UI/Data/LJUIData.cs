using Cymevel.Mercenary2.UI.Manager;

namespace Cymevel.Mercenary2.UI.Data
{
    /// <summary>
    /// Base of the UI data singletons. Each registers with the UI manager when made, so
    /// LJUIManager.ClearAllUIData marks it disposed and its Instance getter makes a fresh one.
    /// </summary>
    public class LJUIData
    {
        public delegate void UICallBack(object obj);

        public LJUIData()
        {
            LJUIManager.RegisterUIData(this);
        }

        public bool IsDispose { get; private set; }

        /// <summary>
        /// Marks the data stale; the next Instance read replaces it.
        /// </summary>
        public void Dispose()
        {
            IsDispose = true;
        }
    }
}
