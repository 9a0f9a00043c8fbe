// Stand-in for the Unity engine: vectors and rotations, worked out with System.Numerics.
using System;
using N = System.Numerics;

namespace UnityEngine;

public struct Vector2
{
    public float x, y;

    public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    public static implicit operator Vector2(Vector3 v) => new Vector2 { x = v.x, y = v.y };
}

public struct Vector3
{
    public float x, y, z;
    public static readonly Vector3 zero = new Vector3(0, 0, 0), up = new Vector3(0, 1, 0);

    public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);

    internal Vector3(N.Vector3 v) : this(v.X, v.Y, v.Z) { }
    internal N.Vector3 numerics => new N.Vector3(x, y, z);
    public float magnitude => numerics.Length();
    // Too short to point anywhere: zero, as the engine gives.
    public Vector3 normalized => magnitude > 1e-5f ? this * (1 / magnitude) : zero;
    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.numerics + b.numerics);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.numerics - b.numerics);
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.numerics * d);
    public override string ToString() => FormattableString.Invariant($"({x:0.00}, {y:0.00}, {z:0.00})");
}

public struct Quaternion
{
    N.Quaternion q;

    Quaternion(N.Quaternion q) => this.q = q;

    public static Quaternion identity => new Quaternion(N.Quaternion.Identity);
    internal Quaternion inverse => new Quaternion(N.Quaternion.Inverse(q));

    public static Quaternion AngleAxis(float angle, Vector3 axis)
    {
        return new Quaternion(N.Quaternion.CreateFromAxisAngle(axis.normalized.numerics, angle * MathF.PI / 180));
    }

    public static Quaternion LookRotation(Vector3 forward)
    {
        // A zero forward vector gives NaN here, while Unity logs a message and returns the
        // identity rotation.
        var z = N.Vector3.Normalize(forward.numerics);
        var x = N.Vector3.Normalize(N.Vector3.Cross(N.Vector3.UnitY, z));
        var y = N.Vector3.Cross(z, x);
        return new Quaternion(N.Quaternion.CreateFromRotationMatrix(
            new N.Matrix4x4(x.X, x.Y, x.Z, 0, y.X, y.Y, y.Z, 0, z.X, z.Y, z.Z, 0, 0, 0, 0, 1)));
    }

    // a * b turns by b first, then by a.
    public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(a.q * b.q);
    public static Vector3 operator *(Quaternion r, Vector3 v) => new Vector3(N.Vector3.Transform(v.numerics, r.q));
}
