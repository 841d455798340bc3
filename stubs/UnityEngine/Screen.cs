// Stand-in for UnityEngine.Screen: the size the host sets with SetResolution, else a landscape
// phone screen of 1280x720.
namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get; private set; } = 1280;
		public static int height { get; private set; } = 720;

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
		}

		internal static void Reset()
		{
			SetResolution(1280, 720, true);
		}
	}
}
