using UnityEngine;

/// <summary>
/// Marks a prefab that scrolls with the world; its width is the length it takes in a layer.
/// </summary>
public class ScrollableObject : MonoBehaviour
{
	public float width = 2.5f;
}
