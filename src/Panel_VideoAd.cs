/*
 * Shows a five-second video ad offer with a draining progress bar, sliding it in with an offset
 * tween. A timeout, Back and the button all go through Close, which reverses the tween only once.
 * When that tween ends, the panel closes and the panel below reselects its last element.
 */
using UnityEngine;
 

public class Panel_VideoAd : Panel {

	TweenOffset to;
	UIProgressBar progressBar;
	float timer;
	float time;
	bool closing = false;

	protected override void SDLPanel_OnOpen() {
		AddToStack ();
		to = transform.Find ("Request").GetComponent<TweenOffset> ();

		to.ResetToBeginning ();
		to.PlayForward ();
		
		progressBar = transform.Find("Request/TimerForeground").GetComponent<UIProgressBar>();
		progressBar.value = 0f;		
		transform.Find("Request/Description").GetComponent<UILabel>().text = galrerel.Language.Get("T_VIDEO_AD");
		
		closing = false;
		time = 5.0f;
		timer = time;
        
		if (InputController.useGamepad && InputController.gamepadConnected) {
			GPSelectDefaultElement ();
		}

	}
	
	public override void Back ()
	{
		Close ();
	}

	void Update() {
		timer -= Time.deltaTime;
		progressBar.value = timer/time;
		if (timer <= 0.0f) {
			Close();
		}
	}

	void Close() {
		if (!closing) {
			// Zeroing the timer lets OnTweenOffsetFinish tell the closing tween from the opening
			// one, whose finish arrives with time left and is ignored.
			timer = 0f;
			closing = true;
			to.PlayReverse ();

		}
	}
	
	public void OnTweenOffsetFinish() {
		if (timer <= 0) {
			PanelsController.Instance.ClosePanel(this);
			PanelsController.Instance.getTopPanel ().GPSelectLastElement ();
		}
	}

	public void OnButtonPressed() {
		
		if (!closing) {
			GameController.Instance.ShowVideoInterstitial();
			Close();			
		}
	}

}
