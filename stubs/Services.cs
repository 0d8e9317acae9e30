// Stand-in for the Unity engine, not Unity itself: time, screen, input, preferences, levels and
// resources, with only the members that the game's scripts call, plus what the example sets.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale = 1;
		public static float fixedDeltaTime = 0.02f;
		/// <summary>Every frame lasts 0.02 s, scaled by timeScale.</summary>
		public static float deltaTime => 0.02f * timeScale;
		/// <summary>Scaled time since the start, that Invoke and Destroy delays count.</summary>
		public static float time;
	}

	public static class Screen
	{
		public static int width = 800;
		public static int height = 480;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum KeyCode { Return, Escape, C }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	/// <summary>What the host sets for one frame.</summary>
	public static class Input
	{
		public static Touch[] touches = new Touch[0];
		public static List<KeyCode> keys = new List<KeyCode>();
		public static int touchCount => touches.Length;
		/// <summary>A key, a touch that began or a click, as a tap is on a device.</summary>
		public static bool anyKeyDown => keys.Count > 0 || touches.Any(t => t.phase == TouchPhase.Began) || GUI.click != null;
		public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
	}

	/// <summary>A plain key=value text file in the working folder, so values last from run to run.</summary>
	public static class PlayerPrefs
	{
		const string FileName = "PlayerPrefs.txt";
		static Dictionary<string, string> prefs;

		static Dictionary<string, string> Prefs => prefs ??= File.Exists(FileName)
			? File.ReadAllLines(FileName).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1])
			: new Dictionary<string, string>();

		public static string GetString(string key) => Prefs.GetValueOrDefault(key, "");
		public static int GetInt(string key) => int.TryParse(GetString(key), out int value) ? value : 0;
		public static void SetInt(string key, int value) { SetString(key, value.ToString()); }

		public static void SetString(string key, string value)
		{
			Prefs[key] = value;
			File.WriteAllLines(FileName, Prefs.Select(p => p.Key + "=" + p.Value));
		}
	}

	public static class Application
	{
		public static int loadedLevel;
		public static string loadedLevelName;

		/// <summary>The host builds the level at the end of the frame.</summary>
		public static void LoadLevel(int index)
		{
			loadedLevel = index;
			Engine.levelToLoad = index;
		}
	}

	public static class Resources
	{
		static Dictionary<string, Object> prefabs = new Dictionary<string, Object>();

		/// <summary>Registers a prefab under a Resources path; prefabs are not in the scene.</summary>
		public static void Add(string path, GameObject prefab)
		{
			prefabs[path] = prefab;
			prefab.Remove();
		}

		/// <summary>A registered prefab, else a blank placeholder of the asked type: missing art.</summary>
		public static Object Load(string path, Type systemTypeInstance)
		{
			if (prefabs.TryGetValue(path, out var found))
				return found;
			var blank = systemTypeInstance == typeof(GameObject) ? new GameObject(path) : (Object)Activator.CreateInstance(systemTypeInstance);
			blank.name = path;
			(blank as GameObject)?.Remove();
			return blank;
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public static class Handheld
	{
		public static void Vibrate() { Console.WriteLine("Handheld.Vibrate"); }
	}

	public class PropertyAttribute : Attribute { }

	public class HideInInspector : Attribute { }
}
