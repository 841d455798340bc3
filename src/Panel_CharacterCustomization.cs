using UnityEngine;

/// <summary>
/// Creation of the character on the first start, in place of the backstage.
/// </summary>
public class Panel_CharacterCustomization : Panel_CustomizationBase
{
    void Awake()
    {
        Initialize();
    }

    public void Button_Gender()
    {
        AudioController.Instance.PlaySound(SoundClip.ButtonClick2);
        SwitchGender();
    }

    public void Button_Randomize()
    {
        AudioController.Instance.PlaySound(SoundClip.ButtonClick2);
        Randomize();
    }

    /// <summary>Records the character as created and fades to the backstage, which takes its place.</summary>
    public void Button_Confirm()
    {
        AudioController.Instance.PlaySound(SoundClip.ButtonClick);
        GameController.Instance.GetSaveDataContainer().playerSaveData.characterCustomization = false;
        GameController.Instance.WriteSaveGame(false);
        PanelsController.Instance.FadeToPanel(this, PanelsController.Instance.Backstage, Color.black, false);
    }
}
