namespace Cymevel.Mercenary2.Resource.Internal
{
    /// <summary>
    /// A loaded resource shared by its users; each user holds a reference and gives it back with
    /// UnReffer.
    /// </summary>
    public class LJResObject
    {
        private object obj;
        private int refCount = 0;

        public LJResObject(int resId, object obj)
        {
            ResId = resId;
            this.obj = obj;
        }

        public int ResId { get; private set; }

        public object GetObj()
        {
            return obj;
        }

        public void Reffer()
        {
            refCount++;
        }

        /// <summary>
        /// The object is dropped when the last reference is given back.
        /// </summary>
        public void UnReffer()
        {
            if (refCount > 0)
            {
                refCount--;
            }
            if (refCount == 0)
            {
                obj = null;
            }
        }
    }
}
