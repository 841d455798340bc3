/*
 * Panel offering a rewarded video. On open it closes the in-app panel if that is showing,
 * otherwise the options panel. It then sets its text and marks itself opened. Update closes it
 * while a fade runs or once a game has started. The closing flag makes the GP navigation reset run
 * only once and blocks the button afterwards. Hide and UnHide only act while opened.
 */
using UnityEngine;

using galrerel;

public class Panel_RewardedAd : Panel
{
    [SerializeField]
    private UITweener open;
    [SerializeField]
    private UITweener close;

    /// <summary>
    /// opened is set on open and cleared on the first Close; closing is its opposite after that.
    /// </summary>
    private bool opened, closing;

    protected override void SDLPanel_OnOpen()
    {
        if (PanelsController.Instance.InApp != null && PanelsController.Instance.InApp.gameObject.activeInHierarchy)
        {
            PanelsController.Instance.ClosePanel(PanelsController.Instance.InApp);
        }
        else if (PanelsController.Instance.OptionsInMenu != null && PanelsController.Instance.OptionsInMenu.gameObject.activeInHierarchy)
        {
            PanelsController.Instance.ClosePanel(PanelsController.Instance.OptionsInMenu);
        }

        this.transform.Find("Request/Description").GetComponent<UILabel>().text = Language.Get("T_VIDEO_AD");

        opened = true;
        closing = false;

		// Navigation is refreshed after any other panel was closed.
		PanelsController.Instance.MainMenu.RefreshGPNavigation ();
    }

    public override void Back()
    {

    }

    void Update()
    {
		// Checked every frame, so Close can run repeatedly. base.Close runs each time, but the
		// flag keeps GPLeaveVideoAd to one call.
		if (PanelsController.Instance.IsFading () || GameController.Instance.GetGameStarted ())
			Close ();
    }


    public override void Close()
    {
        base.Close();

        if (!closing)
        {
            closing = true;
            opened = false;

            GPLeaveVideoAd();
        }
    }

    public void Hide()
    {
        if (opened)
        {
            // Alpha is set to zero before the close tween restarts from its beginning.
            this.GetComponent<UIPanel>().alpha = 0.0f;
            close.ResetToBeginning();
            close.PlayForward();
        }
    }

    public void UnHide()
    {
        if (opened)
        {
            this.GetComponent<UIPanel>().alpha = 1.0f;

            open.ResetToBeginning();
            open.PlayForward();
        }
    }


    // Buttons

    public void OnButtonPressed()
    {
        // A press after closing has begun is ignored, so the ad is requested at most once per
        // opening.
        if (!closing)
        {
            GameController.Instance.ShowRewardedInterstitial();
            Close();
        }
    }


	#region GP

	public void GPLeaveVideoAd () {
		PanelsController.Instance.MainMenu.RefreshGPNavigation ();
		PanelsController.Instance.MainMenu.GPSelectPlayButton ();
	}

	public void GPEnterVideoAd () {
		// Navigation is not moved into a panel that is already closing.
		if (!closing)
			GPSelectDefaultElement ();
	}

	#endregion

    public bool IsClosing()
    {
        return closing;
    }
}
