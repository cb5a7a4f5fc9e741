// Engine stand-in (not Unity): maths, audio, PlayerPrefs in memory, quality, physics parts as plain data,
// layer names from ProjectSettings/TagManager.asset, and the UI types that the scripts in src/ use.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 up => new Vector3(0, 1, 0);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		/// <summary>
		/// Drops trailing zeros, giving (10, 0, 5), where Unity prints a fixed number of decimals.
		/// </summary>
		public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity => new Quaternion(0, 0, 0, 1);

		// Degrees, turned about z, then x, then y.
		public static Quaternion Euler(float x, float y, float z)
		{
			double r = Math.PI / 360;
			double cx = Math.Cos(x * r), sx = Math.Sin(x * r), cy = Math.Cos(y * r), sy = Math.Sin(y * r), cz = Math.Cos(z * r), sz = Math.Sin(z * r);
			return new Quaternion((float)(cy * sx * cz + sy * cx * sz), (float)(sy * cx * cz - cy * sx * sz),
				(float)(cy * cx * sz - sy * sx * cz), (float)(cy * cx * cz + sy * sx * sz));
		}

		public Vector3 eulerAngles
		{
			get
			{
				double d = 180 / Math.PI;
				double ax = Math.Asin(Math.Clamp(2 * (w * x - y * z), -1, 1)) * d;
				double ay = Math.Atan2(2 * (w * y + x * z), 1 - 2 * (x * x + y * y)) * d;
				double az = Math.Atan2(2 * (w * z + x * y), 1 - 2 * (x * x + z * z)) * d;
				return new Vector3((float)(ax + 360) % 360, (float)(ay + 360) % 360, (float)(az + 360) % 360);
			}
		}

		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			float tx = 2 * (q.y * v.z - q.z * v.y), ty = 2 * (q.z * v.x - q.x * v.z), tz = 2 * (q.x * v.y - q.y * v.x);
			return new Vector3(v.x + q.w * tx + q.y * tz - q.z * ty, v.y + q.w * ty + q.z * tx - q.x * tz, v.z + q.w * tz + q.x * ty - q.y * tx);
		}
	}

	public static class Mathf
	{
		public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
		public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp(t, 0, 1);
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();
		// Between the bounds, given in either order.
		public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public bool isPlaying { get; private set; }
		public void Play() => isPlaying = true;
		public void Pause() => isPlaying = false;
		/// <summary>
		/// Only logs the clip's name here; Unity makes a temporary object that plays it.
		/// </summary>
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) => Host.Write("PlayClipAtPoint " + clip?.name);
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	public static class PlayerPrefs
	{
		public static readonly SortedDictionary<string, object> entries = new SortedDictionary<string, object>();
		public static bool HasKey(string key) => entries.ContainsKey(key);
		public static int GetInt(string key) => entries.TryGetValue(key, out object v) && v is int i ? i : 0;
		public static void SetInt(string key, int value) => entries[key] = value;
		public static string GetString(string key) => entries.TryGetValue(key, out object v) && v is string s ? s : "";
		public static void SetString(string key, string value) => entries[key] = value;
		public static void DeleteAll() => entries.Clear();
	}

	public static class QualitySettings
	{
		static int level;
		public static void SetQualityLevel(int index) => level = index;
		public static int GetQualityLevel() => level;
	}

	public class Collider : Component { }

	public struct WheelFrictionCurve { public float stiffness; }

	public class WheelCollider : Collider
	{
		/// <summary>
		/// A field here, so its stiffness can be set in place; in Unity sidewaysFriction is a
		/// property whose copy must be assigned back whole.
		/// </summary>
		public WheelFrictionCurve sidewaysFriction;
	}

	public enum ForceMode { Acceleration }

	public class Rigidbody : Component
	{
		public bool freezeRotation;
		public Vector3 angularVelocity;

		// Acceleration: the change over one 0.02 s physics step, mass and inertia left out.
		public void AddRelativeTorque(Vector3 torque, ForceMode mode) => angularVelocity += transform.rotation * torque * 0.02f;
	}

	public struct LayerMask
	{
		static string[] names;

		// The layer list of the project's TagManager.asset, copied beside the build; -1 for a name it lacks.
		public static int NameToLayer(string layerName)
		{
			names ??= File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "ProjectSettings", "TagManager.asset"))
				.SkipWhile(l => l.Trim() != "layers:").Skip(1).TakeWhile(l => l.TrimStart().StartsWith("-"))
				.Select(l => l.Trim().TrimStart('-').Trim()).ToArray();
			return Array.IndexOf(names, layerName);
		}
	}

	public class Sprite : Object { }
	public class Animator : Behaviour { }
}

namespace UnityEngine.UI
{
	public class Text : Behaviour { public string text = ""; }
	public class Image : Behaviour { public Sprite sprite; }
	public class Slider : Behaviour { }
}
