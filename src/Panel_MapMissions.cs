/// <summary>
/// A level picked on the world map: play it, visit its backstage or close.
/// </summary>
public class Panel_MapMissions : Panel
{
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
