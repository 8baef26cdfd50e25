// Stand-in for the engine's services: Time, Debug, Application, PlayerPrefs (one plain file),
// Input (pointer set by the host), Screen and Camera.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static int frameCount { get; private set; }
		public static float timeScale = 1f;
		public static float fixedDeltaTime = 0.02f;

		internal static void Advance(float frame)
		{
			deltaTime = frame * timeScale;
			time += deltaTime;
			frameCount++;
		}
		internal static void Reset()
		{
			time = deltaTime = 0;
			frameCount = 0;
			timeScale = 1f;
		}
	}

	public static class Debug
	{
		static string last;
		static int repeats;

		// Lines print as they come; a line repeated at once is counted, as a collapsing console does.
		public static void Log(object message)
		{
			string line = message?.ToString();
			if (line == last) { repeats++; return; }
			if (repeats > 0) Console.WriteLine("  (the line above {0} more times)", repeats);
			last = line;
			repeats = 0;
			Console.WriteLine(line);
		}
		public static void LogError(object message)
		{
			EngineHost.Errors.Add(message?.ToString());
			Log("Error: " + message);
		}
	}

	public enum SystemLanguage { English, Japanese, Unknown }

	public static class Application
	{
		public static SystemLanguage systemLanguage
		{
			get
			{
				switch (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName)
				{
					case "ja": return SystemLanguage.Japanese;
					case "en": return SystemLanguage.English;
					default: return SystemLanguage.Unknown;
				}
			}
		}
		/// <summary>Loads the scene at the end of the frame, destroying every object not kept.</summary>
		public static void LoadLevel(string name) { EngineHost.RequestScene(name); }
	}

	/// <summary>Saved values in one plain file of key=value lines.</summary>
	public static class PlayerPrefs
	{
		public static string path = "PlayerPrefs.txt";
		static Dictionary<string, string> values;
		static string loadedFrom;

		static Dictionary<string, string> Values
		{
			get
			{
				if (values == null || loadedFrom != path)
				{
					loadedFrom = path;
					values = File.Exists(path)
						? File.ReadAllLines(path).Select(l => l.Split('=', 2)).Where(p => p.Length == 2).ToDictionary(p => p[0], p => p[1])
						: new Dictionary<string, string>();
				}
				return values;
			}
		}
		public static int GetInt(string key, int defaultValue)
		{
			return Values.TryGetValue(key, out string v) && int.TryParse(v, out int n) ? n : defaultValue;
		}
		public static void SetInt(string key, int value) { Values[key] = value.ToString(CultureInfo.InvariantCulture); }
		public static void Save() { File.WriteAllLines(path, Values.Select(p => p.Key + "=" + p.Value)); }
	}

	public static class Input
	{
		static bool down, up;
		public static Vector3 mousePosition { get; set; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
		internal static void Press(bool pressed) { if (pressed) down = true; else up = true; }
		internal static void EndFrame() { down = up = false; }
	}

	public static class Screen
	{
		public static int width = 1280;
		public static int height = 720;
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;

		/// <summary>The first active camera tagged MainCamera.</summary>
		public static Camera main
		{
			get { return GameObject.FindGameObjectsWithTag("MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
		}

		/// <summary>Screen pixels and a distance in front of the camera to a world point.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float h = (float)Math.Tan(fieldOfView * Math.PI / 360) * position.z;
			float w = h * Screen.width / Screen.height;
			Vector3 local = new Vector3((position.x / Screen.width * 2 - 1) * w, (position.y / Screen.height * 2 - 1) * h, position.z);
			return transform.position + transform.rotation * local;
		}
	}
}
