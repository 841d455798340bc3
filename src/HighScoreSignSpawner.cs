/*
 * Spawns distance signs at growing meter marks and a high score sign in endless levels, placing
 * each just off the right of the screen. Update runs Init on the first frame and then compares
 * scrolled meters with the next target. A sign spawns once the meters come within 1.5 ScreenSizeM
 * of its mark. xDiff pulls the sign left by how far past that point it spawned, at 2.5 world units
 * per meter.
 */
using UnityEngine;

public class HighScoreSignSpawner : MonoBehaviour {

	/********************************/
	/*           Variables			*/
	/********************************/
	private ScrollController sCtrl;


	private bool HsignSpawned;

	private float playerPosition;
	private readonly float meterToDist = 2.5f;
	private float ScoreSignOffset = 2.5f;
	private float parallaxOffset = 3f;
	private float ScreenSizeM;

	private int nextDistanceValue;


	/********************************/
	/*      Unity Functions			*/
	/********************************/
	private void SetNextValue() {
		// Steps are 10, 25, 50, then +25 to 200, +50 to 1000, and +100 after that.
		if (nextDistanceValue < 25) {
			nextDistanceValue += 15;
		} else if (nextDistanceValue < 200) {
			nextDistanceValue += 25;
		} else if (nextDistanceValue < 1000) {
			nextDistanceValue += 50;
		} else {
			nextDistanceValue += 100;
		}
	}

	/********************************/
	/*      Init Functions			*/
	/********************************/
	public void Reset() {
		// sCtrl is kept, so Init and its stage sign do not run again after a reset.
		HsignSpawned = false;
		nextDistanceValue = 10;
	}
	
	private void Init() {
		nextDistanceValue = 10;
		sCtrl = GameController.Instance.ScrollController;
		playerPosition = PlayerControl.GetDefaultPositionX();
		// Example: cameraRight 10 and player x 2 give (10 - 2 + 2.5) × 0.4 = 4.2, so the 10 m sign
		// spawns once the meters reach 10 - 6.3 = 3.7.
		ScreenSizeM = (ScreenInfo.cameraRight - playerPosition + ScoreSignOffset) * 0.4f;
		if (GameController.Instance.IsEndlessLevel()) {
			SpawnStageSign(2.35f);
		} else {
			// Outside endless levels the component turns itself off, so no sign of either kind
			// spawns.
			this.enabled = false;
		}
	}
	
	
	
	/********************************/
	/*      Update Functions		*/
	/********************************/
	void Update () {

		if (sCtrl == null) {
			Init();
		} else {
			float currentMeters = sCtrl.GetMetersF();
			CheckForDistanceSign(currentMeters);
			if (GameController.Instance.IsEndlessLevel()) {
				CheckForHighscore(currentMeters);
			}
		}
	}

	/********************************/
	/*      Private Functions		*/
	/********************************/
	private void CheckForHighscore(float currentMeters) {
		if(currentMeters >= GameController.Instance.GetPlayerHighscore(-1) - (ScreenSizeM * 1.5f)) {
			// HsignSpawned allows one spawn per approach and is cleared when the meters fall back
			// below the trigger. A zero high score spawns nothing.
			if(!HsignSpawned && GameController.Instance.GetPlayerHighscore(-1) != 0) {
				SpawnHSign((currentMeters - (GameController.Instance.GetPlayerHighscore(-1) - (ScreenSizeM * 1.5f))) * meterToDist);
			}
		} else {
			if(HsignSpawned) {
				HsignSpawned = false;
			}
		}
	}
	
	private void CheckForDistanceSign(float currentMeters) {
		if (currentMeters >= nextDistanceValue - (ScreenSizeM * 1.5f)) {
			// At most one sign spawns per frame, since SpawnMeterSign moves the target on only
			// once.
			SpawnMeterSign((currentMeters - (nextDistanceValue - (ScreenSizeM * 1.5f))) * meterToDist);
		}
	}

	
	private void SpawnHSign(float xDiff = 0f)
	{
		HsignSpawned = true;

		// The flag is already set, so a high score under 7 is skipped for the rest of the approach
		// instead of being retried each frame.
		if (GameController.Instance.GetPlayerHighscore(-1) < 7) {
			return;
		}

		GameObject go = AssetLoaderSDL.Instance.GetAsset(4015);
		go.transform.position = new Vector3(GameController.Instance.ScrollController.GetGameOffset() + ScreenInfo.cameraRight + (ScreenSizeM * 0.5f) + ScoreSignOffset + parallaxOffset - xDiff, 0.9f,2.3f);
		go.transform.Find("Score Text").GetComponent<TextMesh>().text = GameController.Instance.GetPlayerHighscore(-1) + "m";
		sCtrl.AddMiscItem(go);
	}
	
	public void SpawnStageSign(float xDiff = 0f) {
		// Here xDiff is in ScreenSizeM units, so Init's 2.35 puts the stage sign 2.35 ×
		// ScreenSizeM left of the usual spawn point.
		xDiff *= ScreenSizeM;
		
		GameObject go = AssetLoaderSDL.Instance.GetAsset(4032);
		go.transform.position = new Vector3(GameController.Instance.ScrollController.GetGameOffset() + ScreenInfo.cameraRight + (ScreenSizeM * 0.5f) + ScoreSignOffset + parallaxOffset - xDiff, 0.9f,2.3f);
		go.transform.localScale = new Vector3(1.4f,1.4f,1);
		go.transform.Find("Score Text").GetComponent<TextMesh>().text = GameController.Instance.GetPlayerHighscore(-1) + "m";
		sCtrl.AddMiscItem(go);
	}
	
	private void SpawnMeterSign(float xDiff = 0f)
	{
		if (!GameController.Instance.IsEndlessLevel()){
			return;
		}

		GameObject go = AssetLoaderSDL.Instance.GetAsset(4016);
		go.transform.position = new Vector3(GameController.Instance.ScrollController.GetGameOffset() + ScreenInfo.cameraRight + (ScreenSizeM * 0.5f) + ScoreSignOffset + parallaxOffset - xDiff, 0.3f,2.4f);
		go.transform.Find("Distance Text").GetComponent<TextMesh>().text = nextDistanceValue + "m";

		sCtrl.AddMiscItem(go);
		// Marks under 100 use the small sign, 100 to 999 use the large one narrowed to 0.75 width,
		// and 1000 and up use the full large sign.
		bool small = nextDistanceValue < 100;
		go.transform.Find("DistanceSign_Large").gameObject.SetActive(!small);
		go.transform.Find("DistanceSign_Small").gameObject.SetActive(small);
		
		if (nextDistanceValue < 1000 && nextDistanceValue >= 100) {
			go.transform.Find("DistanceSign_Large").localScale = new Vector3(0.75f, 1, 1);
		}
		
		SetNextValue();

	}
}
