// Stands in for the Unity engine part: physics (colliders, raycasts); there is no physical world, so rays hit nothing but what the pointer is on.
namespace UnityEngine
{
    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Collider collider { get; set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public static class Physics
    {
        /// <summary>The collider under the pointer (the host puts it there when it taps a scene object seen through a UI map); null for none.</summary>
        public static Collider Pointed;

        /// <summary>A ray through the pointer hits the collider under it, if any.</summary>
        public static RaycastHit[] RaycastAll(Ray ray)
        {
            return Pointed != null ? new[] { new RaycastHit { collider = Pointed, point = Pointed.transform.position } } : new RaycastHit[0];
        }

        /// <summary>Nothing is hit: there are no physics bodies.</summary>
        public static RaycastHit[] RaycastAll(Ray ray, float distance, int layerMask) { return new RaycastHit[0]; }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
        {
            hitInfo = default(RaycastHit);
            return false;
        }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
        {
            return Raycast(new Ray(origin, direction), out hitInfo, distance, layerMask);
        }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }
    public class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = Vector3.one;
    }
}
