using UnityEngine;

namespace Cymevel.Mercenary2.Entity.UI
{
    /// <summary>
    /// The UI root "UI Root" (NGUI UIRoot, with the UI camera "Camera" under it): the one of the
    /// scene when there is one, else made from the prefab "UI/UIRoot"; kept across scenes. Panels
    /// are put under the camera, PanelRootTran.
    /// Loading is synchronous: the handler runs before Load returns.
    /// </summary>
    public class LJEntityUIRoot
    {
        private const string RootPrefabPath = "UI/UIRoot";
        private const string RootName = "UI Root";

        private GameObject root = null;

        public Transform PanelRootTran { get; private set; }

        /// <summary>
        /// resId is the root's id in the resource index (10); the prefab is read from its fixed
        /// path. async is accepted for the callers' sake.
        /// </summary>
        public void Load(int resId, EntityLoadedHandler handler, bool async)
        {
            if (root == null)
            {
                // The start scene's loading screens already sit under a "UI Root"
                // (LJMSCheckVersion, LJMSGetInfomation look them up there): panels join that root.
                root = GameObject.Find("/" + RootName);
                if (root == null)
                {
                    GameObject prefab = Resources.Load<GameObject>(RootPrefabPath);
                    if (prefab == null)
                    {
                        Debug.LogError("LJEntityUIRoot: no prefab " + RootPrefabPath);
                    }
                    else
                    {
                        root = (GameObject)Object.Instantiate(prefab);
                        root.name = RootName;
                    }
                }
                if (root != null)
                {
                    Object.DontDestroyOnLoad(root);
                    root.GetComponent<UIRoot>();
                    Transform cam = root.transform.Find("Camera");
                    if (cam != null)
                    {
                        cam.GetComponent<UICamera>();
                        PanelRootTran = cam;
                    }
                    else
                    {
                        PanelRootTran = root.transform;
                    }
                }
            }
            if (handler != null)
            {
                handler();
            }
        }
    }
}
