using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Net.Http;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the program as the README does, on a PlayerPrefs file of the test's own.
public static class Harness
{
	public static readonly string PrefsFile = Path.Combine(Path.GetTempPath(), "keyboard-tests-" + Environment.ProcessId + ".json");

	private static readonly HttpClient http = new HttpClient();

	private static string lastUrl;

	public static void Start(bool keepPrefs = false, string url = "http://127.0.0.1:1/", float wait = 6f)
	{
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Host.echo = false;
		Host.quit = false;
		Host.log.Clear();
		AudioListener.inputHz = 0;
		Input.acceleration = Vector3.zero;
		lastUrl = url;
		Environment.SetEnvironmentVariable("CLIP_SERVER_URL", url);
		PlayerPrefs.path = PrefsFile;
		if (!keepPrefs)
		{
			File.Delete(PrefsFile);
		}
		PlayerPrefs.Load();
		Scenes.Register();
		Host.LoadScene("Loader");
		Host.Wait(wait);
	}

	// A restart: what was saved stays, the scene starts anew.
	public static void Restart()
	{
		PlayerPrefs.Save();
		Start(true, lastUrl);
	}

	public static string Run(string command)
	{
		return Commands.Run(command);
	}

	// Taps each object in turn, as a finger would.
	public static void Tap(params string[] paths)
	{
		foreach (string p in paths)
		{
			Assert.Equal("", Run("tap " + p));
		}
	}

	// Where the object's collider shows on the touch camera's screen.
	public static Vector2 ScreenOf(string path)
	{
		return Commands.ScreenPoint(Go(path));
	}

	public static void Key(string key)
	{
		Run("key " + key);
	}

	// Types into the field: a tap opens the on-screen keyboard.
	public static void Type(string field, string text)
	{
		Tap(field);
		Run("type " + text);
	}

	public static GameObject Go(string path)
	{
		return Host.Find(path);
	}

	public static T Get<T>(string path) where T : Component
	{
		return (T)Go(path).GetComponent(typeof(T));
	}

	public static bool Active(string path)
	{
		GameObject g = Go(path);
		return g != null && g.activeInHierarchy;
	}

	public static string Text(string path)
	{
		return Get<TextMesh>(path).text;
	}

	public static string Tex(string path)
	{
		return Go(path).renderer.material.mainTexture?.name;
	}

	public static Color Colour(string path)
	{
		return Go(path).renderer.material.color;
	}

	public static Vector3 Pos(string path)
	{
		return Go(path).transform.position;
	}

	public static bool Close(Vector3 a, Vector3 b)
	{
		return Vector3.Distance(a, b) < 0.01f;
	}

	public static bool Playing(string path, string clip = null)
	{
		AudioSource a = Go(path).audio;
		return a.isPlaying && (clip == null || a.clip.name == clip);
	}

	// The MessageLog item on screen, -1 for none.
	public static int Message()
	{
		for (int i = 0; Active("GUI/MessageLog/Box") && i < 4; i++)
		{
			if (Active("GUI/MessageLog/Box/ITEM/Msg" + i))
			{
				return i;
			}
		}
		return -1;
	}

	// Steps frames, letting real time pass for the network, until the condition holds.
	public static void Until(Func<bool> cond, double seconds = 10)
	{
		var clock = Stopwatch.StartNew();
		while (!cond())
		{
			Assert.True(clock.Elapsed.TotalSeconds < seconds, "timed out");
			Host.Frame();
			Thread.Sleep(1);
		}
	}

	// Whether the condition held in any frame of the next seconds.
	public static bool Seen(float seconds, Func<bool> cond)
	{
		return SeenEach(seconds, cond)[0];
	}

	// For each condition, whether it held in any frame of the next seconds.
	public static bool[] SeenEach(float seconds, params Func<bool>[] conds)
	{
		var seen = new bool[conds.Length];
		double end = Time.time + seconds;
		while (Time.time < end)
		{
			Host.Frame();
			for (int i = 0; i < conds.Length; i++)
			{
				seen[i] |= conds[i]();
			}
		}
		return seen;
	}

	public static ClipServer Server()
	{
		var s = new ClipServer(0);
		s.Start();
		return s;
	}

	// A form posted to the clip server, as the program posts it.
	public static string Post(ClipServer s, params string[] fields)
	{
		var form = new System.Collections.Generic.Dictionary<string, string>();
		for (int i = 0; i < fields.Length; i++)
		{
			form[i == 0 ? "p" : "p" + (i + 1)] = fields[i];
		}
		return http.PostAsync(s.Url, new FormUrlEncodedContent(form)).Result.Content.ReadAsStringAsync().Result;
	}

	// Opens the left panel with its button, then taps an item on it.
	public static void Panel(string item)
	{
		Tap("GUI/LeftScroll/Menu", "GUI/LeftScroll/LeftPanel/" + item);
	}
}
