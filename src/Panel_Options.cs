using UnityEngine;

/// <summary>
/// The options over the menus (PanelsController.OptionsInMenu), from the HUD's options button;
/// it leads to the info menu.
/// </summary>
public class Panel_Options : Panel
{
    public void Button_Info()
    {
        AudioController.Instance.PlaySound(SoundClip.ButtonClick);
        PanelsController.Instance.OpenPanel(PanelsController.Instance.InfoMenu, true, 0f);
    }

    public void Button_Close()
    {
        AudioController.Instance.PlaySound(SoundClip.ButtonClick);
        PanelsController.Instance.ClosePanel(this);
    }

    /// <summary>In the mini game the options are its pause menu: back goes on with the game.</summary>
    public override void Back()
    {
        if (GameController.Instance.sceneLoaded == GameController.Scenes.MiniGame)
        {
            PanelsController.Instance.MiniGameUI.Button_Continue();
        }
        else
        {
            Button_Close();
        }
    }
}
