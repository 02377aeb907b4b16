// A stand-in for the Unity engine: vectors and the maths the scripts use.
namespace UnityEngine {
	public struct Vector2 {
		
		public float x;
		public float y;
		
		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}
		
		public static Vector2 operator +(Vector2 a, Vector2 b)
		{
			return new Vector2(a.x + b.x, a.y + b.y);
		}
		
		public static Vector2 operator *(Vector2 a, float d)
		{
			return new Vector2(a.x * d, a.y * d);
		}
		
		public static implicit operator Vector3(Vector2 v)
		{
			return new Vector3(v.x, v.y, 0);
		}
	}
	
	public struct Vector3 {
		
		public float x;
		public float y;
		public float z;
		
		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}
		
		public float magnitude { get { return (float)System.Math.Sqrt(x * x + y * y + z * z); } }
		
		public static Vector3 operator +(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}
		
		public static implicit operator Vector2(Vector3 v)
		{
			return new Vector2(v.x, v.y);
		}
	}
	
	public struct Quaternion {
		public static Quaternion identity;
	}
	
	public static class Mathf {
		public static float Abs(float f)
		{
			return System.Math.Abs(f);
		}
	}
	
	public static class Random {
		
		private static System.Random source = new System.Random();
		
		/// <summary>
		/// Unity's float Range can return max itself, but here NextDouble stays below 1, so the
		/// result is at least min and always below max.
		/// </summary>
		public static float Range(float min, float max)
		{
			return min + (float)source.NextDouble() * (max - min);
		}
	}
}
