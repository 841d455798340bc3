using UnityEngine;

/// <summary>
/// The in-game HUD: the pause button and the meter and time counters (children Counter_Meters and
/// Counter_Time).
/// </summary>
public class Panel_HUD : Panel
{
    /// <summary>Pauses the run and opens the pause menu.</summary>
    public void Button_Options()
    {
        if (PanelsController.Instance.PausePanel == null || PanelsController.Instance.PausePanel.gameObject.activeInHierarchy)
        {
            return;
        }
        AudioController.Instance.PlaySound(SoundClip.ButtonClick);
        PanelsController.Instance.OpenPanel(PanelsController.Instance.PausePanel, true, 0f);
    }

    public override void Back()
    {
        Button_Options();
    }
}
