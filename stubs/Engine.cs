// Stand-in for the Unity engine: time, screen, input, logging, saved settings, scene loading and drawing.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public static class Time {
		public static float timeScale = 1.0f;
		public static float fixedDeltaTime = 0.02f;
		internal static float frame = 0.02f;
		/// <summary>The host's frame, scaled by timeScale.</summary>
		public static float deltaTime { get { return frame * timeScale; } }
	}

	public static class Screen {
		public static int width = 1280;
		public static int height = 720;
	}

	/// <summary>The host sets what the device reports; positions are in screen pixels, y up.</summary>
	public static class Input {
		public static Vector3 acceleration;
		public static Vector3 mousePosition;
		public static bool mouseButton;
		public static Touch[] touches = new Touch[0];
		public static bool GetMouseButton (int button) { return mouseButton; }
	}

	public struct Touch {
		public Vector2 position;
		public TouchPhase phase;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public static class Debug {
		public static void Log (object message) { Console.Error.WriteLine(message); }
		public static void LogError (object message) { Console.Error.WriteLine("Error: " + message); }
	}

	/// <summary>Kept in memory for the run.</summary>
	public static class PlayerPrefs {
		static Dictionary<string, int> values = new Dictionary<string, int>();
		public static bool HasKey (string key) { return values.ContainsKey(key); }
		public static int GetInt (string key) { return values.TryGetValue(key, out var v) ? v : 0; }
		public static void SetInt (string key, int value) { values[key] = value; }
		public static void Save () { }
		public static void DeleteAll () { values.Clear(); }
	}

	public static class Application {
		/// <summary>The scene last asked for; the host builds it.</summary>
		public static int requestedLevel = -1;
		public static void LoadLevel (int index) { requestedLevel = index; }
	}

	public class Texture : Object { }
	public class Texture2D : Texture { }
	public class Sprite : Object { }
	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

	public static class GUI {
		/// <summary>What this frame's OnGUI drew.</summary>
		public static List<Texture> drawn = new List<Texture>();
		public static void DrawTexture (Rect position, Texture image, ScaleMode scaleMode) { drawn.Add(image); }
	}

	public static class Gizmos {
		public static Color color;
		/// <summary>What the last gizmo pass drew.</summary>
		public static List<(Vector3 from, Vector3 to, Color color)> lines = new List<(Vector3, Vector3, Color)>();
		public static void DrawLine (Vector3 from, Vector3 to) { lines.Add((from, to, color)); }
	}
}
