/*
 * Runs one gap obstacle in the crowd the player rides over. The first Update after enabling calls
 * Init, which has the crowd handler spawn a gap, finds its three crowd rows and moves this object
 * to the first row. Later frames stretch the supports, barriers and floor mesh out to the last row
 * and watch the player. Passing the front supports switches the height collider off, passing the
 * back supports switches it on again, and dropping to y -1.5 reports a gap collision. OnDisable
 * joins the rows back into the crowd and restores the collider.
 */
using UnityEngine;

public class Gap : MonoBehaviour {

	/********************************/
	/*           Variables			*/
	/********************************/
	[SerializeField]
	private Material floorMat;
	private ScrollController sController;
	private CrowdHandler cHandler;

	private bool spawned;

	private float[] positions;
	private Transform mainCam;
	private Transform frontSupportFront;
	private Transform frontSupportBack;
	private Transform backSupportFront;
	private Transform backSupportBack;
	private Transform frontBarrier;
	private Transform backBarrier;
	private Transform floor;
	private Mesh mesh;
	private Vector3[] vertices;

	private GameObject firstRow;
	private GameObject middleRow;
	private GameObject lastRow;

	private ScrollItem last;
	private float planeScale;
	private bool lastFound;
	private GameObject player;

	private HeightColliders heightCollider;
	private bool triggeredCollider;

	private float prevXPos;
	[SerializeField]
	private bool disable;


	/********************************/
	/*      Unity Functions			*/
	/********************************/
	private int gapId = -1;

	// Disables and No longer uses the gap.
	void OnDisable(){
		// Clearing spawned makes the next enable run Init again.
		spawned = false;
		disable = true;

		// gapId stays -1 until Init or SetTargets sets it, so rows are only rejoined for a gap
		// that was set up. Clearing it below stops a second disable from rejoining them again.
		if (gapId != -1 && GameController.Instance != null && GameController.Instance.ScrollController != null) {
			GameController.Instance.ScrollController.RemoveAndJoinScrollItem(
				ScrollItemType.Crowd, 
				GameController.Instance.ScrollController.GameObjectToScrollItem(ScrollItemType.Crowd, firstRow));
			
			GameController.Instance.ScrollController.RemoveAndJoinScrollItem(
				ScrollItemType.Crowd, 
				GameController.Instance.ScrollController.GameObjectToScrollItem(ScrollItemType.Crowd, middleRow));
			
			GameController.Instance.ScrollController.RemoveAndJoinScrollItem(
				ScrollItemType.Crowd, 
				GameController.Instance.ScrollController.GameObjectToScrollItem(ScrollItemType.Crowd, lastRow));

			if (heightCollider != null) {
				heightCollider.SetColliderActive(true);
			}
		}
		gapId = -1; // clears gap

		// A miss is reported on every disable while a game is running, whether or not the player
		// got past the gap.
		if (GameController.Instance != null && GameController.Instance.GetGameStarted () && GameController.Instance.State () == GameController.GameState.Game) {
			MissionController.instance.SendInfo(new MissionInfo.MissionMissInfo(MissionInfo.MissionMissInfo.Target.Gap));
		}
	}
	
	// Use this for initialization
	void Start () {
		frontSupportFront = transform.FindChild("FrontSupportFront");
		frontSupportBack = transform.FindChild("FrontSupportBack");
		backSupportFront = transform.FindChild("BackSupportFront");
		backSupportBack = transform.FindChild("BackSupportBack");
		frontBarrier = frontSupportFront.FindChild("Barrier");
		backBarrier = backSupportFront.FindChild("Barrier");

		floor = frontSupportFront.FindChild("Floor");
		floor.rotation = Quaternion.Euler(350f, 0f, 0f);
		floor.GetComponent<MeshRenderer>().material = floorMat;
		// mesh gives this floor its own mesh instance and vertices returns a copy, so the edited
		// array is written back in Update.
		mesh = floor.GetComponent<MeshFilter>().mesh;
		floor.GetComponent<MeshRenderer>().sortingLayerName = "Floor";
		vertices = mesh.vertices;
		
		cHandler = GameController.Instance.ScrollController.GetCrowdHandler();
		sController = GameController.Instance.ScrollController;
		heightCollider = GameController.Instance.HeightCollider;
		player = GameController.Instance.Player;
		mainCam = Camera.main.transform;
	}


	void Init(){
		gapId = cHandler.GetSpawnedGaps ();
		cHandler.SpawnGap (gapId, 7.5f);
		SetTargets (gapId);
		
		spawned = true;
		disable = false;
		triggeredCollider = false;

		// Check if last crowd of the gap is created (to get its position for the gap floor mesh).
		last = sController.GetLastItemPosition(ScrollItemType.Crowd, 2);
		// lastFound is set true only here, so once the last row's transform is gone the geometry
		// stops updating until the next Init.
		lastFound = last.transform != null ? true : false;
		
		GameController.Instance.ScrollController.GetLightHandler().MoveSpotlightsToFront();
	}

	// Update is called once per frame
	void Update () {
		
		if (!spawned) {
			Init();
		} else {
			if(last.transform != null) // if not null
			{
				if(lastFound)
				{
					frontSupportBack.position = new Vector3(last.transform.position.x + 0.7f, frontSupportBack.position.y, frontSupportBack.position.z);
					backSupportBack.position = new Vector3(last.transform.position.x + last.width - 0.75f , frontSupportBack.position.y, frontSupportBack.position.z);
					
					// Front barrier width follows the support spacing and the camera. Example:
					// supports 4 apart locally and the camera 2 right of the front support give
					// 0.15 + 4 × 0.625 + 0.2 = 2.85.
					float scale = 0.15f + (frontSupportBack.localPosition.x  - frontSupportFront.localPosition.x) * 0.625f;
					scale += ((mainCam.position.x - frontSupportFront.position.x) / 10f);
					frontBarrier.localScale = new Vector3(scale, frontBarrier.localScale.y, frontBarrier.localScale.z);
					// The back barrier gets a negative, mirrored scale. Example: a local
					// difference of 2 with the camera level with the back support gives -0.15 -
					// 1.25 - 0.15 = -1.55.
					scale = -0.15f - (backSupportFront.localPosition.x  - backSupportBack.localPosition.x) * 0.625f;
					scale += -0.15f + ((mainCam.position.x - backSupportFront.position.x) / 10f);
					backBarrier.localScale = new Vector3(scale, backBarrier.localScale.y, backBarrier.localScale.z);
					
					// Corners 0 and 2 make the near edge (z 0) between the two front-side
					// supports. Corners 3 and 1 make the far edge (z 2) between the back-side
					// supports, shifted 0.5 left. RecalculateBounds keeps culling in step with the
					// new corners.
					vertices[0] = new Vector3(frontSupportFront.localPosition.x, -0.25f, 0f);
					vertices[1] = new Vector3(backSupportBack.localPosition.x - 0.5f, -0.25f, 2f);
					vertices[2] = new Vector3(backSupportFront.localPosition.x, -0.25f, 0f);
					vertices[3] = new Vector3(frontSupportBack.localPosition.x - 0.5f, -0.25f, 2f);
					
					mesh.vertices = vertices;
					mesh.RecalculateBounds();
					
					floor.localPosition = Vector3.zero;
				}
			}
			else
			{
				lastFound = false;
			}

			if (!disable) {
				// is player pass front gap supports (disable height colliders so these don't grap the player)
				if (heightCollider.IsColliderActive() && !triggeredCollider) {
					if(frontSupportFront.position.x < player.transform.position.x) {
						triggeredCollider = true;
						heightCollider.SetColliderActive(false);
					}
				} else {
					// There's no need to activate collider if player lost chase as it'll not cause a fall (yet)
					// But player will fall once it "walks" on floor - which is too much to ask from controls..
					if(backSupportFront.position.x < player.transform.position.x) {
						// Switching the collider on also calls BackOnCrowd on the player, and
						// setting disable ends all checks for this gap.
						heightCollider.SetColliderActive(true);
						disable = true;
						TutorialController.Instance.StepDone(3);
					}
					
					// Check if player fell down (did not hold trick)
					// Don't use heightCollider, as it would grab player..
					if (player.transform.position.y <= -1.5f) {
						// Reported as an Obstacle_Gap hit on the body of the current control;
						// setting disable stops it repeating.
						GameController.Instance.Player.GetComponent<StateSwitcher>().GetCurrentControl().Collision("Obstacle_Gap", 
						                                                                                           PlayerCollisionResponder.BodyPart.Body, 
						                                                                                           null);
						disable = true;
					}
				}
			}
		}
	}


	/********************************/
	/*      Spawner Functions		*/
	/********************************/
	public void SetTargets(int id)
	{
		firstRow = GameObject.Find("Gap " + id + " 0");
		middleRow = GameObject.Find("Gap " + id + " 1");
		lastRow = GameObject.Find("Gap " + id + " 2");
		// The gap takes the first row's x and z but keeps its own y.
		transform.position = new Vector3(firstRow.transform.position.x , transform.position.y, firstRow.transform.position.z);
		this.gapId = id;
		
	}

	void OnTriggerEnter2D(Collider2D col) {
		if(col != null && col.CompareTag("Shockwave")) {
			AssetLoaderSDL.Instance.RemoveAsset(gameObject, true);
		}
	}
}
