using UnityEngine;

/// <summary>
/// Mission results after an endless run, shown during the score screen's reward step: the level's
/// missions and which are done; closing it lets the score screen go on.
/// </summary>
public class Panel_EndlessMissionScore : Panel
{
    /// <summary>Seconds the results stay before the panel closes itself.</summary>
    [SerializeField]
    private float showTime = 2f;
    /// <summary>The level's missions: a text and a star each once done.</summary>
    [SerializeField]
    private UILabel[] missionLabels = new UILabel[0];
    [SerializeField]
    private GameObject[] missionStars = new GameObject[0];

    protected override void SDLPanel_OnOpen()
    {
        MissionController.ShowMissions(GameController.Instance.GetCurrentLevelData(), missionLabels, missionStars);
    }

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
