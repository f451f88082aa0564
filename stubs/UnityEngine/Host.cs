// Stand-in for the engine's player loop, plus the small host API that the start and the tests use:
// load a scene from a builder, step frames, feed input, read what is on screen.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
	public static class Time
	{
		internal static double now;

		public static float time
		{
			get { return (float)now; }
		}

		public static float deltaTime
		{
			// Every frame here reports exactly 1/60 s. Unity instead reports the measured time of
			// the last frame.
			get { return 1f / 60f; }
		}
	}

	public static class Screen
	{
		/// <summary>
		/// The screen size here is a fixed, writable 1280 by 720. Unity's Screen.width and height
		/// are read-only and report the real display.
		/// </summary>
		public static int width = 1280;

		public static int height = 720;

		public static int sleepTimeout;
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Host.Print(message?.ToString());
		}

		public static void LogWarning(object message)
		{
			Host.Print("Warning: " + message);
		}

		public static void LogError(object message)
		{
			Host.Print("Error: " + message);
		}
	}

	public static class Application
	{
		public static int targetFrameRate;

		public static void Quit()
		{
			PlayerPrefs.Save();
			Host.quit = true;
		}

		public static void LoadLevel(string name)
		{
			Host.pendingScene = name;
		}

		public static AsyncOperation LoadLevelAsync(string name)
		{
			Host.pendingScene = name;
			return new AsyncOperation();
		}
	}

	public static class Host
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Component> components = new List<Component>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Tuple<MonoBehaviour, string, double>> invokes = new List<Tuple<MonoBehaviour, string, double>>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static bool loading;
		internal static string pendingScene;

		public static bool quit;

		// The start's frames follow the clock, one every 1/60 s; the tests' frames run at once.
		public static bool realTime;

		private static readonly System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();

		private static double nextFrame;

		// Every Debug line of the run, for the tests; `echo` prints them as they come.
		public static readonly List<string> log = new List<string>();

		public static bool echo = true;

		internal static void Print(string line)
		{
			log.Add(line);
			if (echo)
			{
				Console.WriteLine(line);
			}
		}

		public static void RegisterScene(string name, Action build)
		{
			scenes[name] = build;
		}

		public static void LoadScene(string name)
		{
			foreach (GameObject g in objects.ToList())
			{
				DestroyNow(g);
			}
			objects.Clear();
			components.Clear();
			coroutines.Clear();
			invokes.Clear();
			destroyQueue.Clear();
			loading = true;
			try
			{
				scenes[name]();
			}
			finally
			{
				loading = false;
			}
			foreach (Component c in components.ToList())
			{
				if (c.go.activeInHierarchy)
				{
					Awake(c);
				}
			}
		}

		internal static void Awake(Component c)
		{
			if (!c.awoken && !c.destroyed)
			{
				c.awoken = true;
				Run(c, "Awake");
			}
		}

		internal static void Wake(GameObject root)
		{
			if (!loading && root.activeInHierarchy)
			{
				foreach (Component c in root.Subtree().Where(g => g.activeInHierarchy).SelectMany(g => g.components).ToList())
				{
					Awake(c);
				}
			}
		}

		private static bool Live(Component c)
		{
			return !c.destroyed && c.awoken && c.go.activeInHierarchy && (!(c is Behaviour b) || b.enabled);
		}

		private static void Run(Component c, string method)
		{
			MethodInfo m = Reflect.Find(c.GetType(), method, 0);
			if (m != null)
			{
				Reflect.Call(c, m, null);
			}
		}

		// One frame: Start for the new, FixedUpdate, Update, coroutines, Invokes, OnGUI, then
		// destroys and a requested scene load.
		public static void Frame()
		{
			if (realTime)
			{
				double ahead = nextFrame - clock.Elapsed.TotalSeconds;
				if (ahead > 0)
				{
					Thread.Sleep(TimeSpan.FromSeconds(ahead));
				}
				nextFrame = Math.Max(nextFrame, clock.Elapsed.TotalSeconds) + 1.0 / 60.0;
			}
			Time.now += 1.0 / 60.0;
			Input.BeginFrame();
			// Coroutines started during this frame first resume in the next.
			List<Coroutine> resuming = coroutines.ToList();
			foreach (Component c in components.ToList())
			{
				if (Live(c) && !c.started)
				{
					c.started = true;
					Run(c, "Start");
				}
			}
			// Each frame here runs FixedUpdate exactly once, just before Update, and has no
			// LateUpdate pass. Unity runs FixedUpdate on its own fixed step, so it can run zero or
			// several times in a frame, and Unity calls LateUpdate after Update.
			foreach (string method in new[] { "FixedUpdate", "Update" })
			{
				foreach (Component c in components.ToList())
				{
					if (Live(c) && c.started)
					{
						Run(c, method);
					}
				}
			}
			foreach (Coroutine co in resuming)
			{
				if (!co.finished && Ready(co))
				{
					Step(co);
				}
			}
			coroutines.RemoveAll(co => co.finished);
			foreach (var call in invokes.Where(i => i.Item3 <= Time.now + 1e-6).ToList())
			{
				invokes.Remove(call);
				if (!call.Item1.destroyed && call.Item1.go.activeInHierarchy)
				{
					Run(call.Item1, call.Item2);
				}
			}
			GUILayout.labels.Clear();
			// OnGUI runs once per frame here. Unity calls it several times a frame, once for each
			// GUI event such as layout and repaint.
			foreach (Component c in components.ToList())
			{
				if (Live(c) && c.started)
				{
					Run(c, "OnGUI");
				}
			}
			foreach (Object o in destroyQueue.ToList())
			{
				DestroyNow(o);
			}
			destroyQueue.Clear();
			Input.EndFrame();
			if (pendingScene != null)
			{
				string name = pendingScene;
				pendingScene = null;
				LoadScene(name);
			}
		}

		public static void Wait(float seconds)
		{
			double end = Time.now + seconds - 1e-6;
			do
			{
				Frame();
			}
			while (Time.now < end && !quit);
		}

		private static bool Ready(Coroutine co)
		{
			switch (co.waitFor)
			{
				case WaitForSeconds _:
					return Time.now >= co.resumeAt - 1e-6;
				case WWW www:
					return www.isDone;
				case Coroutine other:
					return other.finished;
				default:
					return true;
			}
		}

		internal static void Step(Coroutine co)
		{
			if (co.owner.destroyed || !co.owner.go.activeInHierarchy)
			{
				co.finished = true;
				return;
			}
			try
			{
				co.finished = !co.routine.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogError(e.GetType().Name + ": " + e.Message + " in coroutine of " + co.owner.GetType().Name + "\n" + e.StackTrace);
				co.finished = true;
			}
			co.waitFor = co.finished ? null : co.routine.Current;
			if (co.waitFor is WaitForSeconds w)
			{
				co.resumeAt = Time.now + w.seconds;
			}
		}

		private static void DestroyNow(Object o)
		{
			if (o.destroyed)
			{
				return;
			}
			if (o is GameObject g)
			{
				foreach (GameObject child in g.Subtree().Reverse().ToList())
				{
					foreach (Component c in child.components.ToList())
					{
						DestroyNow(c);
					}
					child.destroyed = true;
					objects.Remove(child);
				}
				g.transform.Detach();
			}
			else if (o is Component c)
			{
				if (c.awoken)
				{
					Run(c, "OnDestroy");
				}
				c.destroyed = true;
				components.Remove(c);
				coroutines.ForEach(co => co.finished |= co.owner == c);
			}
			else
			{
				o.destroyed = true;
			}
		}

		// Input for the next frames, as a finger, a key or the phone would give it.
		public static void TouchDown(int finger, Vector2 position)
		{
			Input.Feed(finger, position, TouchPhase.Began);
		}

		public static void TouchMove(int finger, Vector2 position)
		{
			Input.Feed(finger, position, TouchPhase.Moved);
		}

		public static void TouchUp(int finger, Vector2 position)
		{
			Input.Feed(finger, position, TouchPhase.Ended);
		}

		public static void PressKey(KeyCode key)
		{
			Input.keysDown.Add(key);
		}

		public static void Type(string text)
		{
			TouchScreenKeyboard keyboard = TouchScreenKeyboard.current;
			if (keyboard != null && !keyboard.done && !keyboard.wasCanceled)
			{
				// The script sees the typed text for a frame before Done, as on a phone.
				keyboard.text = text;
				Frame();
				keyboard.done = true;
			}
		}

		public static IEnumerable<GameObject> All()
		{
			return objects.Where(g => !g.destroyed);
		}

		public static GameObject Find(string path)
		{
			string[] parts = path.Split(new[] { '/' }, 2);
			foreach (GameObject root in All().Where(g => g.transform.parent == null && g.name == parts[0]))
			{
				Transform found = parts.Length == 1 ? root.transform : root.transform.Find(parts[1]);
				if (found != null)
				{
					return found.gameObject;
				}
			}
			return null;
		}

		public static string PathOf(GameObject go)
		{
			Transform parent = go.transform.parent;
			return parent == null ? go.name : PathOf(parent.gameObject) + "/" + go.name;
		}
	}
}
