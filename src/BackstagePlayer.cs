/*
 * Drives a menu character: it plays a random idle animation every few seconds, reacts to clicks
 * with a squash tween and an animator trigger, places itself at a random spot, and plays an intro
 * animation. Update counts randomAnimationTimer down, and both clicks and enables push it back.
 * OnEnable re-initialises the PlayerCustomization on each enable except the first.
 */
using System;
using UnityEngine;

public class BackstagePlayer : MonoBehaviour {

    /// <summary>
    /// Each entry is read as (minX, minY, maxX, maxY) for the UIAnchor pixel offset. Reposition
    /// uses entries 0 and 1.
    /// </summary>
    [SerializeField] private Vector4[] bounds;
    [SerializeField] private Transform rig;

    private PlayerCustomization playerCustomization;

    private int lastRandomAnimationID;
    private int lastIntroAnim = -1;

    /// <summary>
    /// The first OnEnable comes before Start, so skipFirst keeps Init from running then. Start
    /// clears it for every later enable.
    /// </summary>
    private bool skipFirst = true;

    private Animator animatr;

    private float randomAnimationTimer = 1f;

    private TweenScale onclickTween;

    private void Start() {
        skipFirst = false;
        onclickTween = rig.GetComponent<TweenScale>();
        animatr = rig.GetComponent<Animator>();
    }

    private void OnEnable() {
        SetNextRandomAnimation(UnityEngine.Random.Range(8f, 14f));
        if(skipFirst) {
            return;
        }

        if(playerCustomization == null) {
           playerCustomization = this.GetComponent<PlayerCustomization>();  
        }
       
        playerCustomization.Init();
    }

    public void Onclick() {
        // The squash runs only when no tween is playing. It goes from the current scale to 85%
        // width and 105% height.
        if(!onclickTween.enabled) {
            onclickTween.from = rig.transform.localScale;
            onclickTween.to = new Vector3(rig.transform.localScale.x * 0.85f, rig.transform.localScale.y * 1.05f, rig.transform.localScale.z);
            onclickTween.ResetToBeginning();
            onclickTween.PlayForward();
        }

        animatr = rig.GetComponent<Animator>();

        AnimatorStateInfo stateInfo = animatr.GetCurrentAnimatorStateInfo(0);
		if (stateInfo.IsName("Laughing"))
		{
            // During the first 35% of Laughing a click does nothing. After that, Laughing restarts
            // from 11% with a 0.1 s blend.
            if(stateInfo.normalizedTime >= 0.35f) {
                animatr.CrossFade("Laughing", .1f, 0, .11f);
            }
		}
		else
		{
			animatr.SetTrigger("OnClick");
            // Cancelling the pending clear lets repeated clicks keep OnClick set until 0.2 s after
            // the last click.
            CancelInvoke("ClearTrigger");
		    Invoke("ClearTrigger", .2f);
		}
        // This drops a random-animation trigger that has not been consumed yet, and the next one
        // is pushed 6 to 12 s away.
        animatr.ResetTrigger("TriggerRandomAnim");
        SetNextRandomAnimation(UnityEngine.Random.Range(6f, 12f));
    }

    private void ClearTrigger() {
        animatr.ResetTrigger("OnClick");
    }

    private void Update()
    {
        randomAnimationTimer -= Time.deltaTime;
        if(randomAnimationTimer <= 0) {
            PlayRandomAnimation();
        }
    }

    void PlayRandomAnimation() {
        int newAnimationID;

        do {
			// The integer Range excludes its upper bound, so IDs are 0 to 7. No ID repeats twice
			// in a row. lastRandomAnimationID starts at 0, so the first pick is never 0.
			newAnimationID = UnityEngine.Random.Range(0, 8);
		}
		while (newAnimationID == lastRandomAnimationID);
        animatr.SetInteger("RandomAnimID", newAnimationID);
        lastRandomAnimationID = newAnimationID;
        animatr.SetTrigger("TriggerRandomAnim");
        SetNextRandomAnimation();
    }

    /// <summary>
    /// Sets a value for randomAnimationTimer after which the next animation is played
    /// </summary>
    /// <param name="delay">Manually set the delay. With -1 a random delay between 4 and 10 seconds is used.</param>
    void SetNextRandomAnimation(float delay = -1) {
        if(delay == -1) {
            randomAnimationTimer = UnityEngine.Random.Range(4f, 10f);
        } else {
            randomAnimationTimer = delay;
        }
    }

    public void Reposition() {
        base.transform.localScale = new Vector3(100, 100, 639.95f);
        float value = UnityEngine.Random.Range(0f, 100f);
        int boundID;
        // A draw of 25 or below, about a quarter of the time, gives the larger scale and
        // bounds[0]. Otherwise the scale is 100 and bounds[1] is used.
        if(value <= 25) {
            base.transform.localScale = new Vector3(115, 115, 640);
            boundID = 0;
        } else {
            base.transform.localScale = new Vector3(100, 100, 640);
            boundID = 1;
        }
        // The adjusted menu narrows the horizontal range by 100 pixels on each side.
        float addOffset = GameController.Instance.UseAdjustedMenu() ? 100 : 0;
        base.GetComponent<UIAnchor>().pixelOffset = new Vector2(UnityEngine.Random.Range(bounds[boundID].x + addOffset, bounds[boundID].z - addOffset), UnityEngine.Random.Range(bounds[boundID].y, bounds[boundID].w));
        base.GetComponent<UIAnchor>().enabled = true;
    }

    public void PlayIntroAnim(float delay = .2f) {

        Invoke("PlayPlayerIntroAnimPlay", delay);
    }

    private void PlayPlayerIntroAnimPlay() {
        // The first delayed call to fire cancels any others still pending, so several
        // PlayIntroAnim calls within the delay play one intro.
        CancelInvoke("PlayPlayerIntroAnimPlay");	
		animatr.SetTrigger("PlayIntroAnim");
        int newIntroID;
        do {
			// IDs are 0 to 4 and never the same twice in a row. Because lastIntroAnim starts at
			// -1, the first pick can be any of them.
			newIntroID = UnityEngine.Random.Range(0, 5);
		}
		while (newIntroID == lastIntroAnim);
        animatr.SetInteger("IntroID", newIntroID);
        lastIntroAnim = newIntroID;
    }
}
