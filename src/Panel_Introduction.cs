/*
 * Sets the description label to the localized text for the chosen enum value, then opens the panel
 * through PanelsController; the close button and back both play a click and close it.
 */
using UnityEngine;
using galrerel;

/// <summary>
/// Modal text that explains what comes next (e.g. why a permission is asked for).
/// </summary>
public class Panel_Introduction : Panel
{
    public enum IntroductionTexts
    {
        FacebookPermissionIntroduction
    }

    [SerializeField]
    private UILabel description;

    public void OpenWithText(IntroductionTexts text)
    {
        // An enum value with no case leaves the label holding its previous text.
        switch (text)
        {
            case IntroductionTexts.FacebookPermissionIntroduction:
                description.text = Language.Get("T_FACEBOOK_PERMISSION_INTRODUCTION");
                break;
        }
        PanelsController.Instance.OpenPanel(this, true, 0f);
    }

    public void Button_Close()
    {
        AudioController.Instance.PlaySound(SoundClip.ButtonClick);
        PanelsController.Instance.ClosePanel(this);
    }

    public override void Back()
    {
        Button_Close();
    }
}
