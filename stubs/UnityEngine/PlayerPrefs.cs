// Stands in for the engine's PlayerPrefs: typed key/values in memory, written by Save to a JSON file
// (setting `path`) that outlives the run.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json.Nodes;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		public static string path = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") is { Length: > 0 } p ? p : "playerprefs.json";
		static Dictionary<string, object> values;

		static Dictionary<string, object> D
		{
			get
			{
				if (values == null)
				{
					Load();
				}
				return values;
			}
		}

		public static void Load()
		{
			values = new Dictionary<string, object>();
			if (File.Exists(path))
			{
				foreach (var (k, e) in JsonNode.Parse(File.ReadAllText(path)).AsObject())
				{
					var v = e["value"];
					values[k] = (string)e["type"] switch { "int" => v.GetValue<int>(), "float" => v.GetValue<float>(), _ => (object)v.GetValue<string>() };
				}
			}
		}

		/// <summary>
		/// Only this writes the file; Unity also writes PlayerPrefs to disk by itself when the
		/// application quits, so values set without a later Save are lost here.
		/// </summary>
		public static void Save()
		{
			var o = new JsonObject();
			foreach (var (k, v) in D)
			{
				o[k] = new JsonObject { ["type"] = v is int ? "int" : v is float ? "float" : "string", ["value"] = v switch { int i => (JsonNode)i, float f => f, _ => (string)v } };
			}
			File.WriteAllText(path, o.ToJsonString());
		}

		public static int GetInt(string key, int defaultValue = 0) => D.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
		public static float GetFloat(string key, float defaultValue = 0) => D.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
		public static string GetString(string key, string defaultValue = "") => D.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
		public static void SetInt(string key, int value) => D[key] = value;
		public static void SetFloat(string key, float value) => D[key] = value;
		public static void SetString(string key, string value) => D[key] = value;
		public static bool HasKey(string key) => D.ContainsKey(key);
		public static void DeleteKey(string key) => D.Remove(key);
		public static void DeleteAll() => D.Clear();
	}
}
