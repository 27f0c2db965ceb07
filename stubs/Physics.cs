// A plain stand-in for Unity's math and physics, not Unity: rotations are Euler angles in degrees,
// colliders are spheres, and bodies have no gravity or drag.
using System;
using System.Linq;

namespace UnityEngine;

public struct Vector3
{
    public float x, y, z;

    public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);

    public static Vector3 up => new(0, 1, 0);

    public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);

    public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);

    public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);

    public static float Distance(Vector3 a, Vector3 b) => (float)Math.Sqrt(Dot(a - b, a - b));

    internal static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;

    public override string ToString() => $"({x:0.0}, {y:0.0}, {z:0.0})";
}

public struct Quaternion
{
    const double Degrees = 180 / Math.PI;

    /// <summary>
    /// default(Quaternion) here has zero angles and acts as no rotation, while in Unity it is all
    /// zeros and not a valid rotation.
    /// </summary>
    public Vector3 eulerAngles;

    public static Quaternion Euler(Vector3 euler) => new() { eulerAngles = euler };

    public static Quaternion LookRotation(Vector3 forward)
    {
        double flat = Math.Sqrt(forward.x * forward.x + forward.z * forward.z);
        return Euler(new Vector3((float)(-Math.Atan2(forward.y, flat) * Degrees), (float)(Math.Atan2(forward.x, forward.z) * Degrees), 0));
    }

    /// <summary>
    /// Angles are blended one by one with no wrap. From yaw 350 to 10 at t = 0.5 this gives 180,
    /// where Unity's Slerp takes the short arc to 0.
    /// </summary>
    public static Quaternion Slerp(Quaternion a, Quaternion b, float t) => Euler(a.eulerAngles + (b.eulerAngles - a.eulerAngles) * Mathf.Clamp01(t));

    // Tilt 0 gives forward, -90 up; the roll is left out.
    internal Vector3 Towards(double tilt)
    {
        double pitch = (eulerAngles.x + tilt) / Degrees, yaw = eulerAngles.y / Degrees;
        return new((float)(Math.Cos(pitch) * Math.Sin(yaw)), (float)-Math.Sin(pitch), (float)(Math.Cos(pitch) * Math.Cos(yaw)));
    }
}

public struct Color
{
    public float r, g, b, a;

    public Color(float r, float g, float b, float a) => (this.r, this.g, this.b, this.a) = (r, g, b, a);

    public static Color red => new(1, 0, 0, 1);

    public static Color white => new(1, 1, 1, 1);
}

public static class Mathf
{
    public static float Clamp01(float value) => Math.Clamp(value, 0f, 1f);

    public static float PingPong(float t, float length) => length - Math.Abs(t % (2 * length) - length);
}

public static class Random
{
    static readonly System.Random source = new();

    public static int Range(int min, int max) => source.Next(min, max);
}

public class Rigidbody : Component
{
    public Vector3 velocity;

    public void AddForce(Vector3 force) => velocity += force * Time.deltaTime;

    // Away from the position lowered by upwardsModifier, falling linearly to nothing at the radius.
    public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier)
    {
        var away = transform.position - (explosionPosition - Vector3.up * upwardsModifier);
        float share = 1 - Vector3.Distance(transform.position, explosionPosition) / explosionRadius;
        if (share > 0)
        {
            AddForce(away * (explosionForce * share / Vector3.Distance(away, default)));
        }
    }
}

// Host: a sphere of that radius.
public class Collider : Component
{
    public float radius = 0.5f;
}

public class Collision
{
    public GameObject gameObject;
}

public struct Ray
{
    public Vector3 origin, direction;

    public Ray(Vector3 origin, Vector3 direction) => (this.origin, this.direction) = (origin, direction);
}

public struct RaycastHit
{
    public Vector3 point;
}

public static class Physics
{
    // The nearest sphere that the ray enters.
    public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
    {
        hitInfo = default;
        bool hit = false;
        foreach (var collider in PlayerLoop.Active<Collider>())
        {
            var toRay = ray.origin - collider.transform.position;
            float along = Vector3.Dot(toRay, ray.direction);
            // NaN where the ray misses, failing both tests.
            float enter = -along - (float)Math.Sqrt(along * along - Vector3.Dot(toRay, toRay) + collider.radius * collider.radius);
            if (enter >= 0 && enter <= maxDistance)
            {
                maxDistance = enter;
                hitInfo.point = ray.origin + ray.direction * enter;
                hit = true;
            }
        }
        return hit;
    }

    public static Collider[] OverlapSphere(Vector3 position, float radius) =>
        PlayerLoop.Active<Collider>().Where(c => Vector3.Distance(c.transform.position, position) <= radius + c.radius).ToArray();
}

// Looks straight down, one screen pixel to one world unit.
public class Camera : Behaviour
{
    public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

    public Ray ScreenPointToRay(Vector3 pos) => new(transform.position + new Vector3(pos.x, 0, pos.y), new Vector3(0, -1, 0));
}
