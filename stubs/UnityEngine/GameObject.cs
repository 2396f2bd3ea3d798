// Stands in for the Unity engine part: GameObject and Component (component lists, active state, Find, SendMessage, cloning of trees).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform tr;
        internal bool activeSelfValue = true;
        /// <summary>A blank stand-in for content the project does not have (a prefab, a scene object).</summary>
        internal bool placeholder;
        /// <summary>A prefab asset: outside the scene, its behaviours do not run.</summary>
        internal bool isAsset;
        internal bool keepOnLoad;

        public int layer { get; set; }
        /// <summary>
        /// Any string is accepted as a tag here, where Unity throws when the tag is not defined in
        /// the project.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false, false) { }
        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (Type t in components) AddComponent(t);
        }
        internal GameObject(string name, bool asset, bool placeholder)
        {
            this.name = name;
            isAsset = asset;
            this.placeholder = placeholder;
            tr = new Transform();
            tr.go = this;
            this.components.Add(tr);
            if (!asset) Engine.objects.Add(this);
        }

        public GameObject gameObject { get { return this; } }
        public Transform transform { get { return tr; } }
        public bool activeSelf { get { return activeSelfValue; } }
        public bool activeInHierarchy
        {
            get { return activeSelfValue && !destroyed && (tr.parentTr == null || tr.parentTr.go.activeInHierarchy); }
        }
        public void SetActive(bool value)
        {
            if (activeSelfValue == value) return;
            activeSelfValue = value;
            Engine.RefreshTree(this);
        }

        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform)) return tr;
            // Attributes such as RequireComponent are not honoured here, so no other component is
            // added with this one, unlike Unity.
            Component c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            components.Add(c);
            if (c is MonoBehaviour mb) Engine.Register(mb);
            return c;
        }

        /// <summary>On a placeholder, a missing component is added so the caller's wiring runs.</summary>
        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (type.IsInstanceOfType(c)) return c;
            return placeholder && CanAdd(type) ? AddComponent(type) : null;
        }
        internal static bool CanAdd(Type type)
        {
            return typeof(Component).IsAssignableFrom(type) && !type.IsAbstract;
        }
        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component c in components)
                if (c is T t) found.Add(t);
            return found.ToArray();
        }
        public Component[] GetComponents(Type type)
        {
            return components.FindAll(c => type.IsInstanceOfType(c)).ToArray();
        }
        public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T)); }
        public Component GetComponentInChildren(Type type)
        {
            Component c = FindInChildren(this, type, false);
            // Unity gives null when no active child has the type; a placeholder here gets the
            // component added to itself instead.
            if (c == null && placeholder && CanAdd(type)) c = AddComponent(type);
            return c;
        }
        static Component FindInChildren(GameObject go, Type type, bool includeInactive)
        {
            if (!includeInactive && !go.activeInHierarchy) return null;
            foreach (Component c in go.components)
                if (type.IsInstanceOfType(c)) return c;
            foreach (Transform child in go.tr.children.ToArray())
            {
                Component c = FindInChildren(child.go, type, includeInactive);
                if (c != null) return c;
            }
            return null;
        }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> found = new List<T>();
            CollectInChildren(this, includeInactive, found);
            return found.ToArray();
        }
        static void CollectInChildren<T>(GameObject go, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            foreach (Component c in go.components)
                if (c is T t) found.Add(t);
            foreach (Transform child in go.tr.children.ToArray())
                CollectInChildren(child.go, includeInactive, found);
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
        /// <summary>Calls the named method (of any visibility) on every behaviour of this object, as the engine does.</summary>
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            if (activeInHierarchy)
                foreach (Component c in components.ToArray())
                    if (c is MonoBehaviour mb && !mb.destroyed)
                        received |= mb.CallMessage(methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        /// <summary>
        /// Finds an active object by name or path ("a/b/c", "/root/child"). In a placeholder scene a
        /// name that is not there (and not an inactive object) gives a blank placeholder object;
        /// below an object the game created itself, a missing child gives null.
        /// </summary>
        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            bool absolute = name.StartsWith("/");
            string[] parts = name.Trim('/').Split('/');
            string rest = string.Join("/", parts, 1, parts.Length - 1);
            foreach (GameObject go in Engine.objects.ToArray())
            {
                if (go.destroyed || go.name != parts[0] || !go.activeInHierarchy) continue;
                if (absolute && go.tr.parentTr != null) continue;
                Transform found = parts.Length == 1 ? go.tr : go.tr.FindPath(rest, true);
                if (found != null) return found.go;
            }
            if (!Engine.placeholderScene) return null;
            // An object that exists but is inactive is not found, as in the engine.
            foreach (GameObject go in Engine.objects.ToArray())
                if (!go.destroyed && go.name == parts[0] && (parts.Length == 1 || go.tr.FindPath(rest, false) != null))
                    return null;
            GameObject root = null;
            foreach (GameObject go in Engine.objects)
                if (!go.destroyed && go.name == parts[0] && go.activeInHierarchy && (!absolute || go.tr.parentTr == null)) { root = go; break; }
            if (root == null)
            {
                // Unity's Find never creates an object; the placeholder made here joins the object
                // list through its constructor, so a later lookup of the same name finds it.
                root = new GameObject(parts[0], false, true);
                Debug.Log("[placeholder] scene object " + parts[0]);
            }
            if (parts.Length == 1) return root;
            Transform t = root.tr.Find(rest);
            return t != null && t.go.activeInHierarchy ? t.go : null;
        }

        internal override void DestroyNow()
        {
            if (destroyed) return;
            List<GameObject> tree = new List<GameObject>();
            Collect(tree);
            foreach (GameObject g in tree)
                foreach (Component c in g.components.ToArray())
                    if (c is MonoBehaviour mb) mb.Deactivate();
            foreach (GameObject g in tree)
                foreach (Component c in g.components.ToArray())
                    if (c is MonoBehaviour mb) mb.FinishDestroy();
            if (tr.parentTr != null) tr.parentTr.children.Remove(tr);
            tr.parentTr = null;
            foreach (GameObject g in tree)
            {
                foreach (Component c in g.components) c.destroyed = true;
                g.destroyed = true;
                Engine.objects.Remove(g);
            }
        }
        internal void Collect(List<GameObject> tree)
        {
            tree.Add(this);
            foreach (Transform child in tr.children) child.go.Collect(tree);
        }

        /// <summary>Deep copy of the tree; clones are scene objects and their behaviours wake up.</summary>
        internal override Object CloneObject()
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(null, map);
            copy.name = name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Value is Component c && !(c is Transform)) RemapFields(c, typeof(Component), map);
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Value is MonoBehaviour mb) Engine.Register(mb);
            Engine.RefreshTree(copy);
            return copy;
        }
        GameObject CloneTree(Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(name, false, placeholder);
            copy.layer = layer;
            copy.tag = tag;
            copy.activeSelfValue = activeSelfValue;
            map[this] = copy;
            map[tr] = copy.tr;
            copy.tr.CopyLocal(tr);
            if (parent != null)
            {
                copy.tr.parentTr = parent;
                parent.children.Add(copy.tr);
            }
            foreach (Component c in components)
            {
                if (c is Transform) continue;
                Component cc = c.CloneComponent();
                cc.go = copy;
                copy.components.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in tr.children)
                child.go.CloneTree(copy.tr, map);
            return copy;
        }
    }

    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go?.tr; } }
        public override string name
        {
            get { return go != null ? go.name : base.name; }
            set { if (go != null) go.name = value; else base.name = value; }
        }

        public Renderer renderer { get { return go.renderer; } }
        public Camera camera { get { return go.camera; } }
        public Animation animation { get { return go.animation; } }
        public Collider collider { get { return go.collider; } }

        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public Component GetComponent(Type type) { return go.GetComponent(type); }
        public T[] GetComponents<T>() { return go.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return go.GetComponentsInChildren<T>(includeInactive); }
        public void SendMessage(string methodName) { go.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { go.SendMessage(methodName, value); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { go.SendMessage(methodName, value, options); }

        /// <summary>Removes the component from its object.</summary>
        internal override void DestroyNow()
        {
            // Unity logs an error when asked to destroy a Transform; this stub returns silently.
            if (destroyed || this is Transform) return;
            if (this is MonoBehaviour mb) { mb.Deactivate(); mb.FinishDestroy(); }
            go?.components.Remove(this);
            destroyed = true;
        }
        /// <summary>Instantiating a component copies its whole object and gives the matching component.</summary>
        internal override Object CloneObject()
        {
            GameObject copy = (GameObject)go.CloneObject();
            return copy.components[go.components.IndexOf(this)];
        }
        internal virtual Component CloneComponent()
        {
            return (Component)MemberwiseCopy();
        }
    }
}
