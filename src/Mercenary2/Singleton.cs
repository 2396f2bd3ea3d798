namespace Cymevel.Mercenary2
{
    /// <summary>
    /// One lazily created instance of T per process, reached as T.GetSingleton or
    /// Singleton&lt;T&gt;.GetSingleton.
    /// </summary>
    public class Singleton<T> where T : new()
    {
        private static T instance;

        public static T GetSingleton
        {
            get
            {
                if (instance == null)
                {
                    instance = new T();
                }
                return instance;
            }
        }
    }
}
