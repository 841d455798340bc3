using UnityEngine;

/// <summary>
/// The menu of the game scene before a run: play, mini game and video-ad buttons. It can be hidden
/// without closing while another panel covers it.
/// </summary>
public class Panel_IngameMenu : Panel
{
    [SerializeField]
    private GPSelectableElement PlayButton;
    [SerializeField]
    private GPSelectableElement MiniGameButton;
    [SerializeField]
    private GPSelectableElement VideoAdButton;
    /// <summary>The level's missions: a text and a star each.</summary>
    [SerializeField]
    private UILabel[] missionLabels = new UILabel[0];
    [SerializeField]
    private GameObject[] missionStars = new GameObject[0];

    protected override void SDLPanel_OnOpen()
    {
        MissionController.ShowMissions(GameController.Instance.GetCurrentLevelData(), missionLabels, missionStars);
    }

    public void Hide()
    {
        GetComponent<UIPanel>().alpha = 0f;
    }

    public void UnHide()
    {
        GetComponent<UIPanel>().alpha = 1f;
    }

    /// <summary>
    /// Links the play button with the mini game button below it and the video-ad button beside it,
    /// for those that are showing.
    /// </summary>
    public override void RefreshGPNavigation()
    {
        DefaultSelectedButton = PlayButton;
        GPSelectableElement miniGame = Showing(MiniGameButton);
        GPSelectableElement videoAd = Showing(VideoAdButton);
        PlayButton.DOWN = miniGame;
        PlayButton.RIGHT = videoAd;
        if (miniGame != null)
        {
            miniGame.UP = PlayButton;
            miniGame.RIGHT = videoAd;
        }
        if (videoAd != null)
        {
            videoAd.LEFT = PlayButton;
            videoAd.DOWN = miniGame;
        }
    }

    /// <summary>Starts the run: the menu makes way for the run's HUD and the world scrolls at the level's speed.</summary>
    public void Button_Play()
    {
        AudioController.Instance.PlaySound(SoundClip.ButtonClick);
        PanelsController.Instance.ClosePanel(this);
        if (PanelsController.Instance.MenuHUD.gameObject.activeInHierarchy)
        {
            PanelsController.Instance.ChangeHUD();
        }
        GameController.Instance.TrackView("INGAME");
        GameController.Instance.SetState(GameController.GameState.Game);
        GameController.Instance.ScrollController.SetScrollSpeed(GameController.Instance.CurrentLevel.levelType.scrollSpeed);
        AchievementController.instance.SendInfo(new AchievementInfo.AchievementSendInfo(AchievementInfo.AchievementSendInfo.Target.LevelPlayed, GameController.Instance.CurrentLevel.code));
        if (GameController.Instance.IsTutorialRun())
        {
            PanelsController.Instance.Tutorial.StartTutorialRoutine();
        }
    }

    /// <summary>Leaves for the mini game, free or for a heart.</summary>
    public void Button_MiniGame()
    {
        AudioController.Instance.PlaySound(SoundClip.ButtonClick);
        GameController.Instance.LoadMiniGameRoom();
    }

    public void GPSelectPlayButton()
    {
        PanelsController.Instance.GamepadController.SelectElement(PlayButton);
    }

    public override void Back()
    {
        AudioController.Instance.PlaySound(SoundClip.ButtonClick);
        GameController.Instance.LoadWorldRoom();
    }

    private static GPSelectableElement Showing(GPSelectableElement element)
    {
        return element != null && element.gameObject.activeInHierarchy ? element : null;
    }
}
