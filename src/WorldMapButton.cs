using UnityEngine;

/// <summary>
/// Base of the clickable objects on the world map: a click goes to the WorldMapController.
/// </summary>
public class WorldMapButton : MonoBehaviour
{
	void OnClick()
	{
		if (WorldMapController.Instance != null)
		{
			WorldMapController.Instance.ButtonClicked(this);
		}
	}
}
