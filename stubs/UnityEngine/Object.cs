// Stands in for the Unity engine part: UnityEngine.Object (names, destroyed objects compare equal to null, Destroy, Instantiate, DontDestroyOnLoad).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Gives each engine object an id and a name and makes a destroyed object compare equal to
    /// null. Destroy queues the object with Engine, Instantiate copies it, and RemapFields rewrites
    /// a copied component's fields through a map from originals to clones.
    /// </summary>
    public class Object
    {
        static int lastId;
        int id = ++lastId;
        string objectName = "";
        internal bool destroyed;
        internal bool placeholderAsset;

        public virtual string name { get { return objectName; } set { objectName = value ?? ""; } }
        public int GetInstanceID() { return id; }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }
        public override bool Equals(object other) { return this == (other as Object); }
        public override int GetHashCode() { return id; }

        /// <summary>As in the engine, a destroyed object compares equal to null.</summary>
        public static bool operator ==(Object x, Object y)
        {
            bool xNull = (object)x == null || x.destroyed, yNull = (object)y == null || y.destroyed;
            if (xNull || yNull) return xNull && yNull;
            return ReferenceEquals(x, y);
        }
        public static bool operator !=(Object x, Object y) { return !(x == y); }
        public static implicit operator bool(Object o) { return o != null; }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        /// <summary>Destroys at the end of the frame (or after t seconds).</summary>
        public static void Destroy(Object obj, float t)
        {
            if (obj != null) Engine.ScheduleDestroy(obj, t);
        }
        public static void DestroyImmediate(Object obj)
        {
            if (obj != null) obj.DestroyNow();
        }
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            // Here the root of any object's hierarchy is kept, while Unity applies
            // DontDestroyOnLoad only to root objects and their components and warns otherwise.
            if (go != null) go.transform.root.gameObject.keepOnLoad = true;
        }

        public static Object Instantiate(Object original)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            return original.CloneObject();
        }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            Object clone = Instantiate(original);
            GameObject go = clone as GameObject ?? (clone as Component)?.gameObject;
            if (go != null)
            {
                go.transform.position = position;
                go.transform.rotation = rotation;
            }
            return clone;
        }
        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject go in Engine.objects.ToArray())
                if (!go.destroyed && go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        internal Object MemberwiseCopy()
        {
            Object copy = (Object)MemberwiseClone();
            copy.id = ++lastId;
            copy.destroyed = false;
            return copy;
        }

        internal virtual void DestroyNow() { destroyed = true; }

        /// <summary>Assets (materials, textures, ...) are copied field by field.</summary>
        internal virtual Object CloneObject()
        {
            Object copy = MemberwiseCopy();
            copy.name = name + "(Clone)";
            return copy;
        }

        /// <summary>
        /// Copies the fields of a cloned component: references to objects inside the cloned tree
        /// point at their clones, and collections are copied so clone and original do not share them.
        /// </summary>
        internal static void RemapFields(object copy, Type stopAt, Dictionary<Object, Object> map)
        {
            for (Type t = copy.GetType(); t != null && t != stopAt; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly && f.FieldType.IsValueType) continue;
                    object v = f.GetValue(copy);
                    object nv = RemapValue(v, map);
                    if (!ReferenceEquals(v, nv)) f.SetValue(copy, nv);
                }
            }
        }

        static object RemapValue(object v, Dictionary<Object, Object> map)
        {
            if (v == null) return null;
            Object o = v as Object;
            if ((object)o != null) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            if (v is Array arr)
            {
                Array na = (Array)arr.Clone();
                if (!arr.GetType().GetElementType().IsValueType)
                    for (int i = 0; i < na.Length; i++) na.SetValue(RemapValue(na.GetValue(i), map), i);
                return na;
            }
            Type vt = v.GetType();
            if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList src = (IList)v, nl = (IList)Activator.CreateInstance(vt);
                foreach (object e in src) nl.Add(RemapValue(e, map));
                return nl;
            }
            if (vt.IsGenericType && (vt.GetGenericTypeDefinition() == typeof(Dictionary<,>) || vt.GetGenericTypeDefinition() == typeof(HashSet<>)))
            {
                try { return Activator.CreateInstance(vt, v); } catch (MissingMethodException) { return v; }
            }
            return v;
        }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
}
