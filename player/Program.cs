// The start: plays the engine's part. It builds the game's scenes (Scenes), runs the frame loop from
// scene 0 and reads commands from standard input, one a line, printing after each what the screen shows.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

public static class Player
{
	const float Settle = 0.5f;
	static bool quit, background;

	public static void Main(string[] args)
	{
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Console.OutputEncoding = Encoding.UTF8;
		Application.Quitting += () => quit = true;
		Launch();
		Console.WriteLine(Describe());
		WaitForScreen(60f);
		Engine.Run(Settle);
		Console.WriteLine(Describe());

		string line;
		while (!quit && (line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#")) continue;
			Console.WriteLine("> " + line);
			if (!Command(line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries))) continue;
			// an app in the background gets no frames
			if (!background) Engine.Run(Settle);
			Console.WriteLine(Describe());
		}
	}

	// scene 0 and its first frame
	public static void Launch()
	{
		Scenes.Install();
		Engine.LoadScene(0);
		Engine.Frame();
	}

	// frames until a scene past the splash shows a screen
	public static void WaitForScreen(float seconds)
	{
		for (float t = 0; t < seconds && (Application.loadedLevel == 0 || !OpenScreens().Any()); t += Engine.FrameTime) Engine.Frame();
	}

	static bool Command(string[] c)
	{
		float f;
		switch (c[0])
		{
			case "tap": if (c.Length == 2) return Report(Tap(c[1])); break;
			case "hold": if (c.Length == 3 && Number(c[2], out f)) return Report(Hold(c[1], f)); break;
			case "tilt": if (c.Length == 2 && Number(c[1], out f)) { Input.acceleration = new Vector3(f, 0f, 0f); return true; } break;
			case "wait": if (c.Length == 2 && Number(c[1], out f)) { if (background) Time.realtimeSinceStartup += f; else Engine.Run(f); return true; } break;
			case "pause": background = true; Engine.SendApplicationFocus(false); Engine.SendApplicationPause(true); return true;
			case "resume": background = false; Engine.SendApplicationPause(false); Engine.SendApplicationFocus(true); return true;
			case "quit": quit = true; return false;
		}
		Console.WriteLine("commands: tap NAME | hold NAME SECONDS | tilt X | wait SECONDS | pause | resume | quit");
		return false;
	}

	static bool Number(string s, out float f) { return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out f); }

	static bool Report(string error)
	{
		if (error != null) Console.WriteLine(error);
		return error == null;
	}

	// ---- input through the GUI camera, as a finger would give it

	static Camera GUICamera { get { return GUI2D.Instance == null ? null : GUI2D.Instance.GetComponent<Camera>(); } }

	// a tap on a button of an open screen: down for one frame, up the next, so GUI2D's raycast finds it
	public static string Tap(string name)
	{
		Transform t;
		string error = FindButton(name, out t);
		if (error != null) return error;
		Input.mousePosition = GUICamera.WorldToScreenPoint(t.position);
		Input.SetMouseButton(0, true);
		Engine.Frame();
		Input.SetMouseButton(0, false);
		Engine.Frame();
		return null;
	}

	// a finger held on a race control for that many seconds of frames
	public static string Hold(string name, float seconds)
	{
		Transform t;
		string error = FindButton(name, out t);
		if (error != null) return error;
		Vector3 p = GUICamera.WorldToScreenPoint(t.position);
		Input.touchList.Add(new Touch { fingerId = 0, position = new Vector2(p.x, p.y), phase = TouchPhase.Began });
		Engine.Run(seconds);
		Input.touchList.Clear();
		return null;
	}

	static string FindButton(string name, out Transform t)
	{
		t = null;
		if (GUI2D.Instance == null) return "no screen is open";
		foreach (GUI_Base screen in OpenScreens().Reverse())
		{
			string path = name.StartsWith(screen.GetType().Name + ".") ? name.Substring(screen.GetType().Name.Length + 1) : name;
			foreach (var part in Parts(screen, "", 0))
				if (part.Key == path && part.Value is Transform)
				{
					t = (Transform)part.Value;
					if (Visible(t)) return null;
				}
		}
		return t == null ? "no button " + name + " on the open screens" : "button " + name + " is not on screen";
	}

	// ---- what the screen shows

	// the screens GUI2D has open, and the top bar while it is shown
	public static IEnumerable<GUI_Base> OpenScreens()
	{
		if (GUI2D.Instance == null) yield break;
		foreach (GUI_Base g in GUI2D.Instance.guis.ToList()) if (g != null) yield return g;
		TopBarGUI top = GUI2D.Instance.GetTopBar();
		if (top != null && Visible(top.transform)) yield return top;
	}

	public static string Describe()
	{
		StringBuilder s = new StringBuilder();
		s.Append("[scene ").Append(Engine.SceneNames[Application.loadedLevel]).Append("]");
		if (!OpenScreens().Any()) s.Append(" no screen open");
		s.AppendLine();
		foreach (GUI_Base screen in OpenScreens())
		{
			List<string> texts = new List<string>(), buttons = new List<string>();
			foreach (var part in Parts(screen, "", 0))
			{
				TextMesh text = part.Value as TextMesh;
				Transform button = part.Value as Transform;
				if (text != null && !string.IsNullOrEmpty(text.text) && Visible(text.transform))
					texts.Add(part.Key + " \"" + text.text.Replace("\n", " / ") + "\"");
				else if (button != null && Leaf(part.Key).StartsWith("btn", StringComparison.OrdinalIgnoreCase) && Visible(button)
					&& Physics2D.Raycast(button.position, Vector2.zero).transform == button)
					buttons.Add(part.Key);
			}
			s.Append("  ").Append(screen.GetType().Name).AppendLine(screen.gameObject.activeInHierarchy ? "" : " (hidden)");
			foreach (string t in texts) s.Append("    ").AppendLine(t);
			if (buttons.Count > 0) s.Append("    buttons: ").AppendLine(string.Join(" ", buttons));
		}
		// the race's 3D view: where the bike is and the traffic and roadblock barriers ahead of it
		BikeController bike = BikeController.Instance;
		if (bike != null)
		{
			Vector3 p = bike.transform.position;
			var things = UnityEngine.Object.FindObjectsOfType<Car>().Select(c => new KeyValuePair<string, Transform>(c.carType.ToString(), c.transform));
			if (BarrierGenerator.Instance != null)
				things = things.Concat(BarrierGenerator.Instance.barrierpool.GetActiveBarriers().Select(b => new KeyValuePair<string, Transform>("barrier", b.transform)));
			var ahead = things.Where(c => c.Value.position.z > p.z - 3f).OrderBy(c => c.Value.position.z).Take(6)
				.Select(c => c.Key + " +" + Mathf.RoundToInt(c.Value.position.z - p.z) + "m x " + c.Value.position.x.ToString("0.0"));
			s.Append("  road: bike x ").Append(p.x.ToString("0.0")).Append(", speed ").Append(Mathf.RoundToInt(bike.currentSpeed))
				.Append("; ahead: ").AppendLine(ahead.Any() ? string.Join(", ", ahead) : "no traffic");
		}
		s.Append("  cash ").Append(User.Cash).Append("  lives ").Append(User.Lives).Append("/").Append(User.USER_MAX_LIVES);
		return s.ToString();
	}

	static string Leaf(string path) { return path.Substring(path.LastIndexOf('.') + 1); }

	// active, and within the GUI camera's view (a screen parked off the view is not shown)
	static bool Visible(Transform t)
	{
		if (t == null || !t.gameObject.activeInHierarchy) return false;
		Vector3 v = GUICamera.WorldToViewportPoint(t.position);
		return v.x > -0.1f && v.x < 1.1f && v.y > -0.1f && v.y < 1.1f;
	}

	// the serialized fields of a screen, by path (missions[0].btn_skip), and those of its own parts
	static IEnumerable<KeyValuePair<string, object>> Parts(Component owner, string prefix, int depth)
	{
		for (Type type = owner.GetType(); type != typeof(MonoBehaviour) && type != null; type = type.BaseType)
			foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
				object v = f.GetValue(owner);
				IList list = v as IList;
				if (list == null) { foreach (var p in Part(owner, prefix + f.Name, v, depth)) yield return p; continue; }
				for (int i = 0; i < list.Count; i++)
					foreach (var p in Part(owner, prefix + f.Name + "[" + i + "]", list[i], depth)) yield return p;
			}
	}

	static IEnumerable<KeyValuePair<string, object>> Part(Component owner, string path, object v, int depth)
	{
		if (!(v is Component) || !(Component)v) yield break;
		yield return new KeyValuePair<string, object>(path, v);
		MonoBehaviour inner = v as MonoBehaviour;
		if (inner != null && depth < 2 && inner.transform != owner.transform && Within(inner.transform, owner.transform))
			foreach (var p in Parts(inner, path + ".", depth + 1)) yield return p;
	}

	static bool Within(Transform t, Transform root)
	{
		for (; t != null; t = t.parent) if (t == root) return true;
		return false;
	}
}
