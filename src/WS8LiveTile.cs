using UnityEngine;

/// <summary>
/// Windows Store live tile of the LiveTileController; it has nothing to show on Android.
/// </summary>
public class WS8LiveTile : MonoBehaviour
{
}
