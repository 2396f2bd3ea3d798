using System;
using System.Collections.Generic;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.Message.Manager;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Logic;
using Cymevel.Mercenary2.UI.Show.Panel;
using UnityEngine;

namespace Cymevel.Mercenary2.UI.Show.PanelManager
{
    /// <summary>
    /// Makes, shows, hides and frees the panels. A panel is made from LJUIPanelRegistry on its
    /// first show (prefab under the UI root, then its logic) and kept, hidden, until released
    /// (one the registry marks freed on hide is released as it hides).
    /// Shown panels form a stack in show order: the last is the top panel, a modal panel blocks
    /// taps on the panels below it, and the back key hides the top panel.
    /// </summary>
    public class LJUIPanelManager
    {
        private class PanelInfo
        {
            public LJUIPanelRegistry.Entry Entry;
            public LJUIPanel Panel;
            public LJUILogic Logic;
            public bool IsShow;
            public bool IsModel;
        }

        /// <summary>
        /// Depth of the input-blocking overlay (LJUIManager's DisablePanel); panels above it
        /// still take taps while input is disabled.
        /// </summary>
        private const int DisablePanelDepth = 212;

        private static LJUIPanelManager current = null;

        private readonly Dictionary<int, PanelInfo> panels = new Dictionary<int, PanelInfo>();
        private readonly List<PanelInfo> shown = new List<PanelInfo>();
        private readonly List<LJUIData> uiDatas = new List<LJUIData>();

        public Transform uiRootTran;

        /// <summary>
        /// Set while the input-blocking overlay is active.
        /// </summary>
        public static bool InputDisabled { get; set; }

        public void Intial()
        {
            current = this;
            InputDisabled = false;
        }

        #region show, hide, release

        /// <summary>
        /// The panel's queries of loaded data, as it is made and shown, are answered at once: its
        /// show and updates read them right after asking.
        /// </summary>
        public void ShowPanel(LJMsgUIShow msg)
        {
            LJMsgManager.DataAtOnce = true;
            try
            {
                Show(msg);
            }
            finally
            {
                LJMsgManager.DataAtOnce = false;
            }
        }

        private void Show(LJMsgUIShow msg)
        {
            bool created = !panels.ContainsKey(msg.Id);
            PanelInfo info = GetOrCreate(msg.Id);
            if (info == null)
            {
                return;
            }
            // A panel made just now has asked for its tables as it started (IntialValues); one
            // without a logic of its own is shown with its data after those answers (next frame).
            if (created && info.Logic.GetType() == typeof(LJUILogic) && msg.Arg != null && msg.Arg.obj is LJUIData)
            {
                LJGame.Instance.SendMessage(this, MsgTarget.UI, msg);
                return;
            }
            LJMsgUIShow.MsgArg arg = msg.Arg ?? new LJMsgUIShow.MsgArg();
            PanelInfo top = GetTop();
            if (top != null && top != info && msg.Id != LJUIGlobal.IdUITips)
            {
                top.Panel.SwitchBack();
            }
            shown.Remove(info);
            shown.Add(info);
            info.IsShow = true;
            info.IsModel = arg.IsModel;
            if (!info.Panel.Show(arg))
            {
                info.IsShow = false;
                shown.Remove(info);
                return;
            }
            // A panel without a logic of its own takes its data from the show arg.
            if (info.Logic.GetType() == typeof(LJUILogic) && arg.obj is LJUIData)
            {
                info.Panel.SetData((LJUIData)arg.obj);
            }
            if (info.IsShow)
            {
                info.Panel.OnPanelShow();
            }
        }

        public void HidePanel(LJMsgUIHide msg)
        {
            PanelInfo info;
            if (!panels.TryGetValue(msg.Id, out info) || !info.IsShow)
            {
                return;
            }
            bool wasTop = GetTop() == info;
            info.IsShow = false;
            shown.Remove(info);
            info.Panel.Hide();
            if (info.Entry.FreedOnHide)
            {
                ReleasePanel((byte)msg.Id);
            }
            PanelInfo top = GetTop();
            if (wasTop && top != null)
            {
                top.Panel.SwitchTop();
            }
        }

        /// <summary>
        /// Frees a panel: its logic's panel is destroyed (the prefab instance goes) and the
        /// logic cleared; the next show makes it afresh.
        /// </summary>
        public void ReleasePanel(byte id)
        {
            PanelInfo info;
            if (!panels.TryGetValue(id, out info))
            {
                return;
            }
            panels.Remove(id);
            bool wasTop = GetTop() == info;
            shown.Remove(info);
            info.IsShow = false;
            info.Logic.Destroy();
            info.Logic.Clear();
            PanelInfo top = GetTop();
            if (wasTop && top != null)
            {
                top.Panel.SwitchTop();
            }
        }

        public void ReleaseAllPanels()
        {
            foreach (int id in new List<int>(panels.Keys))
            {
                ReleasePanel((byte)id);
            }
        }

        private PanelInfo GetOrCreate(int id)
        {
            PanelInfo info;
            if (panels.TryGetValue(id, out info))
            {
                return info;
            }
            LJUIPanelRegistry.Entry entry = LJUIPanelRegistry.Get(id);
            if (entry == null)
            {
                Debug.LogWarning("LJUIPanelManager: panel " + id + " is not in the registry");
                return null;
            }
            GameObject prefab = Resources.Load<GameObject>(entry.PrefabPath);
            if (prefab == null)
            {
                Debug.LogError("LJUIPanelManager: no prefab " + entry.PrefabPath);
                return null;
            }
            GameObject go = (GameObject)UnityEngine.Object.Instantiate(prefab);
            go.name = entry.Name;
            // The instance starts hidden; Show makes it visible.
            go.SetActive(false);

            LJUIPanel panel = (LJUIPanel)Activator.CreateInstance(entry.PanelType, new object[] { id });
            panel.SetTransform(go.transform);
            panel.SetPanelRoot(uiRootTran);
            LJUILogic logic = (LJUILogic)Activator.CreateInstance(entry.LogicType, new object[] { (byte)id, panel });

            info = new PanelInfo { Entry = entry, Panel = panel, Logic = logic };
            panels.Add(id, info);
            return info;
        }

        /// <summary>
        /// The tips toast draws over every panel and never hides itself, so it is never the top
        /// panel: the back key and the switch to the next top panel go past it.
        /// </summary>
        private PanelInfo GetTop()
        {
            for (int i = shown.Count - 1; i >= 0; --i)
            {
                if (shown[i].Entry.Id != LJUIGlobal.IdUITips)
                {
                    return shown[i];
                }
            }
            return null;
        }

        #endregion

        public void OnUpdate()
        {
            foreach (PanelInfo info in shown.ToArray())
            {
                if (info.IsShow)
                {
                    info.Panel.OnUpdate();
                }
            }
        }

        /// <summary>
        /// Tells each shown panel, in show order, that the panels were ordered again.
        /// </summary>
        public void RedepthUIPanels()
        {
            foreach (PanelInfo info in shown.ToArray())
            {
                info.Panel.DoAfterRedepth();
            }
        }

        /// <summary>
        /// Changes whether a shown panel blocks taps on the panels below it.
        /// </summary>
        public static void SetPanelModel(int id, bool isModel)
        {
            PanelInfo info;
            if (current != null && current.panels.TryGetValue(id, out info))
            {
                info.IsModel = isModel;
            }
        }

        public bool IsPanelShow(int id)
        {
            PanelInfo info;
            return panels.TryGetValue(id, out info) && info.IsShow;
        }

        /// <summary>
        /// By panel class name (the name of its object under the UI root).
        /// </summary>
        public bool IsPanelShow(string name)
        {
            return shown.Exists(info => info.Entry.Name == name);
        }

        public int GetPanelIdByName(string name)
        {
            return LJUIPanelRegistry.GetIdByName(name);
        }

        /// <summary>
        /// The depth of the named panel while it is shown, else -1.
        /// </summary>
        public int CheckPanelDepth(string panelName)
        {
            PanelInfo info = shown.Find(i => i.Entry.Name == panelName);
            return info != null ? info.Panel.GetPanelDepth() : -1;
        }

        /// <summary>
        /// Shows or hides the objects of the shown panels without changing which are shown.
        /// </summary>
        public void SetAllPanelsVisible(bool isVisible)
        {
            foreach (PanelInfo info in shown)
            {
                if (info.Panel.cachedTransform != null)
                {
                    info.Panel.cachedTransform.gameObject.SetActive(isVisible);
                }
            }
        }

        /// <summary>
        /// Panel timers run on Time.time, which stands still while the game is paused.
        /// </summary>
        public void OnPasue()
        {
        }

        public void OnResume()
        {
        }

        /// <summary>
        /// True when tran is active and belongs to a shown panel.
        /// </summary>
        public bool IsTranVisible(Transform tran)
        {
            if (tran == null || !tran.gameObject.activeInHierarchy)
            {
                return false;
            }
            return FindShownOwner(tran) != null;
        }

        /// <summary>
        /// The back key: hides the top panel when the back key may close it.
        /// </summary>
        public bool PopTopPanel()
        {
            PanelInfo top = GetTop();
            if (top == null || !top.Entry.BackCloses)
            {
                return false;
            }
            HidePanel(new LJMsgUIHide(top.Entry.Id));
            return true;
        }

        public LJUILogic GetTopPanel()
        {
            PanelInfo top = GetTop();
            return top != null ? top.Logic : null;
        }

        #region UI data

        public void RegisterUIData(LJUIData data)
        {
            if (data != null && !uiDatas.Contains(data))
            {
                uiDatas.Add(data);
            }
        }

        /// <summary>
        /// Marks every registered UI data disposed, so each singleton is made afresh.
        /// </summary>
        public void ClearAllUIData()
        {
            foreach (LJUIData data in uiDatas)
            {
                data.Dispose();
            }
            uiDatas.Clear();
        }

        #endregion

        #region input

        /// <summary>
        /// Whether a tap on tran reaches it: not while the input overlay is up (except on
        /// panels above it), nor below a shown modal panel.
        /// </summary>
        public static bool IsTouchable(Transform tran)
        {
            if (current == null || tran == null)
            {
                return true;
            }
            PanelInfo owner = current.FindShownOwner(tran);
            if (owner == null)
            {
                return !InputDisabled;
            }
            if (InputDisabled && owner.Panel.GetPanelDepth() <= DisablePanelDepth)
            {
                return false;
            }
            for (int i = current.shown.IndexOf(owner) + 1; i < current.shown.Count; ++i)
            {
                if (current.shown[i].IsModel)
                {
                    return false;
                }
            }
            return true;
        }

        private PanelInfo FindShownOwner(Transform tran)
        {
            for (int i = shown.Count - 1; i >= 0; --i)
            {
                Transform root = shown[i].Panel.cachedTransform;
                if (root != null && tran.IsChildOf(root))
                {
                    return shown[i];
                }
            }
            return null;
        }

        #endregion
    }
}
