using System;
using UnityEngine;

/// <summary>
/// Result screen of a level with a time limit (endless levels get Panel_Score): it ends the run
/// for missions and the hall of fame and offers backstage, restart and map.
/// </summary>
public class Panel_LevelScore : Panel
{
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
