// Stand-in for Unity's runtime services: Time, Random, Debug, Application, PlayerPrefs, Screen, Input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine {
	public static class Time {
		public static float time;
		public static float deltaTime;
		public static float unscaledTime;
		public static float unscaledDeltaTime;
		public static int frameCount;
		public static float timeScale = 1;

		public static float realtimeSinceStartup {
			// This stub gives simulated unscaled time, not the real elapsed time that Unity gives.
			get { return unscaledTime; }
		}

		internal static void Advance(float seconds) {
			frameCount++;
			unscaledDeltaTime = seconds;
			unscaledTime += seconds;
			deltaTime = seconds * timeScale;
			time += deltaTime;
		}
	}

	public static class Random {
		/// <summary>
		/// A fixed seed of 0 here makes runs repeat, while Unity seeds randomly at startup.
		/// </summary>
		private static System.Random random = new System.Random(0);

		public static int Range(int min, int max) {
			return max <= min ? min : random.Next(min, max);
		}
	}

	public static class Debug {
		private static readonly bool echo = Environment.GetEnvironmentVariable("GAME_LOG") == "1";

		public static void Log(object message) {
			Write("log", message);
		}

		public static void Log(object message, Object context) {
			Write("log", message);
		}

		public static void LogWarning(object message) {
			Write("warning", message);
		}

		public static void LogError(object message) {
			Write("error", message);
			PlayerLoop.Errors.Add(message + "");
		}

		public static void LogException(Exception exception) {
			LogError(exception.GetType().Name + ": " + exception.Message + "\n" + exception.StackTrace);
		}

		private static void Write(string kind, object message) {
			if (PlayerLoop.Log.Count < 5000) {
				PlayerLoop.Log.Add(kind + ": " + message);
			}
			if (echo) {
				Console.Error.WriteLine(kind + ": " + message);
			}
		}
	}

	public static class Application {
		/// <summary>
		/// The folder of the save and the stand-ins' files: GAME_DATA_PATH, else ~/.local/share/tapburn.
		/// </summary>
		public static string persistentDataPath;
		public static string loadedLevelName = "";
		public static bool isPlaying = true;
		public static bool isEditor = false;

		public static void LoadLevel(string name) {
			PlayerLoop.LoadLevel(name);
		}

		public static void OpenURL(string url) {
			PlayerLoop.OpenedUrls.Add(url);
		}

		public static string DefaultDataPath() {
			return Environment.GetEnvironmentVariable("GAME_DATA_PATH")
				?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "tapburn");
		}
	}

	/// <summary>
	/// Kept in the file prefs.txt under Application.persistentDataPath, one "key TAB value" a line.
	/// </summary>
	public static class PlayerPrefs {
		private static Dictionary<string, string> values = new Dictionary<string, string>();

		private static string FilePath {
			get { return Path.Combine(Application.persistentDataPath, "prefs.txt"); }
		}

		internal static void Load() {
			values = new Dictionary<string, string>();
			if (File.Exists(FilePath)) {
				foreach (string line in File.ReadAllLines(FilePath)) {
					int tab = line.IndexOf('\t');
					if (tab > 0) {
						values[line.Substring(0, tab)] = line.Substring(tab + 1);
					}
				}
			}
		}

		public static void Save() {
			File.WriteAllLines(FilePath, values.Select(p => p.Key + "\t" + p.Value));
		}

		private static void Set(string key, string value) {
			values[key] = value;
			// Each set writes the file at once here, while Unity writes on Save or on quit.
			Save();
		}

		public static int GetInt(string key, int defaultValue = 0) {
			return values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue;
		}

		public static void SetInt(string key, int value) {
			Set(key, value.ToString(CultureInfo.InvariantCulture));
		}
	}

	public static class Screen {
		public static int width = 1280;
		public static int height = 720;

		/// <summary>
		/// The fullscreen argument is ignored in this stub.
		/// </summary>
		public static void SetResolution(int width, int height, bool fullscreen) {
			Screen.width = width;
			Screen.height = height;
		}
	}

	public static class Input {
		public static bool GetKeyDown(KeyCode key) {
			return PlayerLoop.keysDown.Contains(key);
		}
	}

	public enum KeyCode {
		/// <summary>
		/// Only five keys, numbered from 0, unlike Unity's KeyCode values.
		/// </summary>
		Escape, F4, F5, F6, F11
	}

	public class WaitForSeconds {
		internal float seconds;

		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}
}
