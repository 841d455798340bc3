/*
 * Hall-of-fame panel that switches between an achievements scroll view and a statistics scroll
 * view, opening on achievements. Achievement rows are filled index by index from
 * AchievementController's sorted list. Unfinished entries take the greyscale atlas. The title and
 * description sizes of all rows are then lowered to the smallest printed size found. A publish
 * permission button asks for "publish_actions". PermissionResult stores the answer, hides or shows
 * the button and moves the bottom anchor; SetDefaultPosition runs again about a frame later.
 * SetFontSize derives the text size from the screen ratio, and HandleScroll moves whichever view
 * is active.
 */
using UnityEngine;
using System.Collections;

public class Panel_HallOfFame_Facebook : Panel_HallOfFame
{
    // New HallOfFame variables and functions for FB.

    ////////////////////////////////////////////
    // Buttons

    [SerializeField]
	private UIScrollView statisticsView;
	[SerializeField]
	private UIScrollView achievementView;
	[SerializeField]
	private UIButton achievementButton;
	[SerializeField]
	private UIButton statisticsButton;
	[SerializeField]
	private UISprite achievementSprite;
	[SerializeField]
	private UISprite statisticsSprite;
    /// <summary>
    /// Row components found under this panel; InitializeAchievementList fills them and
    /// UnifyAchievementFontSize reads them.
    /// </summary>
    private AchievementObject[] achievementObjects;

    ////////////////////////////////////////////
    // Achievements

    [SerializeField]
    private UISprite[] achievementIcons;
    [SerializeField]
    private UIAtlas greyscaled;
    [SerializeField]
    private UIAtlas facebook;
    private System.Collections.Generic.List<FacebookAchievement> achievementList;

    ////////////////////////////////////////////
    // Request Publish actions

    public UISprite publishSprite;
    public UIButton publishButton;

    ////////////////////////////////////////////
    // Bottom anchor handling

    [SerializeField] 
    private UISprite mAnchor;
    private AspectRatioLimiter limiter;
    /// <summary>
    /// Starting at int.MaxValue makes the first Mathf.Min take the first row's size; the values are
    /// never reset, so they can only shrink.
    /// </summary>
    private int minTitleSize = int.MaxValue, minDescriptionSize = int.MaxValue;

    /// <summary>
    /// Absolute bottom offset used while the publish button stays visible, i.e. when permission was
    /// refused.
    /// </summary>
    private int mBottomAnchorMin = 160;
    /// <summary>
    /// Offset used once the publish button is hidden, either after pressing it or after permission
    /// is granted.
    /// </summary>
    private int mBottomAnchorMax = 50;

    void OnScreenResize()
    {
        SetDefaultPosition();
    }

    protected override void SDLPanel_OnOpen()
    {
        base.SDLPanel_OnOpen();

        // Makes the default button the left neighbour when navigating back from the right.
        SelectedButtonFromBackRight.LEFT = DefaultSelectedButton;
        
        statisticsView.gameObject.SetActive(false);
        achievementView.gameObject.SetActive(true);

        activeView = achievementView;

        CheckPublishActions();

        blockScrolling = false;
    }

    protected override void SDLPanel_OnClose()
    {
        base.SDLPanel_OnClose();
    }

    protected override void SDLPanel_OnDisable()
    {

    }

    /// <summary>
    /// Row text is set first; the sizes are measured one frame later.
    /// </summary>
    IEnumerator InitializeAchievementView()
    {
        InitializeAchievementList();
        yield return null;
        UnifyAchievementFontSize();
    }

    void InitializeAchievementList()
    {
        achievementList = AchievementController.instance.GetSortedAchievements();

        achievementObjects = this.GetComponentsInChildren<AchievementObject>();

        // Rows and list entries are paired by index, so the list needs at least as many entries as
        // there are rows.
        for (int i = 0; i < achievementObjects.Length; i++)
        {
			// Any progress below 1.0 counts as locked and uses the greyscale atlas.
			achievementObjects [i].SetAchievement(GetAchievementAtlas(achievementList[i].progress < 1.0f),
                                                  GetAchievementIcon(achievementList[i].index),
                                                  achievementList[i].title,
                                                  achievementList[i].description,
                                                  achievementList[i].progress);
        }
    }

    /// <summary>
    /// Two passes: the first finds the smallest printed title and description sizes, the second
    /// applies them to every row so all rows match.
    /// </summary>
    void UnifyAchievementFontSize() {
        for (int i = 0; i < achievementObjects.Length; i++)
        {
            minTitleSize = Mathf.Min(minTitleSize, achievementObjects[i].GetPrintedSize(AchievementObject.LabelType.Title));
            minDescriptionSize = Mathf.Min(minDescriptionSize, achievementObjects[i].GetPrintedSize(AchievementObject.LabelType.Description));
        }

        for (int i = 0; i < achievementObjects.Length; i++)
        {
            achievementObjects[i].SetFontSize(AchievementObject.LabelType.Title, minTitleSize);
            achievementObjects[i].SetFontSize(AchievementObject.LabelType.Description, minDescriptionSize);
        }
    }

    public UIAtlas GetAchievementAtlas (bool greyScaled) {
        return greyScaled ? greyscaled : facebook;
    }

    public string GetAchievementIcon (int index) {
        return achievementIcons [index].spriteName;
    }

    protected override void SDLPanel_OnOpenAndActive()
    {
        base.SDLPanel_OnOpenAndActive();
    }

    #region Bottom Anchor

    protected override void SetFontSize() {

        float aspectRatio = (float)Screen.width / (float)Screen.height;

        // The ratio is rounded to one decimal before the size is derived from it.
        double screenRatio = System.Math.Round(ScreenInfo.screenWidth / ScreenInfo.screenHeight, 1);

        // Size is ceil(ratio² × 16) clamped to 25..65. For example 1.8 gives 51.84 → 52, 1.3 gives
        // 27.04 → 28, and 2.2 gives 77.44, clamped to 65.
        int size = Mathf.Clamp(Mathf.CeilToInt ( Mathf.Pow((float)screenRatio, 2.0f) * 16 ), 25 , 65);

        HofText.fontSize = size;
        HofValues.fontSize = size;

        // Added after the clamp, so Asian languages can reach 85.
        if (Utilities.isAsianLanguage())
        {
            HofText.fontSize += 20;
            HofValues.fontSize += 20;
        }


        if (!GameController.Instance.GetAdsAway())
        {
            // For 16:9 the ratio is about 1.78, and 1.78^2.5 ≈ 4.2 rounds to 4, so text grows by
            // 14 more points when ads are shown.
            int adExtra = Mathf.RoundToInt(Mathf.Pow((float)Screen.width / (float)Screen.height, 2.5f));

            HofText.fontSize += 10 + adExtra;
            HofValues.fontSize += 10 + adExtra;
        }

    }

    #endregion

    #region Buttons

    public void Button_Category () {

		// Toggles between the views: statistics switches to achievements, and achievements
		// switches to statistics.
		if (!achievementView.isActiveAndEnabled) {
			statisticsView.gameObject.SetActive(false);
			achievementView.gameObject.SetActive(true);

			activeView = achievementView;
		} else {
			achievementView.gameObject.SetActive(false);
			statisticsView.gameObject.SetActive(true);

			activeView = statisticsView;

            // Statistics also schedules a second SetDefaultPosition about one frame later, on top
            // of the immediate call below.
            Invoke("SetDefaultPosition", Time.deltaTime);
        }

		// In NGUI the true argument snaps the view back into bounds at once instead of springing.
		activeView.RestrictWithinBounds (true);

        SetDefaultPosition();
	}

    #endregion

    #region Permission.Publish_Action

    public void Button_PublishActions() {
        publishButton.gameObject.SetActive(false);

        // Button is hidden and the anchor moved before any answer arrives; PermissionResult
        // restores both if the request is refused.
        mAnchor.bottomAnchor.absolute = mBottomAnchorMax;

        // The answer comes back through PermissionResult.
        galrerel.Framework.RequestPermission("publish_actions", string.Empty, PermissionResult);
        Invoke("SetDefaultPosition", Time.deltaTime);
    }

    public void CheckPublishActions() {
    }

    public void PermissionResult(string permission, bool result)
    {
        // Results for any other permission are ignored.
        if (permission.Equals("publish_actions"))
        {
            GameController.Instance.SetPublishActions(result);

            publishButton.gameObject.SetActive(!result);

            // Granted: button hidden, offset 50. Refused: button shown again, offset 160.
            mAnchor.bottomAnchor.absolute = result ? mBottomAnchorMax : mBottomAnchorMin;

            Invoke("SetDefaultPosition", Time.deltaTime);
        }
    }

    #endregion

    #region Scrolling Handling

    private void HandleScroll()
    {
        // Scrolling is ignored while the options or in-app panel is showing, or while
        // blockScrolling is set.
        if (PanelsController.Instance.OptionsInMenu && PanelsController.Instance.OptionsInMenu.gameObject.activeInHierarchy)
            return;
        else if (PanelsController.Instance.InApp && PanelsController.Instance.InApp.gameObject.activeInHierarchy)
            return;
        else if (blockScrolling)
            return;

        if (InputController.Scrolling() != 0)
        {
            // The scroll amount is raised to the power 2.5, so 1 moves 25 units and 2 moves about
            // 25 × 5.66 ≈ 141.
            if (InputController.ScrollingUp())
                activeView.MoveRelative(new Vector3(0, -25 * Mathf.Pow(InputController.Scrolling(), 2.5f), 0));
            else
                activeView.MoveRelative(new Vector3(0, 25 * Mathf.Pow(-InputController.Scrolling(), 2.5f), 0));

            // False lets NGUI spring the view back rather than snap it.
            activeView.RestrictWithinBounds(false);
        }
    }

    #endregion
}
