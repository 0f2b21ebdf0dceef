// A plain stand-in for the Unity engine's vectors, rotations, colours and Mathf, so that the game's
// scripts run here. The rotation math is handed on to System.Numerics.
using System;
using Numerics = System.Numerics;

namespace UnityEngine;

public struct Vector2
{
    public float x, y;

    public Vector2(float x, float y)
    {
        this.x = x;
        this.y = y;
    }
}

public struct Vector3
{
    public float x, y, z;

    public Vector3(float x, float y, float z)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }

    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

    public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
}

public struct Quaternion
{
    const float Radians = MathF.PI / 180;
    Numerics.Quaternion value;

    // Unity turns about z, then x, then y: the order of yaw (y), pitch (x) and roll (z) here.
    public static Quaternion Euler(float x, float y, float z) =>
        new Quaternion { value = Numerics.Quaternion.CreateFromYawPitchRoll(y * Radians, x * Radians, z * Radians) };

    public static Quaternion Slerp(Quaternion a, Quaternion b, float t) =>
        new Quaternion { value = Numerics.Quaternion.Slerp(a.value, b.value, Math.Clamp(t, 0, 1)) };

    // The angles back out of the same order, each in Unity's 0..360.
    internal Vector3 eulerAngles
    {
        get
        {
            var (x, y, z, w) = (value.X, value.Y, value.Z, value.W);
            float pitch = MathF.Asin(Math.Clamp(2 * (w * x - y * z), -1, 1));
            float yaw = MathF.Atan2(2 * (w * y + x * z), 1 - 2 * (x * x + y * y));
            float roll = MathF.Atan2(2 * (w * z + x * y), 1 - 2 * (x * x + z * z));
            return new Vector3(Degrees(pitch), Degrees(yaw), Degrees(roll));
        }
    }

    static float Degrees(float radians) => (radians / Radians % 360 + 360) % 360;

    internal Vector3 Rotate(Vector3 v)
    {
        Numerics.Vector3 turned = Numerics.Vector3.Transform(new Numerics.Vector3(v.x, v.y, v.z), value);
        return new Vector3(turned.X, turned.Y, turned.Z);
    }
}

public static class Mathf
{
    public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
}

public struct Color
{
    public float r, g, b, a;

    public Color(float r, float g, float b, float a)
    {
        this.r = r;
        this.g = g;
        this.b = b;
        this.a = a;
    }
}
