/*
 * Drives the UI layer, starting only after an LJMsgUIRootLoad message arrives. That message starts
 * the root entity load, and its OnEntityOk callback flips inited, builds the shared panel manager
 * and creates the slot and disable panels. After that, HandleMsg routes show, hide, disable and
 * dispose messages to the panel manager or the disable panel. The panel manager is static, so the
 * static queries work without an instance. Each of them returns a fallback (false or -1) until a
 * root has loaded.
 */
using System.Collections.Generic;
using Cymevel.Mercenary2.Entity;
using Cymevel.Mercenary2.Entity.UI;
using Cymevel.Mercenary2.Message;
using Cymevel.Mercenary2.UI.Data;
using Cymevel.Mercenary2.UI.Show.Panel;
using Cymevel.Mercenary2.UI.Show.PanelManager;
using Cymevel.Mercenary2.UI.Sound;
using Cymevel.Mercenary2.UI.Utils;
using UnityEngine;

namespace Cymevel.Mercenary2.UI.Manager
{
    public sealed class LJUIManager : IMsgHandler
    {
        /// <summary>
        /// A panel built in code rather than through the panel manager. It is keyed by name in
        /// dynamicPanels and gets its NGUI UIPanel only when SetTransform receives a non-null
        /// transform.
        /// </summary>
        private class LJUIDynamicPanel : LJUIPanel
        {
            public LJUIDynamicPanel(string name) : base(0)
            {

            }

            public void SetTransform(Transform tran)
            {
                cachedTransform = tran;
                if (cachedTransform != null)
                {
                    nguiPanel = cachedTransform.gameObject.AddComponent<UIPanel>();
                    // The layer is applied to the whole object tree so that every child draws on
                    // the same layer as the panel.
                    NGUITools.SetLayer(cachedTransform.gameObject, 8);
                }
            }
        }
        
        /// <summary>
        /// Set only in OnEntityOk, never in Initialize. Update and HandleMsg treat it as "UI root
        /// loaded".
        /// </summary>
        private bool inited = false;
        // Unity Ui Entity 对象
        private LJEntityUIRoot entity;

        /// <summary>
        /// Static and shared by every LJUIManager instance. Each OnEntityOk replaces it with a new
        /// manager.
        /// </summary>
        private static LJUIPanelManager panelManager = null;
        private UIDisablePanlCtrl disPanel = null;
        //动态的Panel
        private Dictionary<string, LJUIDynamicPanel> dynamicPanels = new Dictionary<string, LJUIDynamicPanel>();

        public LJUIManager()
        {
        }
        /// <summary>
        /// 初始化
        /// </summary>
        /// <returns></returns>
        public bool Initialize()
        {
            // Because inited only turns true once the root has loaded, calls made before that
            // point still clear dynamicPanels and run the sound pool setup again.
            if (inited)
            {
                return true;
            }

            dynamicPanels.Clear();

            //初始化音效池
            LJUISoundPool.Initial();

            return true;
        }

        /// <summary>
        /// update函数
        /// </summary>
        public void Update()
        {
            if (!inited)
            {
                return;
            }

            if (panelManager != null)
            {
                panelManager.OnUpdate();
            }
        }

        /// <summary>
        /// 重新排序
        /// </summary>
        public void ReDepth()
        {
            if (panelManager != null)
            {
                panelManager.RedepthUIPanels();
            }
        }

        private void ReleaseAllPanels()
        {
            panelManager.ReleaseAllPanels();
            foreach (var p in dynamicPanels)
            {
                p.Value.Destroy();
            }
        }

        public static void ReleasePanel(byte id)
        {
            panelManager.ReleasePanel(id);
        }

        private void OnLoadResource()
        {
            entity = new LJEntityUIRoot();
            // The load finishes asynchronously through OnEntityOk. Until then no panel manager
            // exists, and messages other than the root-load one are ignored.
            entity.Load(10, OnEntityOk, false);
        }

        void OnEntityOk()
        {
            //---------1. 初始化对象
            inited = true;

            //Panel管理者
            panelManager = new LJUIPanelManager();
            panelManager.Intial();
            panelManager.uiRootTran = GetUIRootTran();
            this.AddPanel<UISlotControl>("SlotPanel", 210);

            // The disable panel is created hidden. Only LJMsgUIDisable messages toggle it later.
            disPanel = AddPanel<UIDisablePanlCtrl>("DisablePanel", 212);
            if(null != disPanel)
                disPanel.Active(false);

            LJUIUtils.Init();
			
			LJLanguageSetting.Instance.LoadLanguageRes();

        }

        public void HandleMsg(object sender, LJMsgArgs arg)
        {
            if (arg == null)
            {
                return;
            }
            if (!inited)
            {
				// Before loading, only a root-load message does anything. Every other message is
				// dropped rather than queued.
				if( arg is LJMsgUIRootLoad ){
					OnLoadResource();
				}			
                return;
            }
            
            if (arg is LJMsgUIShow)
            {
                LJMsgUIShow msg = (LJMsgUIShow)arg;
                panelManager.ShowPanel(msg);
            }
            else if (arg is LJMsgUIHide)
            {
                LJMsgUIHide msg = (LJMsgUIHide)arg;
                panelManager.HidePanel(msg);
            }
            else if (arg is LJMsgUIDisable)
            {
                LJMsgUIDisable msg = (LJMsgUIDisable)arg;
                if (null != disPanel)
                {
                    // The black mode is stored even when the hide request below is refused.
                    disPanel.IsBlackMode = msg.IsBlackMode;

                    // A request to hide the disable panel is ignored while the relogin data
                    // reports bshow. That keeps input blocked during relogin, and a later message
                    // is needed to hide it.
                    if((msg.Enable == false) && (LJUIDataRelogin.Instance.bshow == true))
                    {
                        return;
                    }
                    disPanel.Active(msg.Enable);
                }
            }
            else if (arg is LJMsgUIDispose)
            {
                LJMsgUIDispose msg = (LJMsgUIDispose)arg;
                // Releases every id in the message, in order.
                for(int i = 0; i < msg.Id.Length; ++i)
                {
                    ReleasePanel(msg.Id[i]);
                }
            }
        }


        //--------------内部方法
        private Transform GetUIRootTran()
        {            
            if (entity != null)
            {
                return entity.PanelRootTran;
            }
            
            return null;
        }

        /// <summary>
        /// Reuses one object per name: a second call with "SlotPanel" finds the cached entry,
        /// resets its depth and adds another T component to the same object. On the first call, a
        /// child named name is created under the UI root, for example "SlotPanel" at depth 210.
        /// Returns null for an empty name.
        /// </summary>
        private T AddPanel<T>(string name, int depth) where T : MonoBehaviour
        {
            if (!string.IsNullOrEmpty(name))
            {
                LJUIDynamicPanel panel = null;
                if (dynamicPanels.ContainsKey(name))
                {
                    panel = dynamicPanels[name];
                }
                else
                {
                    panel = new LJUIDynamicPanel(string.Empty);
                    GameObject tran = UIUtils.CreateChild(GetUIRootTran().gameObject, name);
                    if (null != tran)
                    {
                        panel.SetTransform(tran.transform);
                        dynamicPanels.Add(name, panel);
                    }
                }
                
                if(null != panel)
                {
                    panel.SetPanelDepth(depth);
                    return panel.AddComponent<T>();
                }
            }
            return null;
        }

        // 指定的panel id是否在显示状态
        public static bool IsPanelShow(int id)
        {
            if (panelManager != null)
            {
                return panelManager.IsPanelShow(id);
            }
            return false;
        }
        public static bool IsPanelShow(string name)
        {
            if (panelManager != null)
            {
                return panelManager.IsPanelShow(name);
            }
            return false;
        }

        public static int GetPanelIdByName(string name)
        {
            if (panelManager != null)
            {
                return panelManager.GetPanelIdByName(name);
            }
            // -1 means either there is no panel manager yet or the manager's own lookup result.
            return -1;
        }

        public static void RegisterUIData( LJUIData data )
        {
            if (panelManager != null)
            {
                panelManager.RegisterUIData( data );
            }
        }

        public static void ClearAllUIData()
        {
            if (panelManager != null)
            {
                panelManager.ClearAllUIData();
            }
            
            LJLanguageSetting.Instance.LoadLanguageRes();
        }

        public static int CheckTopPanel(string panelName)
        {
            if(null != panelManager)
            {
                return panelManager.CheckPanelDepth(panelName);
            }
            return -1;
        }
        public static void SetAllPanelsVisible( bool isVisible )
        {
            if( panelManager != null )
            {
                panelManager.SetAllPanelsVisible( isVisible );
            }
        }
        
        public static void OnPause()
        {
            if (panelManager != null)
            {
                panelManager.OnPasue();
            }
        }
        
        public static void OnResume()
        {
            if (panelManager != null)
            {
                panelManager.OnResume();
            }
        }
        
        public static bool IsTranVisible( Transform tran )
        {
            if( panelManager != null )
            {
                return panelManager.IsTranVisible( tran );
            }
            return false;
        }

        /// <summary>
        /// Asks the manager to pop its top panel and passes back its success flag. It returns false
        /// when no manager exists.
        /// </summary>
        public static bool backPanel()
        {
            if (panelManager != null)
            {
                return panelManager.PopTopPanel();
            }
            return false;
        }

        public static int GetTopPanelId()
        {
            if(null != panelManager)
            {
                // Returns the top logic's ID. The result is -1 both before loading and when no
                // panel is on top.
                var topLJUILogic = panelManager.GetTopPanel();
                if(topLJUILogic != null)
                {
                    return topLJUILogic.ID;
                }
            }
            return -1;
        }
 	}

}
