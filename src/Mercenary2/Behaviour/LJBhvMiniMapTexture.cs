using UnityEngine;

namespace Cymevel.Mercenary2
{
    /// <summary>
    /// The maze's mini-map: a camera looking down on the maze's cells, drawn into the walk
    /// screen's texture. It follows the team (the move center) at a height for the small or the
    /// big map; a slide moves it away from the team.
    /// </summary>
    public class LJBhvMiniMapTexture : MonoBehaviour
    {
        public static LJBhvMiniMapTexture Instance;

        private const float HeightSmall = 20f;
        private const float HeightBig = 40f;

        private Camera mCamera;
        private float mHeight = HeightSmall;
        private bool mIsSlide;
        private Vector3 mSlide;

        void Awake()
        {
            Instance = this;
            mCamera = gameObject.AddComponent<Camera>();
            mCamera.targetTexture = new RenderTexture(256, 256, 16);
            transform.rotation = Quaternion.Euler(90f, 0f, 0f);
        }

        void OnDestroy()
        {
            if (Instance == this)
            {
                Instance = null;
            }
        }

        public void SetShowTexture(UITexture tex)
        {
            tex.mainTexture = mCamera.targetTexture;
        }

        /// <summary>
        /// The big map sees the maze from higher up; either size looks at the team again.
        /// </summary>
        public void SetCameraParam(bool isBigSize)
        {
            mHeight = isBigSize ? HeightBig : HeightSmall;
            mIsSlide = false;
            mSlide = Vector3.zero;
        }

        public void SetCameraSlide(bool isSlide)
        {
            mIsSlide = isSlide;
        }

        public void SetCameraSlideValue(float x, float y)
        {
            if (mIsSlide)
            {
                mSlide -= new Vector3(x, 0, y);
            }
        }

        void LateUpdate()
        {
            GameObject center = GameObject.Find("move center");
            Vector3 target = center != null ? center.transform.position : Vector3.zero;
            transform.position = target + mSlide + new Vector3(0, mHeight, 0);
        }
    }
}
