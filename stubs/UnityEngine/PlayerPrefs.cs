// Stand-in for UnityEngine.PlayerPrefs: strings kept in memory and written by Save to a file of
// Application.persistentDataPath, from which they are read again, so that they last across runs
// as the device's preferences do.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string loadedFrom;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); } }

		/// <summary>Read again whenever the host points persistentDataPath elsewhere.</summary>
		static Dictionary<string, string> Values
		{
			get
			{
				if (values == null || loadedFrom != FilePath)
				{
					loadedFrom = FilePath;
					values = File.Exists(loadedFrom)
						? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(loadedFrom))
						: new Dictionary<string, string>();
				}
				return values;
			}
		}

		public static void SetString(string key, string value) { Values[key] = value; }

		public static string GetString(string key, string defaultValue = "")
		{
			return Values.TryGetValue(key, out string v) ? v : defaultValue;
		}

		public static void Save()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
			File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
		}

		/// <summary>Unsaved changes are lost, as when the game's process ends.</summary>
		internal static void Reset()
		{
			values = null;
		}
	}
}
