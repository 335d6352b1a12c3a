// Stand-in for Unity's value types and math: Vector2, Vector3, Quaternion, Matrix4x4, Mathf, Random and
// AnimationCurve. Rotations and matrices hand on to System.Numerics.
using NV = System.Numerics.Vector3;
using NQ = System.Numerics.Quaternion;
using NM = System.Numerics.Matrix4x4;

namespace UnityEngine
{
	public record struct Vector2(float x, float y)
	{
		public static Vector2 zero => new(0, 0);
		public static Vector2 operator +(Vector2 a, Vector2 b) => new(a.x + b.x, a.y + b.y);
		public static Vector2 operator -(Vector2 a) => new(-a.x, -a.y);
		public static Vector2 operator *(Vector2 a, float f) => new(a.x * f, a.y * f);
		public static Vector2 Lerp(Vector2 a, Vector2 b, float t) => a + (b + -a) * Mathf.Clamp01(t);
		public override string ToString() => $"({x:F2}, {y:F2})";
	}

	public record struct Vector3(float x, float y, float z)
	{
		public Vector3(float x, float y) : this(x, y, 0) { }
		public static Vector3 zero => new(0, 0, 0);
		public static Vector3 up => new(0, 1, 0);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => a + b * -1;
		public static Vector3 operator *(Vector3 a, float f) => new(a.x * f, a.y * f, a.z * f);
		public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
		public Vector3 normalized => magnitude > 0 ? this * (1 / magnitude) : zero;
		public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp01(t);
		internal float[] xyz => new[] { x, y, z };
		public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
	}

	public record struct Quaternion(NQ q)
	{
		const float Deg = MathF.PI / 180;
		public static Quaternion identity => new(NQ.Identity);
		/// <summary>Z, then X, then Y, as Unity turns.</summary>
		public static Quaternion Euler(Vector3 e) => new(NQ.CreateFromYawPitchRoll(e.y * Deg, e.x * Deg, e.z * Deg));
		public static Quaternion Slerp(Quaternion a, Quaternion b, float t) => new(NQ.Slerp(a.q, b.q, Mathf.Clamp01(t)));
		public static Quaternion Inverse(Quaternion a) => new(NQ.Inverse(a.q));
		public static Quaternion operator *(Quaternion a, Quaternion b) => new(a.q * b.q);
		public static Vector3 operator *(Quaternion a, Vector3 v)
		{
			var r = NV.Transform(new NV(v.x, v.y, v.z), a.q);
			return new(r.X, r.Y, r.Z);
		}
		public Vector3 eulerAngles
		{
			get
			{
				Vector3 f = this * new Vector3(0, 0, 1), r = this * new Vector3(1, 0, 0), u = this * Vector3.up;
				return new(Wrap(MathF.Asin(Math.Clamp(-f.y, -1, 1))), Wrap(MathF.Atan2(f.x, f.z)), Wrap(MathF.Atan2(r.y, u.y)));
			}
		}
		static float Wrap(float radians) => (radians / Deg % 360 + 360) % 360;
	}

	public record struct Matrix4x4(NM m)
	{
		public Matrix4x4 inverse
		{
			get
			{
				NM.Invert(m, out var i);
				return new(i);
			}
		}
	}

	public static class Mathf
	{
		public static float Clamp01(float t) => Math.Clamp(t, 0f, 1f);
		public static float Clamp(float v, float min, float max) => Math.Clamp(v, min, max);
		public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);

		/// <summary>Gradient noise: random unit gradients at whole coordinates, blended smoothly, in 0..1.</summary>
		public static float PerlinNoise(float x, float y)
		{
			int i = (int)MathF.Floor(x), j = (int)MathF.Floor(y);
			float fx = x - i, fy = y - j, u = Fade(fx), v = Fade(fy);
			float n = Lerp(Lerp(Grad(i, j, fx, fy), Grad(i + 1, j, fx - 1, fy), u), Lerp(Grad(i, j + 1, fx, fy - 1), Grad(i + 1, j + 1, fx - 1, fy - 1), u), v);
			return Clamp01(n * .7f + .5f);
		}
		static float Fade(float t) => t * t * t * (t * (t * 6 - 15) + 10);
		static float Grad(int i, int j, float dx, float dy)
		{
			float a = (uint)((i * 73856093 ^ j * 19349663) * 2654435761) / 4294967296f * MathF.Tau;
			return dx * MathF.Cos(a) + dy * MathF.Sin(a);
		}
	}

	public static class Random
	{
		static readonly System.Random random = new();
		/// <summary>
		/// Unity's float Range can return max itself. NextDouble stays below 1, so here max never
		/// comes back.
		/// </summary>
		public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
	}

	public record struct Keyframe(float time, float value);

	/// <summary>Linear between its keys, held flat before the first and after the last.</summary>
	public class AnimationCurve
	{
		readonly Keyframe[] keys;
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
		/// <summary>
		/// Unity blends between keys along their tangents, so between keys this linear stub gives
		/// other values than Unity would for the same keys.
		/// </summary>
		public float Evaluate(float t)
		{
			int i = 1;
			while (i < keys.Length - 1 && t > keys[i].time) i++;
			if (keys.Length < 2 || t <= keys[0].time) return keys[0].value;
			return Mathf.Lerp(keys[i - 1].value, keys[i].value, (t - keys[i - 1].time) / (keys[i].time - keys[i - 1].time));
		}
	}
}
