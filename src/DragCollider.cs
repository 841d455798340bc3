using UnityEngine;

/// <summary>
/// The gamepad cursor on the world map, moved by the WorldMapController: the level it touches
/// becomes the selected one.
/// </summary>
public class DragCollider : MonoBehaviour
{
	void OnTriggerEnter2D(Collider2D other)
	{
		WorldMapLevel level = other.GetComponent<WorldMapLevel>();
		if (level != null && WorldMapController.Instance != null)
		{
			GPSelectableElement element = level.GetComponent<GPSelectableElement>();
			if (element != null)
			{
				WorldMapController.Instance.SetSelectedLevel(element);
			}
		}
	}
}
