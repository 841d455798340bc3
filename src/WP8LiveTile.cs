using UnityEngine;

/// <summary>
/// Windows Phone live tile of the LiveTileController; it has nothing to show on Android.
/// </summary>
public class WP8LiveTile : MonoBehaviour
{
}
