// A plain stand-in for the Unity engine, not Unity: what src/ and the example call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using static System.Reflection.BindingFlags;
using N = System.Numerics;

namespace UnityEngine;

public record struct Vector3(float x, float y, float z)
{
    public static Vector3 forward => new(0, 0, 1);
    public static Vector3 up => new(0, 1, 0);
    public float magnitude => Mathf.Sqrt(Dot(this, this));
    public Vector3 normalized => this * (1 / magnitude);
    public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
    public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => a + -b;
    public static Vector3 operator -(Vector3 a) => a * -1;
    public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
    public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
}

public struct Quaternion(N.Quaternion q)
{
    const float Rad = Mathf.PI / 180;
    N.Quaternion q = q;
    public static Quaternion Euler(float x, float y, float z) => new(N.Quaternion.CreateFromYawPitchRoll(y * Rad, x * Rad, z * Rad));
    public static Quaternion LookRotation(Vector3 forward) => Euler(-MathF.Asin(forward.normalized.y) / Rad, Mathf.Atan2(forward.x, forward.z) / Rad, 0);
    public static Quaternion operator *(Quaternion lhs, Quaternion rhs) => new(lhs.q * rhs.q);
    public static Vector3 operator *(Quaternion rotation, Vector3 point)
    {
        var r = N.Vector3.Transform(new(point.x, point.y, point.z), rotation.q);
        return new(r.X, r.Y, r.Z);
    }
}

public static class Mathf
{
    public const float PI = MathF.PI;
    public static float Atan2(float y, float x) => MathF.Atan2(y, x);
    public static float Sqrt(float f) => MathF.Sqrt(f);
    public static float Pow(float f, float p) => MathF.Pow(f, p);
    public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
}

public static class Time { public static float time, deltaTime; }
public static class Cursor { public static CursorLockMode lockState; }
public enum CursorLockMode { None, Locked }
public enum KeyCode { Alpha1 = '1', Alpha2 = '2' }
/// <summary>
/// This stub prints to standard output, unlike Unity, whose Debug.Log goes to its own console and
/// log.
/// </summary>
public static class Debug { public static void Log(object message) => Console.WriteLine(message); }
public class HeaderAttribute(string header) : Attribute { public string header = header; }
public struct LayerMask { int value; public static implicit operator int(LayerMask mask) => mask.value; public static implicit operator LayerMask(int intVal) => new() { value = intVal }; }

// A device: the host sets what is held and where each axis stands.
public static class Input
{
    static HashSet<string> held = new(), before = new();
    static Dictionary<string, float> axes = new();
    public static void Set(IEnumerable<string> names, Dictionary<string, float> axisValues) => (before, held, axes) = (held, new(names), axisValues);
    public static bool GetButton(string name) => held.Contains(name);
    public static bool GetKey(string name) => held.Contains(name);
    public static bool GetButtonDown(string name) => held.Contains(name) && !before.Contains(name);
    public static bool GetKeyDown(KeyCode key) => GetButtonDown(((char)key).ToString());
    public static float GetAxis(string name) => axes.GetValueOrDefault(name);
}

// A renderer's part: records the spheres drawn this frame.
public static class Gizmos
{
    public static readonly List<Vector3> spheres = new();
    /// <summary>
    /// This stub only records the centre and ignores the radius, unlike Unity, which draws the
    /// sphere.
    /// </summary>
    public static void DrawSphere(Vector3 center, float radius) => spheres.Add(center);
}

/// <summary>
/// This stub has no == overload, so a destroyed object never equals null, unlike Unity, where it
/// does.
/// </summary>
public class Object
{
    public static GameObject Instantiate(GameObject original) => original.Copy(null);
    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        var copy = original.Copy(null);
        (copy.transform.localPosition, copy.transform.localRotation) = (position, rotation);
        return copy;
    }
    public static void Destroy(GameObject obj, float t = 0f) => obj.destroyAt = Math.Min(obj.destroyAt, Time.time + t);
}

public class GameObject : Object
{
    List<Component> components = new();
    internal float destroyAt = float.MaxValue;
    public Transform transform => (Transform)components[0];
    public string tag = "Untagged";
    public int layer;
    public bool activeSelf { get; private set; } = true;
    public bool activeInHierarchy => activeSelf && (transform.parent?.gameObject.activeInHierarchy ?? true);
    internal bool destroyed => destroyAt <= Time.time || (transform.parent?.gameObject.destroyed ?? false);
    public GameObject() { AddComponent<Transform>(); Engine.objects.Add(this); }
    public T AddComponent<T>() where T : Component, new() { var component = new T { gameObject = this }; components.Add(component); return component; }
    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    public T[] GetComponents<T>() => components.OfType<T>().ToArray();
    public void SetActive(bool value) => activeSelf = value;
    /// <summary>
    /// An undefined tag gives an empty array in this stub, unlike Unity, which throws.
    /// </summary>
    public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();

    internal GameObject Copy(Transform parent)
    {
        var copy = (GameObject)MemberwiseClone();
        copy.components = components.Select(c => c.Copy(copy)).ToList();
        copy.transform.children = new();
        copy.transform.SetParent(parent);
        Engine.objects.Add(copy);
        foreach (var child in transform.children) child.gameObject.Copy(copy.transform);
        return copy;
    }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public string tag => gameObject.tag;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
    internal Component Copy(GameObject owner) { var copy = (Component)MemberwiseClone(); copy.gameObject = owner; return copy; }
}

public class Transform : Component, IEnumerable
{
    internal List<Transform> children = new();
    public Vector3 localPosition;
    public Quaternion localRotation = Quaternion.Euler(0, 0, 0);
    public Transform parent { get; private set; }
    /// <summary>
    /// This stub keeps the local position and leaves the transform in the old parent's child list.
    /// Unity's SetParent removes it from the old parent and by default keeps the world position.
    /// </summary>
    public void SetParent(Transform p) => (parent = p)?.children.Add(this);
    public Quaternion rotation => parent == null ? localRotation : parent.rotation * localRotation;
    public Vector3 position => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
    public Vector3 forward => rotation * Vector3.forward;
    public Vector3 right => rotation * new Vector3(1, 0, 0);
    public int childCount => children.Count;
    public void Rotate(Vector3 eulers) => localRotation *= Quaternion.Euler(eulers.x, eulers.y, eulers.z);
    public IEnumerator GetEnumerator() => children.GetEnumerator();
}

public class Behaviour : Component { public bool enabled = true; }
public class MonoBehaviour : Behaviour { internal bool started; }
public class Camera : Behaviour { }
public class AudioListener : Behaviour { }

// Every collider is a sphere here.
public class Collider : Component
{
    public float radius = 0.5f;
    internal Vector3 Gap(Collider other) => transform.position - other.transform.position;
    internal bool Touches(Collider other) => other != this && Gap(other).magnitude < radius + other.radius;
}

public class SphereCollider : Collider { }

public class CharacterController : Collider
{
    public void Move(Vector3 motion)
    {
        transform.localPosition += motion;
        // This stub moves first and then pushes out of overlapping colliders, with no sweep, and
        // returns nothing. Unity's Move sweeps the capsule and returns CollisionFlags.
        foreach (var other in Engine.Active<Collider>().Where(Touches)) transform.localPosition += Gap(other) * ((radius + other.radius) / Gap(other).magnitude - 1);
    }
}

public class Rigidbody : Component
{
    public Vector3 velocity;
    public float drag = 20f; // Unity's is 0
    public void AddRelativeForce(Vector3 force) => velocity += transform.rotation * force * Time.deltaTime;
}

public class Collision { public GameObject gameObject; public Transform transform => gameObject.transform; }
public struct RaycastHit { public Vector3 point, normal; public float distance; public Transform transform; }

public static class Physics
{
    // The nearest collider that the ray enters.
    public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
    {
        hitInfo = default;
        direction = direction.normalized;
        foreach (var collider in Engine.Active<Collider>())
        {
            var from = origin - collider.transform.position;
            float b = Vector3.Dot(from, direction), c = Vector3.Dot(from, from) - collider.radius * collider.radius, t = -b - Mathf.Sqrt(b * b - c);
            if (c > 0 && t >= 0 && t <= maxDistance)
                (maxDistance, hitInfo) = (t, new() { point = origin + direction * t, normal = (from + direction * t).normalized, distance = t, transform = collider.transform });
        }
        return hitInfo.transform != null;
    }

    public static bool CheckSphere(Vector3 position, float radius, int layerMask) =>
        Engine.Active<Collider>().Any(c => (layerMask >> c.gameObject.layer & 1) != 0 && (c.transform.position - position).magnitude < c.radius + radius);
}

// Unity's player loop, a frame a call.
public static class Engine
{
    public static readonly List<GameObject> objects = new();
    static HashSet<(Collider, Collider)> contacts = new();

    internal static List<T> Active<T>() => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<T>()).ToList();
    internal static void Send(object target, string message, params object[] args) => target.GetType().GetMethod(message, Public | NonPublic | Instance)?.Invoke(target, args);

    public static void Frame(float deltaTime)
    {
        Time.time += Time.deltaTime = deltaTime;
        var behaviours = Active<MonoBehaviour>();
        foreach (var message in new[] { "Start", "Update", "LateUpdate" })
            foreach (var b in behaviours.Where(b => b.enabled && b.gameObject.activeInHierarchy && b.started == (message != "Start")))
            {
                b.started = true;
                Send(b, message);
            }

        var colliders = Active<Collider>();
        var touching = new HashSet<(Collider, Collider)>();
        foreach (var body in Active<Rigidbody>())
        {
            body.transform.localPosition += body.velocity * deltaTime;
            body.velocity *= 1 - body.drag * deltaTime;
            var own = body.GetComponent<Collider>();
            foreach (var other in colliders.Where(own.Touches))
                if (touching.Add((own, other)) && !contacts.Contains((own, other)))
                    foreach (var b in body.gameObject.GetComponents<MonoBehaviour>()) Send(b, "OnCollisionEnter", new Collision { gameObject = other.gameObject });
        }
        contacts = touching;

        Gizmos.spheres.Clear();
        foreach (var b in Active<MonoBehaviour>().Where(b => b.started)) Send(b, "OnDrawGizmos");
        objects.RemoveAll(o => o.destroyed);
    }
}
