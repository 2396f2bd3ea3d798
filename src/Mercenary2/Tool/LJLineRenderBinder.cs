using UnityEngine;

namespace Cymevel.Mercenary2.Tool
{
    /// <summary>
    /// Keeps the two ends of the object's line renderer on two transforms.
    /// </summary>
    public class LJLineRenderBinder : MonoBehaviour
    {
        public Transform StartPoint;
        public Transform EndPoint;

        void Update()
        {
            LineRenderer line = GetComponent<LineRenderer>();
            if (line != null && StartPoint != null && EndPoint != null)
            {
                line.SetVertexCount(2);
                line.SetPosition(0, StartPoint.position);
                line.SetPosition(1, EndPoint.position);
            }
        }
    }
}
