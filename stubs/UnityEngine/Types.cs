// Unity エンジンの代役: 数学、乱数、色、音、アニメーション、コライダー、カメラ(状態だけ。描画も音もない)。
namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }

		public void Set(float newX, float newY, float newZ)
		{
			x = newX;
			y = newY;
			z = newZ;
		}
	}

	public struct Quaternion
	{
		public static Quaternion identity { get { return new Quaternion(); } }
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

		public static Color red { get { return new Color(1f, 0f, 0f, 1f); } }
		public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
	}

	public static class Mathf
	{
		public const float PI = (float)System.Math.PI;
		public const float Rad2Deg = 180f / PI;

		public static float Max(float a, float b) { return System.Math.Max(a, b); }
		public static float Sqrt(float f) { return (float)System.Math.Sqrt(f); }
		public static float Atan2(float y, float x) { return (float)System.Math.Atan2(y, x); }
		public static float Cos(float f) { return (float)System.Math.Cos(f); }
		public static float Sin(float f) { return (float)System.Math.Sin(f); }
		public static int FloorToInt(float f) { return (int)System.Math.Floor(f); }
		public static int CeilToInt(float f) { return (int)System.Math.Ceiling(f); }
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();

		// 整数は max を含まない
		public static int Range(int min, int max) { return random.Next(min, max); }
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool isPlaying { get; private set; }

		/// <summary>
		/// Nothing here ends playback, so isPlaying stays true until Stop is called, while Unity
		/// clears it once the clip finishes.
		/// </summary>
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip clip) { isPlaying = true; }
	}

	public class Animation : Behaviour
	{
		/// <summary>
		/// The body is empty, so no animation state changes here, while Unity starts the default
		/// clip.
		/// </summary>
		public void Play() { }
	}

	public class Collider : Component
	{
	}

	// 大きさは size × localScale、中心は position
	public class BoxCollider : Collider
	{
		public Vector3 size = new Vector3(1f, 1f, 1f);
	}

	// 画面(0..960, 0..640)を中心(0, 0)の座標へ
	public class Camera : Behaviour
	{
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return new Vector3(position.x - 480f, position.y - 320f, position.z);
		}
	}
}
