using UnityEngine;

/// <summary>
/// Yes/no confirmation. The opener sets text and callback with Init; either answer closes the
/// popup, then the callback hears it (back counts as no).
/// </summary>
public class Panel_Popup : Panel
{
    [SerializeField]
    private UILabel description;

    private System.Action<bool> callback;

    public void Init(System.Action<bool> callback, string text)
    {
        this.callback = callback;
        description.text = text;
    }

    public void Button_Yes()
    {
        Answer(true);
    }

    public void Button_No()
    {
        Answer(false);
    }

    public override void Back()
    {
        Button_No();
    }

    private void Answer(bool result)
    {
        AudioController.Instance.PlaySound(SoundClip.ButtonClick);
        System.Action<bool> answered = callback;
        callback = null;
        PanelsController.Instance.ClosePanel(this);
        if (answered != null)
        {
            answered(result);
        }
    }
}
