// Stand-in for the Unity engine's math types (UnityEngine): vectors, rotations in Unity's left-handed,
// Z-X-Y Euler convention, bounds, planes and the camera frustum test; only the members the game calls.
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
	}

	/// <summary>
	/// Unlike Unity's Vector3, this stub defines no == or != and no Equals override, so vectors
	/// compare only through the default struct equality.
	/// </summary>
	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero => new Vector3(0f, 0f, 0f);
		public static Vector3 one => new Vector3(1f, 1f, 1f);
		public static Vector3 up => new Vector3(0f, 1f, 0f);
		public static Vector3 forward => new Vector3(0f, 0f, 1f);
		public static Vector3 right => new Vector3(1f, 0f, 0f);

		/// <summary>
		/// Any index other than 0 or 1 gives z here, where Unity throws IndexOutOfRangeException
		/// for an index outside 0 to 2.
		/// </summary>
		public float this[int i] => i == 0 ? x : i == 1 ? y : z;
		public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
		public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static Vector3 operator *(float d, Vector3 a) => a * d;
		public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);

		public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
		public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
		public static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		internal static Vector3 Abs(Vector3 a) => new Vector3(MathF.Abs(a.x), MathF.Abs(a.y), MathF.Abs(a.z));

		public override string ToString() => FormattableString.Invariant($"({x:F2}, {y:F2}, {z:F2})");
	}

	public struct Quaternion
	{
		public float x, y, z, w;

		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Quaternion identity => new Quaternion(0f, 0f, 0f, 1f);

		// Unity turns around z, then x, then y.
		public static Quaternion Euler(float x, float y, float z) => Axis(Vector3.up, y) * Axis(Vector3.right, x) * Axis(Vector3.forward, z);
		public static Quaternion Euler(Vector3 euler) => Euler(euler.x, euler.y, euler.z);
		public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

		static Quaternion Axis(Vector3 axis, float degrees)
		{
			float half = degrees * Mathf.Deg2Rad / 2f;
			Vector3 v = axis * MathF.Sin(half);
			return new Quaternion(v.x, v.y, v.z, MathF.Cos(half));
		}

		public Vector3 eulerAngles
		{
			get
			{
				float m12 = 2f * (y * z - w * x), m02 = 2f * (x * z + w * y), m22 = 1f - 2f * (x * x + y * y);
				float m10 = 2f * (x * y + w * z), m11 = 1f - 2f * (x * x + z * z);
				return new Vector3(Degrees(MathF.Asin(Math.Clamp(-m12, -1f, 1f))), Degrees(MathF.Atan2(m02, m22)), Degrees(MathF.Atan2(m10, m11)));
			}
		}

		static float Degrees(float radians) => (radians * Mathf.Rad2Deg % 360f + 360f) % 360f;

		public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
			a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			Vector3 u = new Vector3(q.x, q.y, q.z), t = 2f * Vector3.Cross(u, v);
			return v + q.w * t + Vector3.Cross(u, t);
		}
	}

	public static class Mathf
	{
		public const float Deg2Rad = MathF.PI / 180f, Rad2Deg = 180f / MathF.PI;
		public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp(t, 0f, 1f);
		public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
		public static int Clamp(int value, int min, int max) => Math.Clamp(value, min, max);
		public static float Abs(float f) => MathF.Abs(f);
		public static float Min(float a, float b) => MathF.Min(a, b);
		public static float Max(float a, float b) => MathF.Max(a, b);
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white => new Color(1f, 1f, 1f);
		public static Color yellow => new Color(1f, 0.92f, 0.016f);
	}

	public struct Bounds
	{
		public Vector3 center, size;
		public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
		public Vector3 extents => size * 0.5f;
	}

	public struct Plane
	{
		public Vector3 normal;
		public float distance;

		public Plane(Vector3 inNormal, Vector3 inPoint)
		{
			normal = inNormal.normalized;
			distance = -Vector3.Dot(normal, inPoint);
		}
	}

	public static class GeometryUtility
	{
		// Left, right, bottom, top, near and far planes of the camera's view, their normals pointing in.
		public static Plane[] CalculateFrustumPlanes(Camera camera)
		{
			Transform t = camera.transform;
			float vertical = camera.fieldOfView * Mathf.Deg2Rad / 2f, horizontal = MathF.Atan(MathF.Tan(vertical) * camera.aspect);
			Vector3 f = t.forward, p = t.position;
			return new[]
			{
				new Plane(f * MathF.Sin(horizontal) + t.right * MathF.Cos(horizontal), p),
				new Plane(f * MathF.Sin(horizontal) - t.right * MathF.Cos(horizontal), p),
				new Plane(f * MathF.Sin(vertical) + t.up * MathF.Cos(vertical), p),
				new Plane(f * MathF.Sin(vertical) - t.up * MathF.Cos(vertical), p),
				new Plane(f, p + f * camera.nearClipPlane),
				new Plane(-f, p + f * camera.farClipPlane),
			};
		}

		// False when the box lies wholly outside one of the planes.
		public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
		{
			foreach (Plane plane in planes)
			{
				Vector3 e = bounds.extents, n = plane.normal;
				float reach = MathF.Abs(n.x) * e.x + MathF.Abs(n.y) * e.y + MathF.Abs(n.z) * e.z;
				if (Vector3.Dot(n, bounds.center) + plane.distance + reach < 0f)
					return false;
			}
			return true;
		}
	}
}
