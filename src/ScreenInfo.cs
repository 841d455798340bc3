using UnityEngine;

/// <summary>
/// Screen size in pixels and the horizontal edges of the game camera's view, relative to the
/// camera (add ScrollController.GetGameOffset() for world positions).
/// </summary>
public static class ScreenInfo
{
	public static float screenWidth { get { return Screen.width; } }

	public static float screenHeight { get { return Screen.height; } }

	public static float cameraLeft { get { return -HalfViewWidth(); } }

	public static float cameraRight { get { return HalfViewWidth(); } }

	static float HalfViewWidth()
	{
		Camera cam = Camera.main;
		if (cam == null || screenHeight <= 0f)
		{
			return 0f;
		}
		return cam.orthographicSize * screenWidth / screenHeight;
	}
}
