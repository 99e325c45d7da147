// Stand-in for Unity's UnityEngine.PlayerPrefs: kept in PlayerPrefs.json under Application.persistentDataPath (the engine can't be had here).
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		private class Store
		{
			public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
		}

		private static Store store;
		private static string loadedFrom;

		private static string FilePath
		{
			get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
		}

		// Loaded on first use, and again whenever persistentDataPath has changed.
		private static Store Values
		{
			get
			{
				string path = FilePath;
				if (store == null || loadedFrom != path)
				{
					store = File.Exists(path) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(path)) : null;
					if (store == null)
					{
						store = new Store();
					}
					loadedFrom = path;
				}
				return store;
			}
		}

		public static void SetInt(string key, int value)
		{
			DeleteKey(key);
			Values.ints[key] = value;
		}

		public static int GetInt(string key)
		{
			return GetInt(key, 0);
		}

		public static int GetInt(string key, int defaultValue)
		{
			int value;
			return Values.ints.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void SetString(string key, string value)
		{
			DeleteKey(key);
			Values.strings[key] = value ?? "";
		}

		public static string GetString(string key)
		{
			return GetString(key, "");
		}

		public static string GetString(string key, string defaultValue)
		{
			string value;
			return Values.strings.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static bool HasKey(string key)
		{
			Store s = Values;
			return s.ints.ContainsKey(key) || s.strings.ContainsKey(key);
		}

		private static void DeleteKey(string key)
		{
			Store s = Values;
			s.ints.Remove(key);
			s.strings.Remove(key);
		}

		public static void Save()
		{
			Store s = Values;
			Directory.CreateDirectory(Path.GetDirectoryName(loadedFrom));
			File.WriteAllText(loadedFrom, JsonSerializer.Serialize(s, new JsonSerializerOptions { WriteIndented = true }));
		}
	}
}
