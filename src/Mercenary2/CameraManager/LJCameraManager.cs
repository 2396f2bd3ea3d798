/*
 * Keeps 3D scene cameras, click listener lists, one press and over pair, and a visibility flag,
 * each keyed by camera name. Registration and SetVisible only fill these maps. ClickObject reads
 * them together to pass a tap on a scene object to every camera that is not hidden. Instance
 * creates a persistent host on first use.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Cymevel.Mercenary2.CameraManager
{
    /// <summary>
    /// The 3D cameras of the scenes by name: which are visible, and who hears clicks and presses
    /// on the objects they show. ClickObject hands a click on a scene object to the listeners of
    /// the visible cameras.
    /// </summary>
    public class LJCameraManager : MonoBehaviour
    {
        private static LJCameraManager instance = null;

        private Dictionary<string, Camera> cameras = new Dictionary<string, Camera>();
        private Dictionary<string, List<Action<GameObject>>> clickEvents = new Dictionary<string, List<Action<GameObject>>>();
        private Dictionary<string, KeyValuePair<Action<GameObject>, Action>> pressEvents = new Dictionary<string, KeyValuePair<Action<GameObject>, Action>>();
        /// <summary>
        /// Only an explicit false hides a camera from ClickObject. A name never passed to
        /// SetVisible counts as visible.
        /// </summary>
        private Dictionary<string, bool> visible = new Dictionary<string, bool>();

        public static LJCameraManager Instance
        {
            get
            {
                if (instance == null)
                {
                    GameObject go = new GameObject("LJCameraManager");
                    DontDestroyOnLoad(go);
                    instance = go.AddComponent<LJCameraManager>();
                }
                return instance;
            }
        }

        /// <summary>
        /// AddComponent runs Awake at once, so the getter's own object registers here. A manager
        /// awakened later leaves instance unchanged.
        /// </summary>
        protected void Awake()
        {
            if (instance == null)
            {
                instance = this;
            }
        }

        protected void OnDestroy()
        {
            if (instance == this)
            {
                instance = null;
            }
        }

        public void AddNewCamera(Camera camera)
        {
            if (camera != null)
            {
                // Cameras are keyed by GameObject name, so a camera with the same name replaces
                // the earlier one.
                cameras[camera.name] = camera;
            }
        }

        public void Register3DUIClickEvent(string cameraName, Action<GameObject> handler)
        {
            List<Action<GameObject>> handlers;
            if (!clickEvents.TryGetValue(cameraName, out handlers))
            {
                handlers = new List<Action<GameObject>>();
                clickEvents[cameraName] = handlers;
            }
            // Delegate equality makes a repeated registration a no-op, so each handler runs once
            // per click.
            if (!handlers.Contains(handler))
            {
                handlers.Add(handler);
            }
        }

        public void UnRegister3DUIClickEvent(string cameraName, Action<GameObject> handler)
        {
            List<Action<GameObject>> handlers;
            if (clickEvents.TryGetValue(cameraName, out handlers))
            {
                handlers.Remove(handler);
            }
        }

        public void Register3DUIPressEvent(string cameraName, Action<GameObject> onPress, Action onOver)
        {
            // Each camera has one pair; a later call replaces the earlier one.
            pressEvents[cameraName] = new KeyValuePair<Action<GameObject>, Action>(onPress, onOver);
        }

        public void SetVisible(string cameraName, bool show)
        {
            visible[cameraName] = show;
            Camera camera;
            // A name that was never added, or whose camera was destroyed, is looked up in the
            // scene by object name, and the camera found is not cached. The flag above is stored
            // even when no camera is found.
            if (!cameras.TryGetValue(cameraName, out camera) || camera == null)
            {
                GameObject go = GameObject.Find(cameraName);
                camera = go != null ? go.GetComponent<Camera>() : null;
            }
            if (camera != null)
            {
                camera.enabled = show;
            }
        }

        /// <summary>
        /// A tap on a scene object: press, release and click for every visible camera with
        /// listeners. True when some camera took it.
        /// </summary>
        public bool ClickObject(GameObject obj)
        {
            bool taken = false;
            // Copies are iterated, so a listener may register or unregister during its callback.
            foreach (KeyValuePair<string, List<Action<GameObject>>> kv in new Dictionary<string, List<Action<GameObject>>>(clickEvents))
            {
                bool show;
                if (visible.TryGetValue(kv.Key, out show) && !show)
                {
                    continue;
                }
                KeyValuePair<Action<GameObject>, Action> press;
                if (pressEvents.TryGetValue(kv.Key, out press))
                {
                    // Press and then over fire back to back, before the click handlers.
                    if (press.Key != null) press.Key(obj);
                    if (press.Value != null) press.Value();
                }
                foreach (Action<GameObject> handler in new List<Action<GameObject>>(kv.Value))
                {
                    handler(obj);
                }
                // A camera counts as taking the tap even when its handler list is empty. Example:
                // with visible {A: false} and listeners on A and B, only B's handlers run and the
                // result is true.
                taken = true;
            }
            return taken;
        }
    }
}
