// Stand-in for the Unity engine: the maths types that the game's scripts and the start example
// use, done for real. Angles are in degrees; a rotation by Euler angles turns about z, then x,
// then y.
using System;

namespace UnityEngine {

	public struct Vector2 {
		public float x, y;

		public Vector2 (float fX, float fY) { x = fX; y = fY; }

		public static implicit operator Vector3 (Vector2 v) { return new Vector3(v.x, v.y, 0); }
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3 (float fX, float fY, float fZ) { x = fX; y = fY; z = fZ; }

		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
	}

	public struct Quaternion {
		public float x, y, z, w;

		public Quaternion (float fX, float fY, float fZ, float fW) { x = fX; y = fY; z = fZ; w = fW; }

		static Quaternion About (float fX, float fY, float fZ, float fDegrees) {
			double dHalf = fDegrees * Math.PI / 360;
			float fSin = (float)Math.Sin(dHalf);
			return new Quaternion(fX * fSin, fY * fSin, fZ * fSin, (float)Math.Cos(dHalf));
		}

		public static Quaternion Euler (float fX, float fY, float fZ) {
			return About(0, 1, 0, fY) * About(1, 0, 0, fX) * About(0, 0, 1, fZ);
		}

		public static Quaternion operator * (Quaternion a, Quaternion b) {
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator * (Quaternion q, Vector3 v) {
			Quaternion r = q * new Quaternion(v.x, v.y, v.z, 0) * new Quaternion(-q.x, -q.y, -q.z, q.w);
			return new Vector3(r.x, r.y, r.z);
		}

		/// <summary>Turns along the shorter arc from a to b by the share t, clamped to 0..1.</summary>
		public static Quaternion Slerp (Quaternion a, Quaternion b, float t) {
			t = Math.Clamp(t, 0f, 1f);
			double dDot = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
			if(dDot < 0)
			{
				b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
				dDot = -dDot;
			}
			double dA = 1 - t, dB = t;
			if(dDot < 0.9999)
			{
				double dAngle = Math.Acos(dDot);
				dA = Math.Sin(dA * dAngle) / Math.Sin(dAngle);
				dB = Math.Sin(dB * dAngle) / Math.Sin(dAngle);
			}
			Quaternion q = new Quaternion((float)(dA * a.x + dB * b.x), (float)(dA * a.y + dB * b.y), (float)(dA * a.z + dB * b.z), (float)(dA * a.w + dB * b.w));
			float fLength = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
			return new Quaternion(q.x / fLength, q.y / fLength, q.z / fLength, q.w / fLength);
		}

		/// <summary>The Euler angles that give this rotation, each from 0 to 360.</summary>
		public Vector3 eulerAngles {
			get {
				double dX = Math.Asin(Math.Clamp(-2 * (y * z - w * x), -1, 1));
				double dY = Math.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y));
				double dZ = Math.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z));
				return new Vector3(Degrees(dX), Degrees(dY), Degrees(dZ));
			}
		}

		static float Degrees (double dRadians) {
			return (float)((dRadians * 180 / Math.PI + 360) % 360);
		}
	}

	public struct Color {
		public float r, g, b, a;

		public Color (float fR, float fG, float fB) { r = fR; g = fG; b = fB; a = 1; }

		public static Color black { get { return new Color(0, 0, 0); } }
		public static Color white { get { return new Color(1, 1, 1); } }
		public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f); } }

		public static Color Lerp (Color c1, Color c2, float t) {
			return new Color(Mathf.Lerp(c1.r, c2.r, t), Mathf.Lerp(c1.g, c2.g, t), Mathf.Lerp(c1.b, c2.b, t)) { a = Mathf.Lerp(c1.a, c2.a, t) };
		}
	}

	public struct Rect {
		public float x, y, width, height;

		public Rect (float fX, float fY, float fWidth, float fHeight) { x = fX; y = fY; width = fWidth; height = fHeight; }

		public bool Contains (Vector3 v) { return v.x >= x && v.x < x + width && v.y >= y && v.y < y + height; }
	}

	public static class Mathf {
		public static float Lerp (float a, float b, float t) {
			return a + (b - a) * Math.Clamp(t, 0f, 1f);
		}
	}
}
