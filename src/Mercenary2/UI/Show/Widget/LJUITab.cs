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
                    AddTab(toggles[0]);
                }
            }
            // A row of no children stands for a blank placeholder prefab: its tabs are the
            // children Tab1 ... Tab5, made as they are looked up.
            int blankTabs = tran.childCount == 0 ? BlankRowTabs : 0;
            for (int i = 1; i <= blankTabs; ++i)
            {
                Transform tab = tran.Find("Tab" + i);
                if (tab != null)
                {
                    AddTab(tab.gameObject.GetComponent<UIToggle>());
                }
            }
        }

        private const int BlankRowTabs = 5;

        private void AddTab(UIToggle toggle)
        {
            int index = tabs.Count;
            tabs.Add(toggle);
            toggle.AddMessageListener(this, sender => OnTabClick(index));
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
