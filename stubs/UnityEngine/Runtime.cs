// Stand-in of the Unity engine, not the engine itself: levels, time, saved preferences, the log,
// the screen, input, yield instructions and inspector attributes, as the game's scripts use them.
using System;
using System.Collections.Generic;

namespace UnityEngine {

	public static class Application {
		public static int loadedLevel { get; internal set; }

		/// <summary>The load happens at the end of the frame.</summary>
		public static void LoadLevel(int index) {
			Engine.pending_level = index;
		}

		public static void LoadLevel(string name) {
			int index = Engine.level_index(name);
			// An unknown name is silently ignored in this stub, whereas Unity logs an error.
			if ( index >= 0 ) LoadLevel(index);
		}

		public static AsyncOperation LoadLevelAsync(string name) {
			LoadLevel(name);
			return Engine.pending_operation = new AsyncOperation();
		}

		/// <summary>
		/// This stub only writes the URL to the log, whereas Unity opens it.
		/// </summary>
		public static void OpenURL(string url) {
			Engine.write("OpenURL " + url);
		}

		public static void Quit() {
			Engine.write("Quit");
			Engine.quit = true;
		}
	}

	public static class Time {
		public static float timeScale = 1.0f;
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
	}

	/// <summary>Kept in memory for the run.</summary>
	public static class PlayerPrefs {
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public static int GetInt(string key, int defaultValue = 0) {
			return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
		}

		public static void SetInt(string key, int value) {
			values[key] = value;
		}

		public static string GetString(string key, string defaultValue = "") {
			return values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
		}

		public static void SetString(string key, string value) {
			values[key] = value;
		}

		public static bool HasKey(string key) {
			return values.ContainsKey(key);
		}

		public static void DeleteAll() {
			values.Clear();
		}
	}

	public static class Debug {

		public static void Log(object message) {
			Engine.write(Convert.ToString(message));
		}

		public static void LogError(object message) {
			Engine.write("Error: " + message);
		}
	}

	public static class Screen {
		/// <summary>
		/// Fixed at 1280 by 800 and writable in this stub, whereas Unity's are read-only and come
		/// from the display.
		/// </summary>
		public static int width = 1280;
		public static int height = 800;
		public static int sleepTimeout;
		public static ScreenOrientation orientation;
	}

	public static class SleepTimeout {
		public const int NeverSleep = -1;
	}

	public enum ScreenOrientation { AutoRotation, LandscapeLeft }

	public enum KeyCode { Escape }

	public static class Input {

		/// <summary>True in the frame after the host released the key.</summary>
		public static bool GetKeyUp(KeyCode key) {
			return Engine.keys.Contains(key);
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class YieldInstruction {
	}

	public class WaitForSeconds : YieldInstruction {
		internal readonly float seconds;

		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}

	public class AsyncOperation : YieldInstruction {
		public bool isDone { get; internal set; }
	}

	public class Coroutine : YieldInstruction {
	}

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class HeaderAttribute : Attribute {

		/// <summary>
		/// This stub drops the text, whereas Unity keeps it in the attribute's header field.
		/// </summary>
		public HeaderAttribute(string header) {
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute {
	}
}
