using UnityEngine;

/// <summary>
/// In-game pause: the run stands still while the panel is open and goes on after the countdown.
/// </summary>
public class Panel_Pause : Panel
{
    protected override void SDLPanel_OnOpen()
    {
        Time.timeScale = 0f;
    }

    protected override void SDLPanel_OnClose()
    {
        UIEffectsController.Instance.Countdown(3, 1f);
    }

    public void Button_Resume()
    {
        AudioController.Instance.PlaySound(SoundClip.ButtonClick);
        PanelsController.Instance.ClosePanel(this);
    }

    /// <summary>Leaves the run for the backstage.</summary>
    public void Button_Quit()
    {
        AudioController.Instance.PlaySound(SoundClip.ButtonClick);
        Time.timeScale = 1f;
        GameController.Instance.LoadMenuRoom(false);
    }

    public override void Back()
    {
        Button_Resume();
    }
}
