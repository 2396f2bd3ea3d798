using UnityEngine;
using Cymevel.Mercenary2.Effect;

namespace Cymevel.Mercenary2.Entity.Character
{
    /// <summary>
    /// A character model in the scene: its GameObject and the animation it plays. The animation is
    /// kept as plain state (clip name, speed, time, pause); nothing is rendered.
    /// </summary>
    public class LJEntityCharacter
    {
        private GameObject gameObj;
        private string animName;
        private float animSpeed = 1.0f;
        private float animTime = 0;
        private float animStart = 0;
        private bool animPause = false;

        public GameObject GameObj { get { return gameObj; } }

        public Transform Trans { get { return gameObj != null ? gameObj.transform : null; } }

        /// <summary>
        /// Loads the model named by the resource id and calls the handler once it is in the scene.
        /// The load completes at once, so async is accepted for the callers' sake only.
        /// </summary>
        public void Load(int resId, EntityLoadedHandler handler, bool async = true)
        {
            Object res = Resources.Load(resId.ToString(), typeof(GameObject));
            GameObject go = res != null ? Object.Instantiate(res) as GameObject : new GameObject(resId.ToString());
            SetGameObject(go);
            if (handler != null)
            {
                handler();
            }
        }

        public void Unload()
        {
            if (gameObj != null)
            {
                Object.Destroy(gameObj);
                gameObj = null;
            }
        }

        /// <summary>
        /// Takes an existing GameObject as the model. The model's first child is its body (the
        /// callers scale and move GetChild(0)); a model without one gets an empty body.
        /// </summary>
        public void SetGameObject(GameObject go)
        {
            gameObj = go;
            if (gameObj != null && gameObj.transform.childCount == 0)
            {
                new GameObject("Body").transform.parent = gameObj.transform;
            }
        }

        public void SetAnimationController()
        {
            animName = null;
            animSpeed = 1.0f;
            animPause = false;
        }

        public GameObject FindGameObject(string name)
        {
            if (gameObj == null || string.IsNullOrEmpty(name)) return gameObj;
            Transform t = gameObj.transform.Find(name);
            return t != null ? t.gameObject : gameObj;
        }

        /// <summary>
        /// Puts an effect under the named node of the model (the model root when the node is
        /// missing).
        /// </summary>
        public void AttachChild(string nodeName, LJEffect child)
        {
            if (child == null || child.GameObj == null) return;
            GameObject node = FindGameObject(nodeName);
            if (node != null)
            {
                child.Trans.parent = node.transform;
                child.Trans.localPosition = Vector3.zero;
            }
        }

        public void SetPosition(float x, float y, float z)
        {
            if (gameObj != null) gameObj.transform.position = new Vector3(x, y, z);
        }

        public Vector3 GetPosition()
        {
            return gameObj != null ? gameObj.transform.position : Vector3.zero;
        }

        public void SetForward(float x, float y, float z)
        {
            Vector3 dir = new Vector3(x, y, z);
            if (gameObj != null && dir != Vector3.zero) gameObj.transform.forward = dir;
        }

        public Vector3 GetForward()
        {
            return gameObj != null ? gameObj.transform.forward : Vector3.forward;
        }

        public void PlayAnim(string name, byte mode, float speed, int layer)
        {
            animName = name;
            animSpeed = speed;
            animTime = 0;
            animStart = Time.time;
        }

        public bool IsPlaying(string name)
        {
            return animName != null && animName == name;
        }

        public void StopAnim()
        {
            animName = null;
        }

        public void StopAnim(string name)
        {
            if (animName == name) animName = null;
        }

        public void SetAnimSpeed(float speed)
        {
            animTime = GetAnimTime();
            animStart = Time.time;
            animSpeed = speed;
        }

        public void SetAnimTime(float time)
        {
            animTime = time;
            animStart = Time.time;
        }

        public float GetAnimTime()
        {
            return animPause ? animTime : animTime + (Time.time - animStart) * animSpeed;
        }

        public void SetAnimPause(bool pause)
        {
            if (pause == animPause) return;
            animTime = GetAnimTime();
            animStart = Time.time;
            animPause = pause;
        }

        public bool GetPause()
        {
            return animPause;
        }
    }
}
