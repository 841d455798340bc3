using UnityEngine;

/// <summary>
/// Runs the countdown before a paused run or mini game goes on. The game stands still meanwhile
/// (timeScale 0), so the countdown runs on unscaled time; at its end time runs again and the
/// mini game's guitar bus plays again.
/// </summary>
public class UIEffectsController : MonoBehaviour
{
    public static UIEffectsController Instance;

    private bool counting;
    private int number;
    private float stepTime;
    private float timer;

    void Awake()
    {
        Instance = this;
    }

    public void Countdown(int from, float stepSeconds)
    {
        counting = true;
        number = from;
        stepTime = stepSeconds;
        timer = stepSeconds;
        PanelsController.Instance.CountingDown = true;
        ShowNumber();
    }

    void Update()
    {
        if (!counting)
        {
            return;
        }
        timer -= Time.unscaledDeltaTime;
        if (timer <= 0f)
        {
            number--;
            if (number <= 0)
            {
                EndCountdown();
            }
            else
            {
                timer += stepTime;
                ShowNumber();
            }
        }
    }

    private void ShowNumber()
    {
        if (PanelsController.Instance.CountdownEffect != null)
        {
            PanelsController.Instance.CountdownEffect.Show(number);
        }
    }

    /// <summary>Ends a running countdown at once; without one it does nothing.</summary>
    public void EndCountdown()
    {
        if (!counting)
        {
            return;
        }
        counting = false;
        PanelsController.Instance.CountingDown = false;
        if (PanelsController.Instance.CountdownEffect != null)
        {
            PanelsController.Instance.CountdownEffect.Hide();
        }
        Time.timeScale = 1f;
        if (MiniGameController.Instance != null)
        {
            MiniGameController.Instance.ResumePatternMusic();
        }
    }
}
