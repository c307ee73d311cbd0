// A stand-in for Unity's physics and navigation: not Unity. Colliders are spheres of radius 0.5; no gravity, no contacts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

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

public enum ForceMode { Impulse }

public class Rigidbody : Component
{
    public bool isKinematic;
    public Vector3 velocity;
    public float mass = 1;
    public void AddForce(Vector3 force, ForceMode mode) => velocity += force * (1 / mass);

    // Pushes away from the centre, weaker with distance and nothing at the radius.
    public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
    {
        var away = transform.position - explosionPosition;
        AddForce(away.normalized * explosionForce * MathF.Max(0, 1 - away.magnitude / explosionRadius), ForceMode.Impulse);
    }
}

public class NavMeshAgent : Behaviour
{
    public float speed = 3.5f, stoppingDistance;
    public Vector3 destination;
    bool going;

    /// <summary>
    /// The destination is always accepted here and walked in a straight line with no navmesh,
    /// unlike Unity, whose SetDestination can return false.
    /// </summary>
    public bool SetDestination(Vector3 target)
    {
        destination = target;
        return going = true;
    }

    internal void Walk()
    {
        var way = destination - transform.position;
        if (going && way.magnitude > stoppingDistance)
            transform.position += way.normalized * MathF.Min(speed * Time.deltaTime, way.magnitude - stoppingDistance);
    }
}

public static class Physics
{
    static HashSet<(Collider, Collider)> touching = new();

    // The nearest collider whose sphere the ray enters; a ray that starts inside a sphere does not hit it.
    public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
    {
        hitInfo = new RaycastHit();
        var d = direction.normalized;
        foreach (var c in Colliders())
        {
            var to = c.transform.position - origin;
            var along = Vector3.Dot(to, d);
            var enter = along - MathF.Sqrt(0.25f - Vector3.Dot(to, to) + along * along); // NaN where the ray passes by
            if (to.magnitude > 0.5f && enter >= 0 && enter <= maxDistance)
            {
                maxDistance = enter;
                hitInfo = new RaycastHit { collider = c, point = origin + d * enter };
            }
        }
        return hitInfo.collider != null;
    }

    public static bool Linecast(Vector3 start, Vector3 end) => Raycast(start, end - start, out _, Vector3.Distance(start, end));

    public static Collider[] OverlapSphere(Vector3 position, float radius) =>
        Colliders().Where(c => Vector3.Distance(c.transform.position, position) <= radius + 0.5f).ToArray();

    // Motion, then OnCollisionEnter for each pair of colliders that starts to overlap, then the agents.
    internal static void Step()
    {
        foreach (var b in GameObject.All<Rigidbody>().Where(b => !b.isKinematic)) b.transform.position += b.velocity * Time.deltaTime;
        var now = new HashSet<(Collider, Collider)>();
        var colliders = Colliders();
        // Here any two enabled colliders closer than 1 send OnCollisionEnter, unlike Unity, which
        // needs a non-kinematic Rigidbody on one of them.
        foreach (var a in colliders)
            foreach (var b in colliders)
                if (a != b && Vector3.Distance(a.transform.position, b.transform.position) < 1 && now.Add((a, b)) && !touching.Contains((a, b)))
                    foreach (var m in a.gameObject.components.OfType<MonoBehaviour>().ToList())
                        m.SendMessage("OnCollisionEnter", new Collision { gameObject = b.gameObject });
        touching = now;
        foreach (var n in GameObject.All<NavMeshAgent>().Where(n => n.enabled)) n.Walk();
    }

    static List<Collider> Colliders() => GameObject.All<Collider>().FindAll(c => c.enabled);
}
