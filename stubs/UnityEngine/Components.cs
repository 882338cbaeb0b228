// Stand-in for the Unity engine, which can't be had here: its 2D vectors and rotations, and the
// components that the scripts use; nothing is drawn or heard.
using System;

namespace UnityEngine;

public struct Vector3
{
    public float x;
    public float y;
    public float z;

    public Vector3(float x, float y, float z = 0f)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }

    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

    public static float Distance(Vector3 a, Vector3 b)
    {
        Vector3 d = a - b;
        return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
    }

    public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp(t, 0f, 1f);
}

/// <summary>
/// A rotation about z alone, kept as its angle in degrees, 0 to 360.
/// </summary>
public struct Quaternion
{
    internal readonly float z;

    Quaternion(float angle)
    {
        z = (angle % 360f + 360f) % 360f;
    }

    public static Quaternion identity => new Quaternion(0f);

    public Vector3 eulerAngles => new Vector3(0f, 0f, z);

    public static Quaternion Euler(float x, float y, float z) => new Quaternion(z);

    public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(a.z + b.z);

    public static Vector3 operator *(Quaternion q, Vector3 v)
    {
        double r = q.z * Math.PI / 180;
        return new Vector3((float)(v.x * Math.Cos(r) - v.y * Math.Sin(r)), (float)(v.x * Math.Sin(r) + v.y * Math.Cos(r)), v.z);
    }

    /// <summary>
    /// Turns the shorter way from a toward b.
    /// </summary>
    public static Quaternion Slerp(Quaternion a, Quaternion b, float t) => new Quaternion(a.z + ((b.z - a.z + 540f) % 360f - 180f) * Math.Clamp(t, 0f, 1f));
}

/// <summary>
/// Plays for the clip length that the host sets; a blank clip has none.
/// </summary>
public class AudioSource : Behaviour
{
    public float clipLength;
    float end;

    public bool isPlaying => Time.time < end;

    public void Play()
    {
        end = Time.time + clipLength;
    }
}

public class Sprite : Object
{
}

public class SpriteRenderer : Component
{
    public Sprite sprite;
    internal bool visible;
}

public class Canvas : Behaviour
{
}

public class Rigidbody2D : Component
{
    public Vector3 velocity;
}

/// <summary>
/// A box of size about its object's position.
/// </summary>
public class Collider2D : Component
{
    public Vector3 size;
    public bool isTrigger;
}

public class Collision2D
{
}
