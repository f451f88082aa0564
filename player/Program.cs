/*
 * Turns lines read from standard input into simulated touches, key presses, typing, sensor values
 * and waits on Host, or into a text listing of the scene. Main prepares the culture and the
 * scenes, then gives each line to Commands.Run and prints what it returns. Run splits off the verb
 * and, for tap, hold, drag and show, looks up a target object by name. Input commands then drive
 * Host frames so the game has reacted before the next line is read. ScreenPoint turns an object's
 * collider centre into the screen point where a touch lands.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

// The start: loads the Loader scene and carries out typed commands, one a line, through the
// engine stand-in's input and frame loop, until the input ends or `quit`.
public static class Program
{
	public static void Main()
	{
		// Both settings are invariant so that number parsing, vector printing and the "F2" output
		// use a dot as the decimal separator whatever the machine's locale.
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Host.realTime = true;
		Scenes.Register();
		Host.LoadScene("Loader");
		Host.Frame();
		string line;
		// The loop stops at end of input, on a line that trims to quit, or once Host.quit is set
		// between commands. In each case the loop exits and PlayerPrefs.Save below still runs.
		while (!Host.quit && (line = Console.ReadLine()) != null && line.Trim() != "quit")
		{
			Console.Write(Commands.Run(line));
		}
		PlayerPrefs.Save();
	}
}

public static class Commands
{
	public static Vector2 ScreenPoint(GameObject go)
	{
		// The camera comes from the first TouchManager under any object Host.All returns. First
		// throws when there is none, so touch commands need a scene with a TouchManager; BuildMain
		// adds one.
		Camera cam = Host.All().SelectMany(g => g.GetComponentsInChildren(typeof(TouchManager))).Cast<TouchManager>().First()._camera;
		var box = (BoxCollider)go.GetComponent(typeof(BoxCollider));
		// Without a BoxCollider the object's own origin is used. With one, the collider's centre
		// offset moves the touch point.
		return cam.WorldToScreenPoint(go.transform.TransformPoint(box == null ? Vector3.zero : box.center));
	}

	public static string Run(string line)
	{
		// The line splits into at most two parts, the verb and the untouched rest, so "type hello
		// world" keeps its inner space in arg.
		string[] a = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
		if (a.Length == 0)
		{
			return string.Empty;
		}
		string arg = a.Length > 1 ? a[1] : string.Empty;
		string[] args = arg.Split(' ');
		// num parses the i-th space-separated argument, so "drag Key 3 -2" gives num(1) = 3 and
		// num(2) = -2. A missing or malformed argument throws only when num is called.
		Func<int, float> num = i => float.Parse(args[i], CultureInfo.InvariantCulture);
		bool touch = a[0] == "tap" || a[0] == "hold" || a[0] == "drag";
		// A target is looked up only for the touch verbs, and for show when it has an argument.
		GameObject target = touch || (a[0] == "show" && arg != string.Empty) ? Host.Find(args[0]) : null;
		if (touch && target == null)
		{
			return "no object " + args[0] + "\n";
		}
		if (touch && !target.activeInHierarchy)
		{
			return args[0] + " is not active\n";
		}
		switch (a[0])
		{
			case "tap":
			case "hold":
				Vector2 p = ScreenPoint(target);
				Host.TouchDown(0, p);
				Host.Frame();
				if (a[0] == "hold")
				{
					// For hold, the touch stays down for num(1) seconds after the first frame. For
					// example, "hold Menu 2" keeps it down for 2 s.
					Host.Wait(num(1));
				}
				Host.TouchUp(0, p);
				Host.Wait(0.1f);
				return string.Empty;
			case "drag":
				Vector2 from = ScreenPoint(target);
				Host.TouchDown(0, from);
				Host.Frame();
				// The drag moves in nine tenths of the offset with a frame after each, then
				// releases at the full offset. For "drag X 10 0" it moves to from+(1,0) through
				// from+(9,0) and lifts at from+(10,0).
				for (int i = 1; i < 10; i++)
				{
					Host.TouchMove(0, from + new Vector2(num(1), num(2)) * (i / 10f));
					Host.Frame();
				}
				Host.TouchUp(0, from + new Vector2(num(1), num(2)));
				Host.Wait(0.1f);
				return string.Empty;
			case "key":
				// The rest of the line must be a KeyCode member name; Enum.Parse is case-sensitive
				// here and throws on an unknown name.
				Host.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), arg));
				Host.Wait(0.1f);
				return string.Empty;
			case "type":
				Host.Type(arg);
				Host.Wait(0.1f);
				return string.Empty;
			case "tilt":
				Input.acceleration = new Vector3(num(0), num(1), num(2));
				Host.Wait(0.1f);
				return string.Empty;
			case "mic":
				AudioListener.inputHz = num(0);
				Host.Wait(0.1f);
				return string.Empty;
			case "wait":
				Host.Wait(num(0));
				return string.Empty;
			case "show":
				// With no argument show lists the whole scene; with a known name it describes that
				// object, even when the object is inactive.
				return target != null ? Show(target) : arg != string.Empty ? "no object " + arg + "\n" : Show();
		}
		return "unknown command " + a[0] + "\n";
	}

	// What is on screen: texts, sounds playing, GUI labels, the ad banner and what can be touched.
	private static string Show()
	{
		var s = new StringBuilder();
		// Only objects active in the hierarchy are listed. A text counts as shown when it has no
		// renderer or its renderer is enabled.
		GameObject[] live = Host.All().Where(g => g.activeInHierarchy).ToArray();
		foreach (GameObject g in live)
		{
			var text = (TextMesh)g.GetComponent(typeof(TextMesh));
			if (text != null && (g.renderer == null || g.renderer.enabled))
			{
				s.Append("text ").Append(Host.PathOf(g)).Append(": ").AppendLine(text.text);
			}
			var audio = g.GetComponent(typeof(AudioSource)) as AudioSource;
			if (audio != null && audio.isPlaying)
			{
				s.Append("sound ").Append(Host.PathOf(g)).Append(": ").AppendLine(audio.names);
			}
		}
		GUILayout.labels.ForEach(l => s.Append("label ").AppendLine(l));
		s.Append("ad banner: ").AppendLine(AdadPlugin.IsShown ? "shown" : "hidden");
		// Touchable means any live object with an enabled BoxCollider, whether or not another
		// collider lies in front of it.
		s.Append("touchable: ").AppendLine(string.Join(", ", live.Where(g => g.GetComponent(typeof(BoxCollider)) is BoxCollider b && b.enabled).Select(Host.PathOf)));
		return s.ToString();
	}

	private static string Show(GameObject g)
	{
		var s = new StringBuilder();
		Transform t = g.transform;
		s.Append(Host.PathOf(g)).Append(g.activeInHierarchy ? " active" : " inactive").AppendLine();
		s.Append("position ").Append(t.position).Append(" rotation ").Append(t.eulerAngles).Append(" scale ").Append(t.localScale).AppendLine();
		if (g.renderer != null)
		{
			Material m = g.renderer.material;
			s.Append("renderer ").Append(g.renderer.enabled ? "on" : "off").Append(" colour ").Append(m.color).Append(" texture ").Append(m.mainTexture == null ? "none" : m.mainTexture.name).Append(" offset ").Append(m.mainTextureOffset.x.ToString("F2")).AppendLine();
		}
		if (g.GetComponent(typeof(TextMesh)) is TextMesh text)
		{
			s.Append("text ").AppendLine(text.text);
		}
		if (g.audio != null)
		{
			s.Append("audio ").Append(g.audio.names).Append(g.audio.isPlaying ? " playing" : " stopped").Append(" volume ").AppendLine(g.audio.volume.ToString("F2"));
		}
		if (g.animation != null)
		{
			s.Append("animation ").AppendLine(g.animation.playing ?? "none");
		}
		return s.ToString();
	}
}
