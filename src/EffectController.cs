/*
 * Shows a fading, growing text banner with cheer sounds when the player passes their stored
 * highscore distance or reaches coin milestones this run. Start instantiates the text object and
 * snapshots coins and highscore. Update checks the thresholds each frame, sets the message and
 * restarts the timer that drives the animation.
 */
using UnityEngine;

public class EffectController : MonoBehaviour {

	private GameObject go;
	private GUIText myGuiText;
	private float timer;
	private string text = string.Empty;
	private float timerDuration;


	private int startCoins;
	private int highscore;
	private bool newHighscore;
	private int nextCoins = 100;
	private bool firstHundred;
	private bool firstTwoHundred;
	private float origX;



	void Start () {
		go = (GameObject)Instantiate(Resources.Load("Misc/GUIText"));
		myGuiText = go.GetComponent<GUIText>();
		timerDuration = 1.0f;
		origX = go.transform.localScale.x;

		startCoins = GameController.Instance.GetPlayerCoins();
		highscore = GameController.Instance.GetPlayerHighscore(-1);
	}
	
	// Update is called once per frame
	void Update () {

		// A highscore of 0 skips the banner; otherwise it fires at most once per run, after more
		// than 1 meter.
		if(highscore != 0) {
			if(GameController.Instance.ScrollController.GetMeters() > 1 && !newHighscore) {
				if(GameController.Instance.ScrollController.GetMeters() > highscore) {
					text = "NEW HIGHSCORE";
					newHighscore = true;
					timer = timerDuration;
					GameController.Instance.AudioController.PlaySound(SoundClip.CrowdCheer, null, 0f, -1f);
				}
			}
		}
		// Coins count from the Start snapshot; milestones go 100, 250, 500, then every 500 more
		// (1000, 1500, ...).
		if(GameController.Instance.GetPlayerCoins()-startCoins >= nextCoins) {
			if(!firstHundred) {
				text = "100 RECORDS COLLECTED";
				nextCoins = 250;
				firstHundred = true;
				timer = timerDuration;
			} else if(!firstTwoHundred) {
				text = "250 RECORDS COLLECTED";
				nextCoins = 500;
				firstTwoHundred = true;
				timer = timerDuration;
			} else {
				text = nextCoins.ToString() + " RECORDS COLLECTED";
				nextCoins+=500;
				timer = timerDuration;
			}
			GameController.Instance.AudioController.PlaySound(SoundClip.CrowdCheer, null, 0f, -1f);
			GameController.Instance.AudioController.PlayVocal(VocalClip.Cheer, -1, 1f);
		}

		//Effect
		if(timer > 0) {
			if(timer < 0) {
				timer = 0;
			}
			myGuiText.text = text;
			// With a timer of 0.5 of 1.0, scale sits halfway from the original x scale to 1 and
			// alpha is 0.5.
			float scale = Mathf.Lerp(origX,1,1.0f-timer / timerDuration);
			myGuiText.transform.localScale = new Vector3(scale,scale,1);
			Color c = myGuiText.color;
			c.a = timer/timerDuration;
			myGuiText.color = c;
			timer -= Time.deltaTime;
		}
	}
}
