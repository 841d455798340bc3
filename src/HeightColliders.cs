using UnityEngine;

/// <summary>
/// Moves the height collider with the camera on x so it is always under the view.
/// </summary>
public class HeightColliders : MonoBehaviour {

	/********************************/
	/*           Variables			*/
	/********************************/
	private Transform target;
	private Transform myTransform;
	private Transform colliderTransform;

	// Use this for initialization
	void Start () {
		target = Camera.main.transform;
		myTransform = transform;
	}
	
	/********************************/
	/*      Unity Functions			*/
	/********************************/
	void LateUpdate () {
		if (myTransform.position.x != target.position.x) {
			myTransform.position = new Vector3(target.position.x, myTransform.position.y, myTransform.position.z);
		}
	}

	/********************************/
	/*      Public Functions		*/
	/********************************/
	public void SetColliderActive(bool active) {
		// Looked up on first use, since this may be called before anything else runs.
		if (colliderTransform == null) {
			colliderTransform = transform.Find("HeightCol");
		}
		colliderTransform.gameObject.SetActive(active);
		// Switched on again it grabs a living player who fell below it back up onto the crowd.
		if (active && GameController.Instance.Player) {
			GameController.Instance.Player.GetComponent<PlayerControl>().BackOnCrowd();
		}
	}
	
	public bool IsColliderActive() {
		if (colliderTransform == null) {
			colliderTransform = transform.Find("HeightCol");
		}
		return colliderTransform.gameObject.activeSelf;
	}
}
