// A stand-in for Unity's physics and navigation: not Unity. Each collider is a sphere of radius 0.5 around its object.
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class CapsuleCollider : Collider { }
    public class BoxCollider : Collider { }
    public class MeshCollider : Collider { }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
    }

    public class Collision
    {
        public GameObject gameObject;
    }

    public enum ForceMode { Force, Impulse }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public Vector3 velocity;
        public float mass = 1;
        public void AddForce(Vector3 force, ForceMode mode) { }
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius) { }
    }

    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f, stoppingDistance;
        public Vector3 destination;
        public bool SetDestination(Vector3 target)
        {
            destination = target;
            return true;
        }
    }

    public static class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            return false;
        }

        public static bool Linecast(Vector3 start, Vector3 end) { return false; }

        public static Collider[] OverlapSphere(Vector3 position, float radius) { return new Collider[0]; }

        internal static void Step() { }
    }
}
