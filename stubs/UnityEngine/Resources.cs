// Stand-in for UnityEngine.Resources: Load returns what the host or a test registered under the
// path, else a data file of the game's Resources folder as a TextAsset, else null as Unity does;
// LoadAll returns what was registered under a folder.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly string content;

		public TextAsset(string text)
		{
			content = text;
		}

		public string text { get { return content; } }
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();

		/// <summary>Where the game's Resources folder is copied beside the program.</summary>
		public static string folder = Path.Combine(System.AppContext.BaseDirectory, "Resources");

		internal static void Reset()
		{
			registered.Clear();
		}

		public static void Register(string path, Object asset)
		{
			registered[path] = asset;
		}

		internal static bool IsAsset(Object asset)
		{
			return registered.ContainsValue(asset);
		}

		public static Object Load(string path)
		{
			if (registered.TryGetValue(path, out Object asset)) return asset;
			string dir = Path.GetDirectoryName(Path.Combine(folder, path));
			if (!Directory.Exists(dir)) return null;
			string file = Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault();
			return file == null ? null : new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
		}

		public static T Load<T>(string path) where T : Object
		{
			return Load(path) as T;
		}

		/// <summary>Everything registered under the folder (and its subfolders) of the given type.</summary>
		public static T[] LoadAll<T>(string path) where T : Object
		{
			string prefix = path.TrimEnd('/') + "/";
			return registered.Where(p => path.Length == 0 || p.Key.StartsWith(prefix)).Select(p => p.Value).OfType<T>().ToArray();
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			return new AsyncOperation { isDone = true };
		}
	}
}
