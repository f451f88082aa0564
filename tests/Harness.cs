using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the program as the README does, on a PlayerPrefs file of the test's own.
public static class Harness
{
	public static readonly string PrefsFile = Path.Combine(Path.GetTempPath(), "keyboard-tests-" + Environment.ProcessId + ".json");

	public static void Start(bool keepPrefs = false, string url = "http://127.0.0.1:1/")
	{
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Host.echo = false;
		Host.quit = false;
		Environment.SetEnvironmentVariable("CLIP_SERVER_URL", url);
		PlayerPrefs.path = PrefsFile;
		if (!keepPrefs)
		{
			File.Delete(PrefsFile);
		}
		PlayerPrefs.Load();
		Scenes.Register();
		Host.LoadScene("Loader");
		Host.Wait(6f);
	}

	// A restart: what was saved stays, the scene starts anew.
	public static void Restart()
	{
		PlayerPrefs.Save();
		Start(true);
	}

	public static string Run(string command)
	{
		return Commands.Run(command);
	}
}
