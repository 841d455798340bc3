using UnityEngine;

/// <summary>
/// Mission results after an endless run, shown during the score screen's reward step; closing it
/// lets the score screen go on.
/// </summary>
public class Panel_EndlessMissionScore : Panel
{
    /// <summary>Seconds the results stay before the panel closes itself.</summary>
    [SerializeField]
    private float showTime = 2f;

    protected override void SDLPanel_OnOpened()
    {
        Invoke("Finish", showTime);
    }

    public void Finish()
    {
        CancelInvoke("Finish");
        PanelsController.Instance.ClosePanel(this);
        PanelsController.Instance.Score.FinishedRewards();
    }

    public override void Back()
    {
        Finish();
    }
}
