/*
 * Asks the player whether analytics may be used: opening starts the analytics plugin and hides the
 * tutorial and the menu HUD, and closing shows the tutorial and the main menu again.
 */
using UnityEngine;
using galrerel;

public class Panel_Analytics : Panel 
{
    protected override void SDLPanel_OnOpen()
    {
        GameController.Instance.PluginManager.InitAnalytics();

        PanelsController.Instance.Tutorial.Hide();
        PanelsController.Instance.MenuHUD.DisableHud();
        PanelsController.Instance.MenuHUD.WholeScreenButton.gameObject.SetActive(false);

    }

    protected override void SDLPanel_OnClose()
    {

        // Restores the whole-screen button that the open hook turned off.
        PanelsController.Instance.MenuHUD.WholeScreenButton.gameObject.SetActive(true);
        PanelsController.Instance.Tutorial.UnHide();
        PanelsController.Instance.MainMenu.UnHide();
    }

    public override void Back()
    {
        Button_No();
    }

    /// <summary>
    /// Stores 1 in analyticsEnabled and tracks the YES answer before closing.
    /// </summary>
    public void Button_Yes()
    {
        GameController.Instance.AudioController.PlaySound(SoundClip.ButtonClick);
        GameController.Instance.GetSaveDataContainer().playerSaveData.analyticsEnabled = 1;
        GameController.Instance.TrackEvent("ANALYTICS_POPUP", "USE_ANALYTICS_ANSWER", "YES");
        PanelsController.Instance.ClosePanel(this);
    }

    /// <summary>
    /// Back also lands here. The NO answer is tracked before AnalyticsManager.DestroyInstance, and
    /// the saved flag ends at 0.
    /// </summary>
    public void Button_No()
    {
        GameController.Instance.AudioController.PlaySound(SoundClip.ButtonClick);
        GameController.Instance.GetSaveDataContainer().playerSaveData.analyticsEnabled = 1;
        GameController.Instance.TrackEvent("ANALYTICS_POPUP", "USE_ANALYTICS_ANSWER", "NO");
        AnalyticsManager.DestroyInstance();
        GameController.Instance.GetSaveDataContainer().playerSaveData.analyticsEnabled = 0;
        PanelsController.Instance.ClosePanel(this);
    }

    /// <summary>
    /// Tracks the tap and opens the privacy policy in the browser; the panel stays open.
    /// </summary>
    public void Button_PrivacyPolicy()
    {
        GameController.Instance.AudioController.PlaySound(SoundClip.ButtonClick);
        GameController.Instance.TrackEvent("ANALYTICS_POPUP", "PRIVACY_POLICY", "OPEN_BROWSER");
        Application.OpenURL("http://www.studio.example/privacy/");
    }
}
