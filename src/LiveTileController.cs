/// LiveTile main script.
/// Works with WS8LiveTile and WP8LiveTile.

using UnityEngine;

/// <summary>
/// Needs both tile components and a Camera on the same object.
/// </summary>
[RequireComponent(typeof(WS8LiveTile))]
[RequireComponent(typeof(WP8LiveTile))]
[RequireComponent(typeof(Camera))]

public class LiveTileController : MonoBehaviour {

	/// <summary>
	/// Only the first instance survives scene loads; any later copy destroys itself.
	/// </summary>
	public static LiveTileController Instance = null;

	[SerializeField]
	private TextMesh coins;

	[SerializeField]
	private TextMesh stars;

	[SerializeField]
	private TextMesh hearts;

    private void Awake() {        
        if (Instance == null) {
			// First time startup!
			// Just save instance and initialize
			Instance = this;
            Init();
			DontDestroyOnLoad(transform.gameObject);
		} else if (Instance != this) {
			// When the object is creted again, the second instance destroys itself            
			Destroy(transform.gameObject);
		}
    }

	private void Init() {
	}

	/// <summary>
	/// Does nothing, so callers get no snapshot.
	/// </summary>
	public void TakeSnapshot() {
	}
}
