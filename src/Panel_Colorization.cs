/// <summary>
/// Colour picker for the item tried on in the shop; the shop player is drawn above the panels
/// while it is open.
/// </summary>
public class Panel_Colorization : Panel
{
    protected override void SDLPanel_OnClose()
    {
        PanelsController.Instance.Customization.shopPlayer.SetDepth(0);
    }

    public override void Back()
    {
        AudioController.Instance.PlaySound(SoundClip.ButtonClick2);
        PanelsController.Instance.ClosePanel(this);
    }
}
