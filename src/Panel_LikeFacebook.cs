using UnityEngine;

/// <summary>
/// Prompt to like the studio's social page; the menu HUD stays disabled while it is open.
/// </summary>
public class Panel_LikeFacebook : Panel
{
    protected override void SDLPanel_OnOpen()
    {
        PanelsController.Instance.MenuHUD.DisableHud();
    }

    protected override void SDLPanel_OnClose()
    {
        PanelsController.Instance.MenuHUD.EnableHud();
    }

    public void Button_Close()
    {
        AudioController.Instance.PlaySound(SoundClip.ButtonClick);
        // Closing only postpones the prompt, while liking removes it for good.
        GameController.Instance.RateMeFBController.Later(RateMeFBController.Style.FB);
        PanelsController.Instance.ClosePanel(this);
    }

    public void Button_Like()
    {
        AudioController.Instance.PlaySound(SoundClip.ButtonClick);
        Application.OpenURL("https://www.facebook.com/studio.example");
        GameController.Instance.RateMeFBController.Remove(RateMeFBController.Style.FB);
        PanelsController.Instance.ClosePanel(this);
    }

    public override void Back()
    {
        Button_Close();
    }
}
