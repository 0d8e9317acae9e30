// The start: plays the engine's part for the game's scripts. It builds a level's scene and runs it
// frame by frame from input typed on standard input, one line a frame (see README.md).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;

public static class Program
{
	/// <summary>
	/// Input verbs for contacts and the message each one sends; enter and exit pass a Collider,
	/// while hit and stay pass a Collision (see Contact).
	/// </summary>
	static readonly Dictionary<string, string> contacts = new Dictionary<string, string> {
		["enter"] = "OnTriggerEnter", ["exit"] = "OnTriggerExit", ["hit"] = "OnCollisionEnter", ["stay"] = "OnCollisionStay",
	};

	public static void Main(string[] args)
	{
		// Enum.TryParse also accepts a number, so "1" picks the mission with value 1; the level is
		// not range-checked here.
		if (args.Length != 2 || !int.TryParse(args[0], out int level) || !Enum.TryParse(args[1], out GameControllerScript.MissionType mission)) {
			Console.WriteLine("usage: dotnet run --project example -- LEVEL MISSION < input.txt   (LEVEL 0 to 9, MISSION SnowPlow, ExcavatorOp or TruckDrive)");
			return;
		}
		Level.Start(level, mission);
		string line;
		// Each line is played in full before the next one is read, and input ends at end of file.
		while ((line = Console.ReadLine()) != null)
			Play(line);
	}

	/// <summary>One input line: a frame, "*N" at its end repeating it N times.</summary>
	public static void Play(string line)
	{
		line = line.Trim();
		if (line == "" || line.StartsWith("#"))
			return;
		int times = 1;
		// A trailing "*N", with spaces allowed after the star, sets the count: "key C *3" plays
		// "key C " three times, and "*0" plays nothing.
		var repeat = Regex.Match(line, @"\*\s*(\d+)$");
		if (repeat.Success) {
			times = int.Parse(repeat.Groups[1].Value);
			line = line.Substring(0, repeat.Index);
		}
		// Stops at the first frame that fails to parse, so a bad line is reported once.
		for (int i = 0; i < times; i++)
			if (!Frame(line))
				return;
	}

	static bool Frame(string line)
	{
		var touches = new List<Touch>();
		var physics = new List<Action>();
		float wait = 0;
		bool show = false;
		string inspect = null;
		Input.keys.Clear();
		GUI.click = null;
		try {
			var inputs = line.Split(';');
			// The input's index in the line serves as the touch's fingerId, so touches in one line
			// never share an id.
			for (int i = 0; i < inputs.Length; i++) {
				// An empty input, as from ";;" or a trailing ";", leaves f empty, so f[0] throws
				// and the catch reports it.
				var f = inputs[i].Split(' ', StringSplitOptions.RemoveEmptyEntries);
				switch (f[0]) {
					case "key":
						Input.keys.Add(Enum.Parse<KeyCode>(f[1]));
						break;
					case "touch":
						touches.Add(new Touch { fingerId = i, position = new Vector2(float.Parse(f[1]), float.Parse(f[2])), phase = Enum.Parse<TouchPhase>(f[3]) });
						break;
					case "click":
						GUI.click = new Vector2(float.Parse(f[1]), float.Parse(f[2]));
						break;
					case "send":
						// Objects are looked up while parsing, before the frame runs, so they must
						// already be active.
						var to = Find(f[1]);
						object arg = f.Length < 4 ? null : int.TryParse(f[3], out int n) ? n : float.TryParse(f[3], out float x) ? x : f[3];
						// Sends are queued with the contacts, so they run after Start and before
						// Update.
						physics.Add(() => to.SendMessage(f[2], arg));
						break;
					case "enter" or "exit" or "hit" or "stay":
						var (a, b) = (Find(f[1]), Find(f[2]));
						// Both sides get the message, each one naming the other.
						physics.Add(() => { Contact(f[0], a, b); Contact(f[0], b, a); });
						break;
					case "wait":
						wait = float.Parse(f[1]);
						break;
					case "show":
						show = true;
						break;
					case "inspect":
						inspect = f[1];
						break;
					default:
						throw new FormatException("unknown input \"" + f[0] + "\"");
				}
			}
		} catch (Exception e) {
			Console.WriteLine("can't read \"" + line + "\": " + e.Message);
			return false;
		}
		// Touches, keys and the click hold for the input frame only; the waited frames below get
		// none.
		Input.touches = touches.ToArray();
		Engine.Frame(() => physics.ForEach(p => p()));
		Input.touches = new Touch[0];
		Input.keys.Clear();
		GUI.click = null;
		// At 50 frames a second, wait 1 runs i = 1 to 49, which is 49 frames after the input frame
		// and 50 in all. A wait of 0.02 or less adds none.
		for (int i = 1; i < wait * 50; i++)
			Engine.Frame();
		// Reported after the wait, so both show the state at its end.
		if (show)
			Show();
		if (inspect != null)
			Inspect(inspect);
		return true;
	}

	static GameObject Find(string name) => GameObject.Find(name) ?? throw new ArgumentException("no object " + name);

	static void Contact(string kind, GameObject to, GameObject other)
	{
		to.SendMessage(contacts[kind], kind == "enter" || kind == "exit" ? other.GetComponent<Collider>() : new Collision { gameObject = other });
	}

	static void Show()
	{
		var active = Engine.scene.Where(g => g.activeInHierarchy).ToList();
		var cameras = active.Select(g => g.GetComponent<Camera>()).Where(c => c != null && c.enabled).Select(c => c.gameObject.name);
		Console.WriteLine("screen: timeScale " + Time.timeScale + ", volume " + AudioListener.volume + ", camera " + string.Join(" ", cameras));
		foreach (var pad in active.Select(g => g.GetComponent<GUITexture>()).Where(t => t != null && t.enabled))
			Console.WriteLine("  GUITexture " + pad.gameObject.name + " " + pad.pixelInset);
		// GUI.drawn holds only what OnGUI drew in the last frame, because Engine.Frame clears it
		// before calling OnGUI.
		foreach (var drawn in GUI.drawn)
			Console.WriteLine("  " + drawn);
	}

	/// <summary>Every field of each component, public and private, as the engine's debug inspector shows them.</summary>
	static void Inspect(string name)
	{
		var go = GameObject.Find(name);
		if (go == null) {
			Console.WriteLine("no object " + name);
			return;
		}
		foreach (var c in go.components) {
			Console.WriteLine(name + " " + c.GetType().Name);
			// Walks the type chain up to, but not including, UnityEngine.Object, so its name field
			// is not listed; DeclaredOnly lists each field once, under the type that declares it.
			for (var t = c.GetType(); t != typeof(UnityEngine.Object); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					Console.WriteLine("  " + f.Name + " = " + Text(f.GetValue(c)));
		}
	}

	/// <summary>
	/// The order of the arms matters: a Component is also a UnityEngine.Object and a string is also
	/// IEnumerable, so the earlier arm wins. Collections print recursively.
	/// </summary>
	static string Text(object value) => value switch {
		null => "null",
		Component c => c.gameObject.name + " " + c.GetType().Name,
		UnityEngine.Object o => o.name ?? o.GetType().Name,
		string s => "\"" + s + "\"",
		IEnumerable e => "[" + string.Join(", ", e.Cast<object>().Select(Text)) + "]",
		_ => value.ToString(),
	};
}
