using System;
using UnityEngine;

namespace Cymevel.Mercenary2.UI.Show.Widget
{
    /// <summary>
    /// A C# wrapper over one named child transform of a panel's prefab; what it sets lands on
    /// the NGUI components of that transform.
    /// </summary>
    public abstract class LJUIWidget
    {
        public Transform cachedTransform;

        /// <summary>
        /// Binds the wrapper to its transform. FindWidget calls it once per wrapper.
        /// </summary>
        public virtual void SetTransform(Transform tran)
        {
            cachedTransform = tran;
        }

        public bool Visible
        {
            get { return cachedTransform != null && cachedTransform.gameObject.activeSelf; }
            set { SetVisible(value); }
        }

        public virtual void SetVisible(bool visible)
        {
            if (cachedTransform != null)
            {
                cachedTransform.gameObject.SetActive(visible);
            }
        }

        public virtual void Destroy()
        {
            cachedTransform = null;
        }

        /// <summary>
        /// The NGUI component of type T on the widget's own object (added on a placeholder prefab).
        /// </summary>
        protected T GetNGUI<T>() where T : Component
        {
            return cachedTransform != null ? cachedTransform.GetComponent<T>() : null;
        }

        /// <summary>
        /// The caption: the first label on or below the widget's object, hidden ones included.
        /// </summary>
        protected UILabel GetCaption()
        {
            if (cachedTransform == null)
            {
                return null;
            }
            UILabel[] labels = cachedTransform.GetComponentsInChildren<UILabel>(true);
            return labels.Length > 0 ? labels[0] : cachedTransform.GetComponentInChildren<UILabel>();
        }

        /// <summary>
        /// Makes a wrapper of type T over tran. Panels used as widgets are made with id 0.
        /// </summary>
        public static LJUIWidget Create(Type type, Transform tran)
        {
            if (tran == null || !typeof(LJUIWidget).IsAssignableFrom(type) || type.IsAbstract)
            {
                return null;
            }
            LJUIWidget widget = type.GetConstructor(Type.EmptyTypes) != null
                ? (LJUIWidget)Activator.CreateInstance(type)
                : (LJUIWidget)Activator.CreateInstance(type, new object[] { 0 });
            widget.SetTransform(tran);
            return widget;
        }

        /// <summary>
        /// Depth-first search below root (root itself excluded) for a child named name; a path
        /// ("a/b") is looked up as a path. Under a placeholder prefab a missing child is made.
        /// </summary>
        public static Transform FindChildIn(Transform root, string name)
        {
            if (root == null || string.IsNullOrEmpty(name))
            {
                return null;
            }
            Transform found = name.Contains("/") ? null : SearchChild(root, name);
            if (found == null)
            {
                found = root.Find(name);
            }
            return found;
        }

        private static Transform SearchChild(Transform root, string name)
        {
            for (int i = 0; i < root.childCount; ++i)
            {
                Transform child = root.GetChild(i);
                if (child.name == name)
                {
                    return child;
                }
            }
            for (int i = 0; i < root.childCount; ++i)
            {
                Transform found = SearchChild(root.GetChild(i), name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }
}
