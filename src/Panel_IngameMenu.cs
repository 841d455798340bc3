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
