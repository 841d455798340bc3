using UnityEngine;

/// <summary>
/// A level picked on the world map: its missions, their texts and a star each once done; play it, visit its
/// backstage or close.
/// </summary>
public class Panel_MapMissions : Panel
{
    [SerializeField]
    private GameObject[] missionStars = new GameObject[0];
    [SerializeField]
    private UILabel[] missionLabels = new UILabel[0];

    protected override void SDLPanel_OnOpen()
    {
        MissionController.ShowMissions(WorldMapController.Instance.GetActiveLevel().levelSaveData, missionLabels, missionStars);
    }

    public void ButtonClose()
    {
        AudioController.Instance.PlaySound(SoundClip.ButtonClick);
        PanelsController.Instance.ClosePanel(this);
        WorldMapController.Instance.Button_Close();
    }

    public void Button_Play()
    {
        AudioController.Instance.PlaySound(SoundClip.ButtonClick);
        PanelsController.Instance.ClosePanel(this);
        WorldMapController.Instance.Button_Play();
    }

    public void Button_Backstage()
    {
        AudioController.Instance.PlaySound(SoundClip.ButtonClick);
        PanelsController.Instance.ClosePanel(this);
        WorldMapController.Instance.Button_GoToLevelBackstage();
    }

    public override void Back()
    {
        ButtonClose();
    }
}
