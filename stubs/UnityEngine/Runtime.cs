// A stand-in for the Unity engine, written for this project: time, screen and input (set by the host through
// EngineHost), the log, the system language, saved preferences, resources, ping and the social platform.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
	public static class Time
	{
		/// <summary>Seconds since the host's Reset, advanced by the frame loop.</summary>
		public static float time { get; internal set; }

		/// <summary>Length of the current frame in seconds.</summary>
		public static float deltaTime { get; internal set; }
	}

	public static class Screen
	{
		public static int width { get; internal set; } = 1280;
		public static int height { get; internal set; } = 720;
	}

	/// <summary>The pointer as the host set it; the "Mouse X/Y" axes are its movement since the last frame.</summary>
	public static class Input
	{
		// The engine's default sensitivity of the mouse axes: 0.1 per pixel moved.
		const float AxisSensitivity = 0.1f;

		internal static Vector3 s_Position;
		internal static bool s_Down;
		internal static int s_Touches;
		internal static Vector3 s_LastFramePosition;
		static Vector3 s_Delta;
		static bool s_LastFrameDown, s_Pressed;

		public static Vector3 mousePosition => s_Position;

		public static int touchCount => s_Touches;

		public static bool GetMouseButton(int button) => button == 0 && s_Down;

		/// <summary>True in the frame the button went down.</summary>
		public static bool GetMouseButtonDown(int button) => button == 0 && s_Pressed;

		public static float GetAxisRaw(string axisName)
		{
			switch (axisName)
			{
				case "Mouse X": return s_Delta.x * AxisSensitivity;
				case "Mouse Y": return s_Delta.y * AxisSensitivity;
				default: throw new ArgumentException($"Input Axis {axisName} is not setup.");
			}
		}

		public static float GetAxis(string axisName) => GetAxisRaw(axisName);

		internal static void BeginFrame()
		{
			s_Delta = s_Position - s_LastFramePosition;
			s_LastFramePosition = s_Position;
			s_Pressed = s_Down && !s_LastFrameDown;
			s_LastFrameDown = s_Down;
		}

		internal static void Reset()
		{
			s_Position = s_LastFramePosition = s_Delta = Vector3.zero;
			s_Down = s_LastFrameDown = s_Pressed = false;
			s_Touches = 0;
		}
	}

	public static class Debug
	{
		/// <summary>Writes the message to the error stream and keeps it for EngineHost.Log.</summary>
		public static void Log(object message)
		{
			string text = message?.ToString() ?? "Null";
			Engine.Log.Add(text);
			Console.Error.WriteLine(text);
		}
	}

	public enum SystemLanguage { English = 10, Russian = 30, Unknown = 42 }

	public static class Application
	{
		internal static SystemLanguage? s_Language;

		/// <summary>The language of the user's system (Russian or English, else Unknown), unless the host set one.</summary>
		public static SystemLanguage systemLanguage
		{
			get
			{
				if (s_Language.HasValue) return s_Language.Value;
				switch (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName)
				{
					case "ru": return SystemLanguage.Russian;
					case "en": return SystemLanguage.English;
					default: return SystemLanguage.Unknown;
				}
			}
		}
	}

	/// <summary>Saved preferences, written to a JSON file on each change so they outlive the process.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> s_Values;

		/// <summary>The file: EngineHost.PrefsPath if set, else $TALVOVO_PREFS, else playerprefs.json in the current directory.</summary>
		internal static string s_Path;

		static string FilePath => s_Path ?? Environment.GetEnvironmentVariable("TALVOVO_PREFS") ?? "playerprefs.json";

		static Dictionary<string, string> Values
		{
			get
			{
				if (s_Values == null)
				{
					s_Values = File.Exists(FilePath)
						? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
						: new Dictionary<string, string>();
				}
				return s_Values;
			}
		}

		internal static void Forget() => s_Values = null;

		public static void Save() => File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));

		public static void SetString(string key, string value)
		{
			Values[key] = value;
			Save();
		}

		public static string GetString(string key, string defaultValue) =>
			Values.TryGetValue(key, out string value) ? value : defaultValue;
	}

	public class TextAsset : Object
	{
		public string text { get; }

		internal TextAsset(string name, string text)
		{
			this.name = name;
			this.text = text;
		}
	}

	public static class Resources
	{
		/// <summary>
		/// Loads Resources/&lt;path&gt;.* under the application's directory. Only text assets are shipped, so any
		/// other type gives null, as does a missing file.
		/// </summary>
		public static T Load<T>(string path) where T : Object
		{
			if (typeof(T) != typeof(TextAsset) && typeof(T) != typeof(Object)) return null;
			string full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			string dir = Path.GetDirectoryName(full);
			if (!Directory.Exists(dir)) return null;
			foreach (string file in Directory.GetFiles(dir, Path.GetFileName(full) + ".*"))
			{
				if (Path.GetFileNameWithoutExtension(file) == Path.GetFileName(full))
				{
					return new TextAsset(Path.GetFileName(full), File.ReadAllText(file)) as T;
				}
			}
			return null;
		}
	}

	/// <summary>Pings the address (an IP) in the background; time is the round trip in ms, -1 when it failed.</summary>
	public sealed class Ping
	{
		volatile bool m_Done;
		volatile int m_Time = -1;

		public Ping(string address)
		{
			Task.Run(() =>
			{
				try
				{
					using var ping = new System.Net.NetworkInformation.Ping();
					var watch = System.Diagnostics.Stopwatch.StartNew();
					var reply = ping.Send(address, 2000);
					// Whole milliseconds, rounded up: an answer, however quick, takes some time.
					if (reply.Status == System.Net.NetworkInformation.IPStatus.Success) m_Time = (int)Math.Ceiling(watch.Elapsed.TotalMilliseconds);
				}
				catch (Exception)
				{
					// Unreachable or not allowed: time stays -1.
				}
				m_Done = true;
			});
		}

		public bool isDone => m_Done;

		public int time => m_Time;
	}
}
