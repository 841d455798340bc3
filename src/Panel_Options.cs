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

    public override void Back()
    {
        Button_Close();
    }
}
