/*
 * Carousel of premium screens, each with a dot and a slogan. Init resets the carousel to screen 0
 * on open. Update advances every five seconds and fades the current screen in and the others out
 * at one alpha unit per second. ActivateScreen swaps the slogan and dot, updates the indices,
 * copies the screen's sprite to the background and restarts the countdown. The dot buttons, next
 * and previous all go through ActivateScreen.
 */
using UnityEngine;
using UnityEngine.Events;

using galrerel;

public class Panel_PayPremium : Panel {

    [SerializeField]
    private UI2DSprite[] mDots;

    [SerializeField] 
    private UI2DSprite[] mScreens;

    /// <summary>
    /// mLastIndex receives the outgoing index on each switch.
    /// </summary>
    private int mCurrentIndex, mLastIndex;

    [SerializeField]
    private UILabel[] mSlogans;
    
    [SerializeField]
    private UI2DSprite mBackground;
    
    /// <summary>
    /// mAlpha is scratch space for the alpha computed in the loops; the timer counts up to
    /// mAutoSwitchDuration.
    /// </summary>
    private float mAutoSwitchDuration,
                  mTimer,
                  mAlpha = 1;

    protected override void SDLPanel_OnOpen()
    {
        // State is reset before the base open logic runs.
        Init();
        base.SDLPanel_OnOpen();
    }

    protected override void SDLPanel_OnClose()
    {
        base.SDLPanel_OnClose();
    }

    private void Init() {
        mCurrentIndex       = 0;
        mLastIndex          = 0;

        mTimer              = 0;
        mAlpha              = 1;
        
        mAutoSwitchDuration = 5f;

        LastSelectedElement = DefaultSelectedButton;
        
        // mDots and mSlogans are indexed by the same i, so they need at least as many entries as
        // mScreens.
        for (int i = 0; i < mScreens.Length; ++i) {
            mDots[i].gameObject.SetActive(mCurrentIndex == i ? true : false);
            // Only the current slogan is opaque; the others start fully transparent.
            mSlogans[i].color           = new Color(mSlogans[i].color.r,mSlogans[i].color.g,mSlogans[i].color.b, (mCurrentIndex == i ? 1 : 0));
            // Every screen starts fully opaque; Update then fades out all but screen 0.
            mScreens[i].color           = new Color(mScreens[i].color.r, mScreens[i].color.g, mScreens[i].color.b, mAlpha);
        }
    }

    private void Update() {
        // A duration of zero or less turns auto-advance off.
        if (mAutoSwitchDuration > 0f) {
            mTimer += Time.deltaTime;

            if (mTimer >= mAutoSwitchDuration) {
                ActivateNext();
            }
        }

        for (int i = 0; i < mScreens.Length; ++i) {
            // Alpha changes by deltaTime, so a full fade takes one second; Clamp01 keeps it within
            // 0..1.
            mAlpha                      = Mathf.Clamp01( mCurrentIndex == i ? mScreens[i].color.a + Time.deltaTime : mScreens[i].color.a - Time.deltaTime );
            mScreens[i].color           = new Color(mScreens[i].color.r, mScreens[i].color.g, mScreens[i].color.b, mAlpha);
        }
    }

    public void ActivateNext() {
        // Wraps around: with five screens, index 4 goes to 0.
        ActivateScreen(mCurrentIndex == mScreens.Length - 1 ? 0 : mCurrentIndex+1);
    }

    public void ActivatePrevious() {
        // Wraps the other way: index 0 goes to the last screen.
        ActivateScreen(mCurrentIndex == 0 ? mScreens.Length-1 : mCurrentIndex-1);
    }

    public void ActivateScreen(int index) {
        // Picking the screen already shown does nothing and leaves the countdown running.
        if (index != mCurrentIndex) {
            mSlogans[index].color           = new Color(mSlogans[index].color.r,mSlogans[index].color.g,mSlogans[index].color.b, 1);
            mSlogans[mCurrentIndex].color   = new Color(mSlogans[mCurrentIndex].color.r, mSlogans[mCurrentIndex].color.g, mSlogans[mCurrentIndex].color.b, 0);
            mDots[index].gameObject.SetActive(true);
            mDots[mCurrentIndex].gameObject.SetActive(false);

            mLastIndex      = mCurrentIndex;
            mCurrentIndex   = index;

            
            // The background changes at once, while the screens themselves crossfade in Update.
            mBackground.sprite2D = mScreens[index].sprite2D;

            // A manual choice restarts the full five-second countdown.
            mTimer          = 0;
        }
    }

#region Buttons

    /// <summary>
    /// Dot buttons 1 to 5 map to indices 0 to 4; an index past the arrays' length throws.
    /// </summary>
    public void Button_Dot_1() {
        ActivateScreen(0);
    }

    public void Button_Dot_2() {
        ActivateScreen(1);
    }

    public void Button_Dot_3() {
        ActivateScreen(2);
    }

    public void Button_Dot_4() {
        ActivateScreen(3);
    }

    public void Button_Dot_5() {
        ActivateScreen(4);
    }
    
    public void ClosePanel() {
        PanelsController.Instance.ClosePanel(this);
    }

    private void OpenPermissionPopup() {
        PanelsController.Instance.IntroductionPanel.OpenWithText(Panel_Introduction.IntroductionTexts.FacebookPermissionIntroduction);
    }

    public void Button_PayPremium() {
    }

    /// <summary>
    /// Back closes this panel through the panels controller.
    /// </summary>
    public override void Back()
    {
        ClosePanel();
    }

    #endregion
}
