using System.Collections.Generic;
using Cymevel.Mercenary2.UI.Show.PanelManager;
using UnityEngine;

namespace Cymevel.Mercenary2.UI.Show.Widget
{
    /// <summary>
    /// A row of tabs: the UIToggle children of the widget, in order. A tap on a tab selects it
    /// and calls the handlers with this widget (GetSelectedIndex tells which).
    /// </summary>
    public class LJUITab : LJUIEventWidget
    {
        private readonly List<UIToggle> tabs = new List<UIToggle>();
        private int selected = -1;

        public override void SetTransform(Transform tran)
        {
            base.SetTransform(tran);
            for (int i = 0; i < tran.childCount; ++i)
            {
                UIToggle[] toggles = tran.GetChild(i).gameObject.GetComponents<UIToggle>();
                if (toggles.Length > 0)
                {
                    int index = tabs.Count;
                    tabs.Add(toggles[0]);
                    toggles[0].AddMessageListener(this, sender => OnTabClick(index));
                }
            }
            // A blank placeholder row (its prefab is missing) has no toggles: a tap on it, from a
            // child made under it on demand, makes that newest child its next tab and selects it.
            if (tabs.Count == 0)
            {
                GetNGUI<UIWidgetContainer>()?.AddMessageListener(this, sender => AddTab(tran));
            }
        }

        private void AddTab(Transform tran)
        {
            if (tran.childCount > tabs.Count)
            {
                int index = tabs.Count;
                UIToggle toggle = tran.GetChild(tran.childCount - 1).GetComponent<UIToggle>();
                tabs.Add(toggle);
                toggle.AddMessageListener(this, sender => OnTabClick(index));
                OnTabClick(index);
            }
        }

        private void OnTabClick(int index)
        {
            if (!LJUIPanelManager.IsTouchable(cachedTransform))
            {
                return;
            }
            SelectTab(index);
            SendMessage(this);
        }

        /// <summary>
        /// Selects a tab without calling the handlers.
        /// </summary>
        public void InitTab(int index)
        {
            SelectTab(index);
        }

        public void SelectTab(int index)
        {
            selected = index;
            for (int i = 0; i < tabs.Count; ++i)
            {
                tabs[i].value = i == index;
            }
        }

        public int GetSelectedIndex()
        {
            return selected;
        }

        public override void Destroy()
        {
            foreach (UIToggle t in tabs)
            {
                t.RemoveMessageListener(this);
            }
            tabs.Clear();
            base.Destroy();
        }
    }
}
