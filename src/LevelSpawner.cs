using UnityEngine;

/// <summary>
/// Places the current level's pieces (the asset ids of its entry in the game database) one after
/// another ahead of the camera, starting over at the first once all are placed, for as long as the
/// run lasts; the gears of a placed piece turn.
/// </summary>
public class LevelSpawner : MonoBehaviour {

	/// <summary>2.5 world units per meter.</summary>
	private readonly float meterToDist = 2.5f;
	/// <summary>Pieces appear this far right of the camera's right edge.</summary>
	private float spawnOffset = 2.5f;

	private ScrollController sCtrl;
	private int[] pieces;
	private int nextPiece;
	private float nextDistance;

	void Start() {
		Reset();
	}

	/// <summary>Starts the level's pieces over, for a new run.</summary>
	public void Reset() {
		sCtrl = GameController.Instance.ScrollController;
		DBItem level = GameController.Instance.CurrentLevel;
		pieces = level != null && level.levelType != null ? level.levelType.pieces : null;
		nextPiece = 0;
		nextDistance = 0f;
	}

	void Update() {
		if (pieces == null || pieces.Length == 0) {
			return;
		}
		// The distance run in world units; a piece is due once the run has reached its place.
		float run = sCtrl.GetMetersF() * meterToDist;
		while (nextDistance <= run) {
			Spawn(nextDistance - run);
		}
	}

	private void Spawn(float ahead) {
		GameObject go = AssetLoaderSDL.Instance.GetAsset(pieces[nextPiece]);
		nextPiece = (nextPiece + 1) % pieces.Length;
		ScrollableObject scrollable = go.GetComponent<ScrollableObject>();
		nextDistance += scrollable != null ? scrollable.width : meterToDist;
		go.transform.position = new Vector3(sCtrl.GetGameOffset() + ScreenInfo.cameraRight + spawnOffset + ahead, 0f, 0f);
		sCtrl.AddMiscItem(go);
		foreach (Gear gear in go.GetComponentsInChildren<Gear>()) {
			gear.SetRotationSpeed(1f);
		}
	}
}
