using UnityEngine;

/// <summary>
/// On each item of the customization shop: the database item it shows.
/// </summary>
public class CustomizationItem : MonoBehaviour
{
	public int itemCode;

	public int subcategory;
}
