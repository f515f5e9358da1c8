// Stand-in of the Unity engine, not the engine itself: vectors, rotations, rects and random numbers,
// with the members that the game's scripts use.
using System;

namespace UnityEngine {

	public struct Vector3 {
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero {
			get { return new Vector3(0.0f, 0.0f, 0.0f); }
		}

		public static Vector3 forward {
			get { return new Vector3(0.0f, 0.0f, 1.0f); }
		}

		public float magnitude {
			get { return (float)Math.Sqrt(x * x + y * y + z * z); }
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) {
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator -(Vector3 a, Vector3 b) {
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 operator *(Vector3 a, float d) {
			return new Vector3(a.x * d, a.y * d, a.z * d);
		}

		/// <summary>Equal when closer than 1e-5, as in the engine.</summary>
		public static bool operator ==(Vector3 a, Vector3 b) {
			return ( a - b ).magnitude < 1e-5f;
		}

		public static bool operator !=(Vector3 a, Vector3 b) {
			return !( a == b );
		}

		public override bool Equals(object other) {
			return other is Vector3 v && this == v;
		}

		public override int GetHashCode() {
			return HashCode.Combine(x, y, z);
		}

		public override string ToString() {
			return string.Format("({0:F1}, {1:F1}, {2:F1})", x, y, z);
		}

		public static float Distance(Vector3 a, Vector3 b) {
			return ( a - b ).magnitude;
		}

		public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta) {
			Vector3 to = target - current;
			float distance = to.magnitude;
			if ( distance <= maxDistanceDelta || distance == 0.0f ) return target;
			return current + to * ( maxDistanceDelta / distance );
		}
	}

	public struct Quaternion {
		public float x;
		public float y;
		public float z;
		public float w;

		public Quaternion(float x, float y, float z, float w) {
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity {
			get { return new Quaternion(0.0f, 0.0f, 0.0f, 1.0f); }
		}

		/// <summary>Turns forward (z) towards the direction, with y up: a yaw, then a pitch.</summary>
		public static Quaternion LookRotation(Vector3 forward) {
			if ( forward.magnitude == 0.0f ) return identity;
			double yaw = Math.Atan2(forward.x, forward.z) / 2;
			double pitch = Math.Atan2(-forward.y, Math.Sqrt(forward.x * forward.x + forward.z * forward.z)) / 2;
			return new Quaternion((float)( Math.Cos(yaw) * Math.Sin(pitch) ), (float)( Math.Sin(yaw) * Math.Cos(pitch) ),
				(float)( -Math.Sin(yaw) * Math.Sin(pitch) ), (float)( Math.Cos(yaw) * Math.Cos(pitch) ));
		}

		public static Vector3 operator *(Quaternion q, Vector3 v) {
			Vector3 u = new Vector3(q.x, q.y, q.z);
			Vector3 t = cross(u, v) * 2.0f;
			return v + t * q.w + cross(u, t);
		}

		static Vector3 cross(Vector3 a, Vector3 b) {
			return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		}
	}

	/// <summary>Nothing is drawn, so the GUI's scaling is kept as given.</summary>
	public struct Matrix4x4 {
		public Vector3 scale;

		public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s) {
			// Keeps only the scale in this stub and ignores position and rotation, unlike Unity,
			// which builds the full transform matrix.
			return new Matrix4x4 { scale = s };
		}
	}

	public struct Rect {
		public float x;
		public float y;
		public float width;
		public float height;

		public Rect(float x, float y, float width, float height) {
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	public static class Mathf {

		public static float Clamp(float value, float min, float max) {
			return Math.Min(Math.Max(value, min), max);
		}
	}

	/// <summary>The same numbers on every run unless seeded.</summary>
	public static class Random {
		/// <summary>
		/// Seeded with 0 when the class loads, unlike Unity, whose generator gets a different seed
		/// on each run.
		/// </summary>
		static System.Random generator = new System.Random(0);

		public static void InitState(int seed) {
			generator = new System.Random(seed);
		}

		/// <summary>From min up to max, max left out.</summary>
		public static int Range(int min, int max) {
			return max <= min ? min : generator.Next(min, max);
		}

		public static float Range(float min, float max) {
			// NextDouble stays below 1, so max is never returned here, unlike Unity, whose float
			// Range can return max.
			return min + (float)generator.NextDouble() * ( max - min );
		}
	}
}
