// Stand-in for UnityEngine.Handheld: the phone's vibrations are counted, not felt.
namespace UnityEngine
{
	public static class Handheld
	{
		public static int vibrations { get; private set; }

		public static void Vibrate()
		{
			vibrations++;
		}

		internal static void Reset()
		{
			vibrations = 0;
		}
	}
}
