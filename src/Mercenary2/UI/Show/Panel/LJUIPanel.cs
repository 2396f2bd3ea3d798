using System.Collections.Generic;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Show.PanelManager;
using Cymevel.Mercenary2.UI.Show.Widget;
using Cymevel.Mercenary2.UI.Utils;
using UnityEngine;

namespace Cymevel.Mercenary2.UI.Show.Panel
{
    /// <summary>
    /// Base of the screens. A panel wraps the instance of its prefab (cachedTransform, with an
    /// NGUI UIPanel) and finds its widgets by child name. The panel manager makes it, calls
    /// IntialValues once, then Show / Hide / Destroy; the panel reports its life cycle and its
    /// button events to its logic through SendMessage.
    /// </summary>
    public class LJUIPanel : LJUIEventWidget
    {
        /// <summary>
        /// Event the close buttons of many panels send to their logic.
        /// </summary>
        public const string CloseBtnClickEvent = "CloseBtnClickEvent";

        public UIPanel nguiPanel;

        /// <summary>
        /// False while an opening animation runs; Destroy is then put off (delayDestroy) until
        /// it ends. No opening animation is played here, so it is true from the start.
        /// </summary>
        public bool isScaleDone = true;
        public bool delayDestroy = false;

        /// <summary>
        /// Id of the logic that drives the panel (set by LJUILogic).
        /// </summary>
        public int LogicId;

        private class Timer
        {
            public int id;
            public float interval;
            public float fireTime;
            public bool once;
            public bool paused;
            public float pausedLeft;
            public MessageListener callBack;
        }

        private readonly List<Timer> timers = new List<Timer>();
        private int nextTimerId = 0;
        private readonly Dictionary<string, LJUIWidget> widgets = new Dictionary<string, LJUIWidget>();
        private bool inited = false;

        public LJUIPanel(int id)
        {
            PanelId = id;
        }

        /// <summary>
        /// The panel id it was made for (0 for a panel found as a widget).
        /// </summary>
        public int PanelId { get; private set; }

        /// <summary>
        /// How the panel was last shown.
        /// </summary>
        public LJMsgUIShow.MsgArg ShowArg { get; private set; }

        #region life cycle

        /// <summary>
        /// Binds the panel to its prefab instance and runs IntialValues once.
        /// </summary>
        public override void SetTransform(Transform tran)
        {
            base.SetTransform(tran);
            if (tran != null)
            {
                UIPanel[] panels = tran.gameObject.GetComponents<UIPanel>();
                nguiPanel = panels.Length > 0 ? panels[0] : tran.gameObject.AddComponent<UIPanel>();
            }
            if (!inited && tran != null)
            {
                inited = true;
                IntialValues();
            }
        }

        /// <summary>
        /// Finds the widgets and binds their handlers; called once after the prefab is loaded.
        /// </summary>
        public virtual void IntialValues()
        {
        }

        /// <summary>
        /// True once IntialValues has run.
        /// </summary>
        public bool IsInital()
        {
            return inited;
        }

        /// <summary>
        /// Puts the panel under the UI root.
        /// </summary>
        public virtual void SetPanelRoot(Transform parent)
        {
            if (cachedTransform != null)
            {
                cachedTransform.parent = parent;
                cachedTransform.localPosition = Vector3.zero;
                cachedTransform.localScale = Vector3.one;
            }
        }

        public virtual bool Show(LJMsgUIShow.MsgArg arg)
        {
            if (cachedTransform == null)
            {
                return false;
            }
            ShowArg = arg;
            cachedTransform.gameObject.SetActive(true);
            if (arg != null && arg.IsCloseAuto)
            {
                UIUtils.AddAutoClose(new Vector2(Screen.width, Screen.height), cachedTransform, OnPanelCloseAuto);
            }
            SendMessage(LJUIDefine.PanelBaseMessage.PanelShow);
            return true;
        }

        /// <summary>
        /// Called by the manager once the panel is shown and on top.
        /// </summary>
        public virtual void OnPanelShow()
        {
        }

        public virtual void Hide()
        {
            if (cachedTransform != null)
            {
                cachedTransform.gameObject.SetActive(false);
            }
            SendMessage(LJUIDefine.PanelBaseMessage.PanelHide);
        }

        /// <summary>
        /// Tells the logic and frees the prefab instance, the widgets and the timers.
        /// </summary>
        public override void Destroy()
        {
            SendMessage(LJUIDefine.PanelBaseMessage.PanelDestory);
            ClearAllTimer();
            foreach (LJUIWidget w in widgets.Values)
            {
                if (w != this)
                {
                    w.Destroy();
                }
            }
            widgets.Clear();
            if (cachedTransform != null)
            {
                cachedTransform.gameObject.SetActive(false);
                Object.Destroy(cachedTransform.gameObject);
            }
            nguiPanel = null;
            base.Destroy();
        }

        /// <summary>
        /// Puts child under the panel's node of that name (the panel itself when there is none),
        /// keeping its local place.
        /// </summary>
        public void AddChild(string nodeName, Transform child)
        {
            Transform node = FindChild(nodeName, cachedTransform, false);
            if (child != null)
            {
                child.parent = node != null ? node : cachedTransform;
            }
        }

        /// <summary>
        /// Plays a clip of the Animation on the panel's child of that name.
        /// </summary>
        public void PlayAnimation(string childName, string clip, WrapMode mode = WrapMode.Default)
        {
            Transform child = FindChild(childName, cachedTransform, false);
            Animation animation = child != null ? child.GetComponent<Animation>() : null;
            if (animation != null)
            {
                animation[clip].wrapMode = mode;
                animation.Play(clip);
            }
        }

        /// <summary>
        /// Plays a clip of the Animation on the panel's child of that name once the clip playing
        /// there ends (at once when none plays).
        /// </summary>
        public void PlayeAnimationQueued(string childName, string clip)
        {
            Transform child = FindChild(childName, cachedTransform, false);
            Animation animation = child != null ? child.GetComponent<Animation>() : null;
            if (animation != null)
            {
                animation.PlayQueued(clip);
            }
        }

        /// <summary>
        /// Sets the size of the widget (background, frame) of tran.
        /// </summary>
        public void UpdatePanelSize(Transform tran, Vector2 size)
        {
            UIWidget widget = tran != null ? tran.GetComponent<UIWidget>() : null;
            if (widget != null)
            {
                widget.width = (int)size.x;
                widget.height = (int)size.y;
            }
        }

        /// <summary>
        /// The full-screen back of a panel shown over a dimmed screen; a panel has none of its own.
        /// </summary>
        public UIWidget fullBack;

        /// <summary>
        /// Children are looked up live (FindChild), so a child moved under root needs nothing
        /// re-cached.
        /// </summary>
        public void ReCachechildTrans(Transform root)
        {
        }

        public void Release()
        {
            Destroy();
        }

        /// <summary>
        /// A panel above this one was hidden: this one is on top again.
        /// </summary>
        public virtual void SwitchTop()
        {
            SendMessage(LJUIDefine.PanelBaseMessage.PanelSwitchTop);
        }

        /// <summary>
        /// Another panel was shown above this one.
        /// </summary>
        public virtual void SwitchBack()
        {
            SendMessage(LJUIDefine.PanelBaseMessage.PanelSwitchBack);
        }

        public virtual bool SetData(LJUIData data)
        {
            return cachedTransform != null;
        }

        public virtual object GetData(System.Type type)
        {
            return null;
        }

        /// <summary>
        /// Runs due timers; the manager calls it every frame while the panel is shown.
        /// </summary>
        public virtual void OnUpdate()
        {
            if (timers.Count == 0)
            {
                return;
            }
            float now = Time.time;
            foreach (Timer t in timers.ToArray())
            {
                if (t.paused || now < t.fireTime || !timers.Contains(t))
                {
                    continue;
                }
                if (t.once)
                {
                    timers.Remove(t);
                }
                else
                {
                    t.fireTime = now + t.interval;
                }
                t.callBack(t.id);
            }
        }

        /// <summary>
        /// The player tapped outside a panel shown with IsCloseAuto.
        /// </summary>
        protected virtual void OnPanelCloseAuto(object obj)
        {
            SendMessage(LJUIDefine.PanelBaseMessage.PanelAutoHide);
        }

        #endregion

        #region depth

        /// <summary>
        /// Clips the panel's content to a width x height area around its centre.
        /// </summary>
        public void ReClipping(int width, int height)
        {
            if (nguiPanel != null)
            {
                nguiPanel.baseClipRegion = new Vector4(0f, 0f, width, height);
            }
        }

        public void SetPanelDepth(int depth)
        {
            PreSetPanelDepth();
            if (nguiPanel != null)
            {
                nguiPanel.depth = depth;
            }
            PostSetPanelDepth();
        }

        public int GetPanelDepth()
        {
            return nguiPanel != null ? nguiPanel.depth : 0;
        }

        protected virtual void PreSetPanelDepth()
        {
        }

        protected virtual void PostSetPanelDepth()
        {
        }

        /// <summary>
        /// Called after the manager has put the panels in order again.
        /// </summary>
        public virtual void DoAfterRedepth()
        {
        }

        #endregion

        #region widgets and children

        public T FindWidget<T>(string name) where T : LJUIWidget
        {
            return FindWidget<T>(name, cachedTransform, true);
        }

        public T FindWidget<T>(string name, Transform parent) where T : LJUIWidget
        {
            return FindWidget<T>(name, parent, true);
        }

        /// <summary>
        /// The wrapper of type T over the child named name below parent (the panel when null).
        /// Asked twice, it gives the same wrapper.
        /// </summary>
        public T FindWidget<T>(string name, Transform parent, bool showError) where T : LJUIWidget
        {
            Transform tran = FindChild(name, parent, showError);
            if (tran == null)
            {
                return null;
            }
            string key = tran.GetInstanceID() + "/" + typeof(T).FullName;
            LJUIWidget widget;
            if (!widgets.TryGetValue(key, out widget) || widget.cachedTransform != tran)
            {
                widget = Create(typeof(T), tran);
                widgets[key] = widget;
            }
            return widget as T;
        }

        public T FindWidget_Quick<T>(string name) where T : LJUIWidget
        {
            return FindWidget<T>(name, cachedTransform, false);
        }

        public T FindWidget_Quick<T>(string name, Transform parent) where T : LJUIWidget
        {
            return FindWidget<T>(name, parent, false);
        }

        public Transform FindChild(string name)
        {
            return FindChild(name, cachedTransform, true);
        }

        public Transform FindChild(string name, Transform parent)
        {
            return FindChild(name, parent, true);
        }

        /// <summary>
        /// The child named name anywhere below parent (the panel when null); showError logs a
        /// miss.
        /// </summary>
        public Transform FindChild(string name, Transform parent, bool showError)
        {
            Transform root = parent != null ? parent : cachedTransform;
            Transform found = FindChildIn(root, name);
            if (found == null && showError)
            {
                Debug.LogWarning("LJUIPanel: no child " + name + " in " + (root != null ? root.name : "(none)"));
            }
            return found;
        }

        public Transform FindChild_Quick(string name)
        {
            return FindChild(name, cachedTransform, false);
        }

        public Transform FindChild_Quick(string name, Transform parent)
        {
            return FindChild(name, parent, false);
        }

        public Transform FindChild_Quick(string name, Transform parent, bool showError)
        {
            return FindChild(name, parent, showError);
        }

        /// <summary>
        /// Shows or hides the child named name.
        /// </summary>
        public void SetTranVisible(string name, bool visible)
        {
            Transform tran = FindChild(name, cachedTransform, true);
            if (tran != null)
            {
                tran.gameObject.SetActive(visible);
            }
        }

        /// <summary>
        /// Makes the panel modal while it shows (taps on the panels below it are blocked), or
        /// not; the blurred backdrop is not drawn here.
        /// </summary>
        public void SetModel(bool isModel, bool isShowBlurBg)
        {
            LJUIPanelManager.SetPanelModel(PanelId, isModel);
        }

        public void CanelModel()
        {
            SetModel(false, false);
        }

        /// <summary>
        /// Plays the clip of the Animation on tran.
        /// </summary>
        public void PlayAnimation(Transform tran, string clip)
        {
            Animation anim = tran != null ? tran.GetComponent<Animation>() : null;
            if (anim != null)
            {
                anim.Play(clip);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return cachedTransform != null ? cachedTransform.gameObject.AddComponent<T>() : null;
        }

        /// <summary>
        /// Lines up again the NGUI table of the child named name (on it or below it), after rows
        /// were shown, hidden or filled.
        /// </summary>
        public void ResetNGUITable(string name)
        {
            Transform tran = FindChild(name, cachedTransform, true);
            if (tran == null)
            {
                return;
            }
            UITable table = tran.GetComponentInChildren<UITable>();
            if (table != null)
            {
                table.Reposition();
            }
        }

        #endregion

        #region timers

        /// <summary>
        /// Calls callBack every interval seconds (once when once is true); the id cancels it.
        /// </summary>
        public int SetTimer(float interval, MessageListener callBack, bool once = false)
        {
            if (callBack == null)
            {
                return -1;
            }
            Timer t = new Timer
            {
                id = ++nextTimerId,
                interval = interval,
                fireTime = Time.time + interval,
                once = once,
                callBack = callBack,
            };
            timers.Add(t);
            return t.id;
        }

        public void CancelTimer(int id)
        {
            timers.RemoveAll(t => t.id == id);
        }

        public void ClearAllTimer()
        {
            timers.Clear();
        }

        public void PauseTimer(int id)
        {
            Timer t = timers.Find(x => x.id == id);
            if (t != null && !t.paused)
            {
                t.paused = true;
                t.pausedLeft = t.fireTime - Time.time;
            }
        }

        public void ResumeTimer(int id)
        {
            Timer t = timers.Find(x => x.id == id);
            if (t != null && t.paused)
            {
                t.paused = false;
                t.fireTime = Time.time + t.pausedLeft;
            }
        }

        #endregion
    }
}
