using UnityEngine;

/// <summary>
/// In-game pause: the run stands still while the panel is open.
/// </summary>
public class Panel_Pause : Panel
{
    protected override void SDLPanel_OnOpen()
    {
        Time.timeScale = 0f;
    }

    protected override void SDLPanel_OnClose()
    {
        Time.timeScale = 1f;
    }

    public void Button_Resume()
    {
        AudioController.Instance.PlaySound(SoundClip.ButtonClick);
        PanelsController.Instance.ClosePanel(this);
    }

    public override void Back()
    {
        Button_Resume();
    }
}
