// Stand-in for Unity's UnityEngine.Resources: text assets are read from the Resources folder beside the game's assembly; other assets are blank placeholders (the engine can't be had here).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Resources
	{
		private static readonly string[] textExtensions = { ".json", ".txt", ".bytes", "" };

		// The output folder (the game copies its Resources there), and the folder of the Game assembly.
		private static IEnumerable<string> Folders()
		{
			List<string> folders = new List<string> { Path.Combine(AppContext.BaseDirectory, "Resources") };
			Assembly game = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == "Game");
			if (game != null && !string.IsNullOrEmpty(game.Location))
			{
				folders.Add(Path.Combine(Path.GetDirectoryName(game.Location), "Resources"));
			}
			return folders.Distinct();
		}

		private static string FindTextFile(string path)
		{
			foreach (string folder in Folders())
			{
				foreach (string extension in textExtensions)
				{
					string file = Path.Combine(folder, path + extension);
					if (File.Exists(file))
					{
						return file;
					}
				}
			}
			return null;
		}

		private static TextAsset ReadText(string file)
		{
			TextAsset asset = new TextAsset(File.ReadAllBytes(file));
			asset.name = Path.GetFileNameWithoutExtension(file);
			return asset;
		}

		// A TextAsset is the file's contents, or null when there is none (as Unity gives);
		// other asset types are blank placeholders named after the asset.
		public static T Load<T>(string path) where T : Object
		{
			if (typeof(T) == typeof(TextAsset))
			{
				string file = FindTextFile(path);
				return file == null ? null : (T)(Object)ReadText(file);
			}
			return (T)Placeholder(typeof(T), path);
		}

		// One placeholder per asset, as Unity gives the same asset for the same path (a prefab's placeholder is a
		// GameObject of the scene, made again once a scene load has destroyed it).
		private static readonly Dictionary<string, Object> placeholders = new Dictionary<string, Object>();

		private static Object Placeholder(Type type, string path)
		{
			string key = type.FullName + ":" + path;
			Object asset;
			if (placeholders.TryGetValue(key, out asset) && asset != null)
			{
				return asset;
			}
			string name = path.Substring(path.LastIndexOf('/') + 1);
			asset = type == typeof(GameObject) ? new GameObject(name) : (Object)Activator.CreateInstance(type);
			asset.name = name;
			placeholders[key] = asset;
			return asset;
		}

		// A folder's files: text files as TextAssets, the others as sprites named after the file.
		public static Object[] LoadAll(string path)
		{
			List<Object> assets = new List<Object>();
			foreach (string folder in Folders())
			{
				string directory = Path.Combine(folder, path);
				if (!Directory.Exists(directory))
				{
					continue;
				}
				foreach (string file in Directory.GetFiles(directory).OrderBy(f => f, StringComparer.Ordinal))
				{
					string extension = Path.GetExtension(file);
					if (extension == ".json" || extension == ".txt" || extension == ".bytes")
					{
						assets.Add(ReadText(file));
					}
					else
					{
						assets.Add(Placeholder(typeof(Sprite), path + "/" + Path.GetFileNameWithoutExtension(file)));
					}
				}
				break;
			}
			return assets.ToArray();
		}

		public static void UnloadUnusedAssets()
		{
		}
	}
}
