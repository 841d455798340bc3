using System;
using UnityEngine;

/// <summary>
/// Result screen of a level with a time limit (endless levels get Panel_Score): it ends the run
/// for missions and the hall of fame, shows the run's result (finished or not, the time run in
/// Counter_Time, the coins, the level's missions with their stars) and offers backstage, restart
/// and map.
/// </summary>
public class Panel_LevelScore : Panel
{
    [SerializeField]
    private UILabel resultLabel;
    [SerializeField]
    private UILabel timeLabel;
    [SerializeField]
    private UILabel coinsLabel;
    /// <summary>The level's missions: a text and a star each.</summary>
    [SerializeField]
    private UILabel[] missionLabels = new UILabel[0];
    [SerializeField]
    private GameObject[] missionStars = new GameObject[0];

    protected override void SDLPanel_OnOpen()
    {
        SetSideBarsClosed();
        PanelsController.Instance.ClosePanel(PanelsController.Instance.HudPanel);
        PanelsController.Instance.HudPanel.Deactivate();
        PanelsController.Instance.ClosePanel(PanelsController.Instance.Tutorial);

        GameController.Instance.SetState(GameController.GameState.GameOver);
        GameController.Instance.showMissionResults = false;
        // A mission error is logged so the hall of fame still counts the run.
        try
        {
            MissionController.instance.GameEnded();
        }
        catch (Exception ex)
        {
            Debug.LogException(ex);
        }
        HOFController.instance.GameEnded();

        // The level is finished when the runner ran its time out; the counter shows the time run.
        float left = GameController.Instance.GetRemainLevelTime();
        resultLabel.text = galrerel.Language.Get(left > 0f ? "T_LEVEL_NOT_FINISHED" : "T_LEVEL_FINISHED");
        timeLabel.text = Panel_HUD.TimeText(GameController.Instance.GetLevelTime() - left);
        coinsLabel.text = GameController.Instance.GetPlayerGameCoins().ToString();
        MissionController.ShowMissions(GameController.Instance.GetCurrentLevelData(), missionLabels, missionStars);
    }

    protected override void SDLPanel_OnOpenAndActive()
    {
        OpenSideBars();
    }

    protected override void SDLPanel_OnClose()
    {
        CloseSidebars();
    }

    public override NavButtons.ButtonType[] GetNavBarButtons()
    {
        return new NavButtons.ButtonType[] { NavButtons.ButtonType.Backstage, NavButtons.ButtonType.Restart, NavButtons.ButtonType.Map };
    }

    public override void OnNavButtonClicked(NavButtons.ButtonType buttonType)
    {
        switch (buttonType)
        {
            case NavButtons.ButtonType.Restart:
                Button_Restart();
                break;
            case NavButtons.ButtonType.Backstage:
                AudioController.Instance.PlaySound(SoundClip.ButtonClick);
                GameController.Instance.LoadMenuRoom(false);
                break;
            case NavButtons.ButtonType.Map:
                AudioController.Instance.PlaySound(SoundClip.ButtonClick);
                GameController.Instance.LoadWorldRoom();
                break;
        }
    }

    public void Button_Restart()
    {
        AudioController.Instance.PlaySound(SoundClip.ButtonClick);
        PanelsController.Instance.MenuHUD.DisableHud();
        PanelsController.Instance.LoadFadeToBlack();
    }

    public override void Back()
    {
        Button_Restart();
    }
}
