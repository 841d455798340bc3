// Stand-in for UnityEngine.Application: the loaded scene and scene loads (carried out by World
// at the end of the frame), persistentDataPath set by the host, and OpenURL/Quit recorded.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		Android = 11
	}

	public static class Application
	{
		public static int loadedLevel { get; private set; }
		public static string loadedLevelName { get; private set; }
		public static string persistentDataPath = ".";
		/// <summary>
		/// Always Android in this stub, unlike Unity, which reports the platform it actually runs
		/// on.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }

		/// <summary>What OpenURL was asked to open, in order.</summary>
		public static readonly List<string> openedURLs = new List<string>();
		public static bool quitRequested { get; private set; }

		internal static void Reset()
		{
			loadedLevel = -1;
			loadedLevelName = null;
			openedURLs.Clear();
			quitRequested = false;
		}

		internal static void SetLoaded(int index)
		{
			loadedLevel = index;
			loadedLevelName = World.SceneName(index);
			Time.LevelLoaded();
		}

		public static void LoadLevel(int index)
		{
			LoadLevelAsync(index);
		}

		public static void LoadLevel(string name)
		{
			LoadLevel(World.SceneIndex(name));
		}

		public static AsyncOperation LoadLevelAsync(int index)
		{
			if (!World.HasScene(index))
			{
				Debug.LogError("Level " + index + " couldn't be loaded because it has not been added to the build settings.");
				return new AsyncOperation();
			}
			var op = new AsyncOperation { sceneIndex = index };
			World.QueueLoad(op);
			return op;
		}

		public static AsyncOperation LoadLevelAsync(string name)
		{
			return LoadLevelAsync(World.SceneIndex(name));
		}

		/// <summary>
		/// Only recorded and logged here; Unity would open the URL.
		/// </summary>
		public static void OpenURL(string url)
		{
			openedURLs.Add(url);
			Debug.Log("Application.OpenURL " + url);
		}

		/// <summary>
		/// Only recorded; Unity would close the player.
		/// </summary>
		public static void Quit()
		{
			quitRequested = true;
			Debug.Log("Application.Quit");
		}
	}
}
