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
        LevelSaveData level = WorldMapController.Instance.GetActiveLevel().levelSaveData;
        for (int i = 0; i < missionStars.Length && i < level.missions.Count; i++)
        {
            missionStars[i].SetActive(!level.missions[i].priority.availability);
            missionLabels[i].text = MissionController.Describe(level.code, i);
        }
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
