/*
 * Rating prompt that turns the menu HUD off while it is open and back on when it closes. Closing
 * it, or pressing Back, postpones the prompt through the rate-me controller. Rating opens the
 * store page and removes the prompt for good. Both paths play a click and close the panel.
 */
using UnityEngine;

public class Panel_RateMe : Panel
{

    protected override void SDLPanel_OnOpen()
    {
        PanelsController.Instance.MenuHUD.DisableHud();
        base.SDLPanel_OnOpen();
    }

    protected override void SDLPanel_OnClose()
    {
        PanelsController.Instance.MenuHUD.EnableHud();
        base.SDLPanel_OnClose();
    }

    public void Button_Close()
    {
        AudioController.Instance.PlaySound(SoundClip.ButtonClick, null, 0, -1);
        GameController.Instance.RateMeFBController.Later(RateMeFBController.Style.RateMe);
        PanelsController.Instance.ClosePanel(PanelsController.Instance.RateMe);
    }

    public void Button_Rate()
    {
        if (PluginManager.IsAmazon())
        {
            Application.OpenURL("amzn://apps/android?p=com.example.gameamazon");
        }
        else
        {
            Application.OpenURL("market://details?id=com.example.gamefree");
        }
        AudioController.Instance.PlaySound(SoundClip.ButtonClick, null, 0, -1);
        GameController.Instance.RateMeFBController.Remove(RateMeFBController.Style.RateMe);
        PanelsController.Instance.ClosePanel(PanelsController.Instance.RateMe);
    }

    public override void Back()
    {
        Button_Close();
    }


}
