// Stand-in for the Unity engine (not the engine itself): its maths types, with real geometry.
using System;
using N = System.Numerics;
namespace UnityEngine;

public struct Vector3
{
	public float x, y, z;
	public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
	public static Vector3 zero => new(0, 0, 0);
	public static Vector3 one => new(1, 1, 1);
	public static Vector3 up => new(0, 1, 0);
	public static Vector3 forward => new(0, 0, 1);
	public float magnitude => MathF.Sqrt(Dot(this, this));
	public Vector3 normalized => magnitude > 1e-5f ? this * (1 / magnitude) : zero;
	public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
	public static Vector3 operator -(Vector3 a, Vector3 b) => a + b * -1;
	public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
	public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
	public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
	// A critically damped spring; the velocity carries over between calls.
	public static Vector3 SmoothDamp(Vector3 current, Vector3 target, ref Vector3 currentVelocity, float smoothTime)
	{
		// Unlike Unity's SmoothDamp, there is no maxSpeed limit and no step that keeps it from
		// overshooting the target. It always uses Time.deltaTime.
		float omega = 2f / smoothTime, k = omega * Time.deltaTime, decay = 1f / (1f + k + 0.48f * k * k + 0.235f * k * k * k);
		Vector3 change = current - target, temp = (currentVelocity + change * omega) * Time.deltaTime;
		currentVelocity = (currentVelocity - temp * omega) * decay;
		return target + (change + temp) * decay;
	}
	internal N.Vector3 N => new(x, y, z);
	public override string ToString() => FormattableString.Invariant($"({x:F2}, {y:F2}, {z:F2})");
}

public struct Quaternion
{
	N.Quaternion q;
	Quaternion(N.Quaternion q) { this.q = q; }
	public static Quaternion identity => new(N.Quaternion.Identity);
	// Unity's order: z, then x, then y, in degrees.
	public static Quaternion Euler(Vector3 e) => new(N.Quaternion.CreateFromYawPitchRoll(e.y * MathF.PI / 180, e.x * MathF.PI / 180, e.z * MathF.PI / 180));
	public static Quaternion LookRotation(Vector3 forward)
	{
		if (forward.magnitude < 1e-5f) return identity;
		N.Vector3 f = N.Vector3.Normalize(forward.N), r = N.Vector3.Normalize(N.Vector3.Cross(N.Vector3.UnitY, f)), u = N.Vector3.Cross(f, r);
		return new(N.Quaternion.CreateFromRotationMatrix(new N.Matrix4x4(r.X, r.Y, r.Z, 0, u.X, u.Y, u.Z, 0, f.X, f.Y, f.Z, 0, 0, 0, 0, 1)));
	}
	public static Quaternion Slerp(Quaternion a, Quaternion b, float t) => new(N.Quaternion.Slerp(a.q, b.q, Math.Clamp(t, 0, 1)));
	public static Quaternion Inverse(Quaternion a) => new(N.Quaternion.Inverse(a.q));
	public static Quaternion operator *(Quaternion a, Quaternion b) => new(a.q * b.q);
	public static Vector3 operator *(Quaternion a, Vector3 v) { var t = N.Vector3.Transform(v.N, a.q); return new(t.X, t.Y, t.Z); }
}

public struct Color
{
	public float r, g, b, a;
	public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
	public static Color white => new(1, 1, 1, 1);
	public static Color blue => new(0, 0, 1, 1);
	public override string ToString() => FormattableString.Invariant($"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})");
}

public class Material { }

public static class Mathf
{
	public const float Infinity = float.PositiveInfinity;
	public static float Floor(float f) => MathF.Floor(f);
	// Smooth noise in 0..1: a hashed value at each whole point, blended smoothly in between.
	public static float PerlinNoise(float x, float y)
	{
		// Unity's PerlinNoise is gradient noise, so the same x and y give other values here than
		// in Unity.
		int i = (int)MathF.Floor(x), j = (int)MathF.Floor(y);
		float u = Fade(x - i), v = Fade(y - j);
		return Lerp(Lerp(Hash(i, j), Hash(i + 1, j), u), Lerp(Hash(i, j + 1), Hash(i + 1, j + 1), u), v);
	}
	static float Fade(float t) => t * t * t * (t * (t * 6 - 15) + 10);
	static float Lerp(float a, float b, float t) => a + (b - a) * t;
	static float Hash(int i, int j) { uint h = (uint)(i * 374761393 + j * 668265263); return ((h ^ h >> 13) * 1274126177 >> 8) / 16777216f; }
}

public static class Random
{
	static readonly System.Random rng = new();
	public static float Range(float min, float max) => min + (float)rng.NextDouble() * (max - min);
	public static int Range(int min, int max) => min < max ? rng.Next(min, max) : min;
}

public struct Ray
{
	public Vector3 origin, direction;
	public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	public Vector3 GetPoint(float distance) => origin + direction * distance;
}

public struct Plane
{
	Vector3 normal;
	float distance;
	public Plane(Vector3 inNormal, Vector3 inPoint) { normal = inNormal.normalized; distance = -Vector3.Dot(normal, inPoint); }
	public bool Raycast(Ray ray, out float enter)
	{
		float along = Vector3.Dot(ray.direction, normal);
		enter = MathF.Abs(along) < 1e-6f ? 0 : (-Vector3.Dot(ray.origin, normal) - distance) / along;
		return enter > 0;
	}
}
