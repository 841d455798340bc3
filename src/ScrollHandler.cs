using UnityEngine;

/// <summary>
/// Base of the components that fill one layer of the ScrollController with items.
/// </summary>
public class ScrollHandler : MonoBehaviour
{
	protected ScrollController sController;

	protected virtual void Awake()
	{
		sController = GetComponentInParent<ScrollController>();
	}
}
