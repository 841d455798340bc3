using UnityEngine;

/// <summary>
/// The in-game HUD: the pause button and the meter and time counters (children Counter_Meters and
/// Counter_Time).
/// </summary>
public class Panel_HUD : Panel
{
    [SerializeField]
    private UILabel metersLabel;
    [SerializeField]
    private UILabel timeLabel;

    /// <summary>As the tutorial shows them: the meters only on endless levels, the time only on timed ones.</summary>
    void Awake()
    {
        transform.Find(GameController.Instance.IsEndlessLevel() ? "Counter_Time" : "Counter_Meters").gameObject.SetActive(false);
    }

    /// <summary>Shows the meters run and the time left of the level.</summary>
    void Update()
    {
        metersLabel.text = GameController.Instance.ScrollController.GetMeters() + "m";
        timeLabel.text = TimeText(GameController.Instance.GetRemainLevelTime());
    }

    /// <summary>Seconds as minutes and seconds, e.g. 00:42.</summary>
    public static string TimeText(float seconds)
    {
        System.TimeSpan time = System.TimeSpan.FromSeconds(seconds);
        return string.Format("{0:D2}:{1:D2}", time.Minutes, time.Seconds);
    }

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
