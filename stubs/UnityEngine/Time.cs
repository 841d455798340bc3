// Stand-in for UnityEngine.Time: advanced by World.Step, scaled by timeScale.
namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float time { get; private set; }
		public static float unscaledTime { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static float timeSinceLevelLoad { get { return time - levelLoadTime; } }
		public static int frameCount { get; private set; }
		public static float timeScale = 1f;
		public static float fixedDeltaTime = 0.02f;
		public static float maximumDeltaTime = 0.3333333f;

		static float levelLoadTime;

		internal static void Reset()
		{
			deltaTime = unscaledDeltaTime = time = unscaledTime = realtimeSinceStartup = levelLoadTime = 0f;
			frameCount = 0;
			timeScale = 1f;
			fixedDeltaTime = 0.02f;
			maximumDeltaTime = 0.3333333f;
		}

		internal static void Advance(float seconds)
		{
			unscaledDeltaTime = seconds;
			// realtimeSinceStartup counts only the seconds passed to each step, unlike Unity,
			// where it follows the real clock.
			realtimeSinceStartup += seconds;
			unscaledTime += seconds;
			deltaTime = Mathf.Min(seconds, maximumDeltaTime) * timeScale;
			time += deltaTime;
			frameCount++;
		}

		internal static void LevelLoaded()
		{
			levelLoadTime = time;
		}
	}
}
