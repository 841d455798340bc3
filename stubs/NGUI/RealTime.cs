// Stand-in for NGUI's RealTime: frame time that ignores Time.timeScale.
using UnityEngine;

public static class RealTime
{
	public static float deltaTime { get { return Time.unscaledDeltaTime; } }
}
