using System;
using System.Collections.Generic;
using UnityEngine;

namespace Cymevel.Mercenary2.UI.Show.Widget
{
    /// <summary>
    /// A scrolling list. Rows are copies of a template child of the list, named after the
    /// template with the row index appended ("Item0", "Item1", ...), and laid out by the list's
    /// UIGrid or UITable when it has one. The template itself stays hidden.
    /// </summary>
    public class LJUIScrollist : LJUIWidget
    {
        private readonly List<GameObject> items = new List<GameObject>();
        private readonly Dictionary<string, LJUIWidget> widgets = new Dictionary<string, LJUIWidget>();

        /// <summary>
        /// Replaces the rows of the template child named itemName with count copies of it; rows
        /// of other templates stay (a list may show rows of two templates one after the other).
        /// </summary>
        public bool CreateItems(int count, string itemName)
        {
            Predicate<string> isRow = name => name.Length > itemName.Length && name.StartsWith(itemName)
                && name.Substring(itemName.Length).TrimStart('0', '1', '2', '3', '4', '5', '6', '7', '8', '9').Length == 0;
            foreach (GameObject item in items.FindAll(go => go == null || isRow(go.name)))
            {
                items.Remove(item);
                if (item != null)
                {
                    item.SetActive(false);
                    // Off the list at once: rows made anew under the same names are the ones found.
                    item.transform.parent = null;
                    UnityEngine.Object.Destroy(item);
                }
            }
            foreach (string key in new List<string>(widgets.Keys).FindAll(k => isRow(k.Substring(0, k.IndexOf('/')))))
            {
                widgets[key].Destroy();
                widgets.Remove(key);
            }
            if (FindTemplate(itemName) == null)
            {
                return false;
            }
            for (int i = 0; i < count; ++i)
            {
                if (AppendItem(itemName, i) == null)
                {
                    return false;
                }
            }
            RefreshLayout();
            return true;
        }

        /// <summary>
        /// Replaces the rows with count copies of the template child named "Item".
        /// </summary>
        public bool CreateItems(int count)
        {
            return CreateItems(count, "Item");
        }

        public GameObject AppendItem(string itemName)
        {
            return AppendItem(itemName, -1);
        }

        /// <summary>
        /// Adds one copy of the template; an index of -1 names it after the row count.
        /// </summary>
        public GameObject AppendItem(string itemName, int index)
        {
            Transform template = FindTemplate(itemName);
            if (template == null)
            {
                return null;
            }
            GameObject item = (GameObject)UnityEngine.Object.Instantiate(template.gameObject);
            item.name = itemName + (index < 0 ? items.Count : index);
            item.transform.parent = template.parent;
            item.transform.localPosition = template.localPosition;
            item.transform.localScale = template.localScale;
            item.SetActive(true);
            items.Add(item);
            return item;
        }

        /// <summary>
        /// Adds count rows at once, named from startIndex on.
        /// </summary>
        public void AddItems(int count, string itemName, int startIndex)
        {
            for (int i = 0; i < count; ++i)
            {
                AppendItem(itemName, startIndex + i);
            }
            RefreshLayout();
        }

        public void ClearItem()
        {
            foreach (GameObject item in items)
            {
                if (item != null)
                {
                    item.SetActive(false);
                    // Off the list at once: rows made anew under the same names are the ones found.
                    item.transform.parent = null;
                    UnityEngine.Object.Destroy(item);
                }
            }
            items.Clear();
            foreach (LJUIWidget w in widgets.Values)
            {
                w.Destroy();
            }
            widgets.Clear();
        }

        public int GetItemCount()
        {
            return items.Count;
        }

        public void ShowItem(int index)
        {
            if (index >= 0 && index < items.Count)
            {
                items[index].SetActive(true);
            }
        }

        public void HideItem(int index)
        {
            if (index >= 0 && index < items.Count)
            {
                items[index].SetActive(false);
            }
        }

        public void ShowAllItems()
        {
            foreach (GameObject item in items)
            {
                item.SetActive(true);
            }
        }

        public void HideAllItems()
        {
            foreach (GameObject item in items)
            {
                item.SetActive(false);
            }
        }

        public void ResetPosition()
        {
            UIScrollView view = FindScrollView();
            if (view != null)
            {
                view.ResetPosition();
            }
        }

        public void RefreshLayout()
        {
            RefreshLayoutNoDelay();
        }

        /// <summary>
        /// Lines the rows up in the grid or table that holds them.
        /// </summary>
        public void RefreshLayoutNoDelay()
        {
            if (items.Count == 0 || items[0] == null || items[0].transform.parent == null)
            {
                return;
            }
            Transform holder = items[0].transform.parent;
            UIGrid[] grids = holder.gameObject.GetComponents<UIGrid>();
            if (grids.Length > 0)
            {
                grids[0].Reposition();
                return;
            }
            UITable[] tables = holder.gameObject.GetComponents<UITable>();
            if (tables.Length > 0)
            {
                tables[0].Reposition();
            }
        }

        /// <summary>
        /// A widget in the row named itemName: the row itself when childName is the row's name,
        /// else its child named childName.
        /// </summary>
        public T FindWidget<T>(string itemName, string childName) where T : LJUIWidget
        {
            GameObject item = items.Find(go => go != null && go.name == itemName);
            if (item == null)
            {
                return null;
            }
            Transform tran = item.name == childName ? item.transform : FindChildIn(item.transform, childName);
            if (tran == null)
            {
                return null;
            }
            string key = itemName + "/" + childName + "/" + typeof(T).Name;
            LJUIWidget widget;
            if (!widgets.TryGetValue(key, out widget) || widget.cachedTransform != tran)
            {
                widget = Create(typeof(T), tran);
                widgets[key] = widget;
            }
            return widget as T;
        }

        /// <summary>
        /// The child named childName of the row at index (the row itself when so named); null
        /// when there is no such row or child.
        /// </summary>
        public GameObject GetChild(int index, string childName)
        {
            if (index < 0 || index >= items.Count || items[index] == null)
            {
                return null;
            }
            Transform tran = items[index].name == childName ? items[index].transform : FindChildIn(items[index].transform, childName);
            return tran != null ? tran.gameObject : null;
        }

        public override void Destroy()
        {
            ClearItem();
            base.Destroy();
        }

        private Transform FindTemplate(string itemName)
        {
            Transform template = FindChildIn(cachedTransform, itemName);
            if (template != null && template.gameObject.activeSelf && !items.Contains(template.gameObject))
            {
                template.gameObject.SetActive(false);
            }
            return template;
        }

        private UIScrollView FindScrollView()
        {
            if (cachedTransform == null)
            {
                return null;
            }
            UIScrollView[] views = cachedTransform.gameObject.GetComponents<UIScrollView>();
            return views.Length > 0 ? views[0] : null;
        }
    }
}
