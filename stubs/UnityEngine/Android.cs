// Stands in for the Unity engine part: the Android Java bridge; there is no Java side, so calls answer default values.
using System;

namespace UnityEngine
{
    /// <summary>Calls answer nothing: default values, or a blank AndroidJavaObject so chained calls go on.</summary>
    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args) { ClassName = className; }
        internal string ClassName { get; }
        public T Call<T>(string methodName, params object[] args) { return Answer<T>(); }
        public void CallStatic(string methodName, params object[] args) { }
        public T GetStatic<T>(string fieldName) { return Answer<T>(); }
        public void Dispose() { }
        static T Answer<T>()
        {
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject("");
            if (typeof(T) == typeof(AndroidJavaClass)) return (T)(object)new AndroidJavaClass("");
            return default(T);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
