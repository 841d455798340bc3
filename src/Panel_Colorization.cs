using System;
using UnityEngine;

/// <summary>
/// Colour picker for the item tried on in the shop; the shop player is drawn above the panels
/// while it is open. Its part buttons (named after the Customizable slot) select the part, its
/// palette's swatches (named after the SpriteColor) colour the item worn there.
/// </summary>
public class Panel_Colorization : Panel
{
    [SerializeField]
    private Customizable selectedPart = Customizable.HairFront;

    [SerializeField]
    private Transform parts;

    [SerializeField]
    private Transform palette;

    void Awake()
    {
        foreach (Transform part in parts)
        {
            UIEventListener.Get(part.gameObject).onClick += Button_SelectPart;
        }
        foreach (Transform swatch in palette)
        {
            UIEventListener.Get(swatch.gameObject).onClick += Button_SelectColor;
        }
    }

    public void Button_SelectPart(GameObject go)
    {
        AudioController.Instance.PlaySound(SoundClip.ButtonClick2);
        selectedPart = (Customizable)Enum.Parse(typeof(Customizable), go.name);
    }

    /// <summary>Saves the colour of the item worn in the selected part, if it takes colours.</summary>
    public void Button_SelectColor(GameObject go)
    {
        int code = GameController.Instance.GetCustomizationValues()[GameController.Instance.SavedCustomizableToInt(selectedPart)];
        if (code <= 0 || !DB.instance.GetItem(code).GetItemType().colorizeSprite)
        {
            AudioController.Instance.PlaySound(SoundClip.ButtonBlocked);
            return;
        }
        AudioController.Instance.PlaySound(SoundClip.Equip);
        int color = (int)Enum.Parse(typeof(SpriteColor), go.name);
        GameController.Instance.GetSaveDataContainer().playerSaveData.customizationColors.Find(x => x.code == code).color = color;
        PanelsController.Instance.Customization.shopPlayer.SetSprite(code, color);
    }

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
