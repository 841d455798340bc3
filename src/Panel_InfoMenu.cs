/*
 * Shows a scrollable info page with close and privacy-policy buttons. Opening moves the scroll
 * view far down and clears resetInfoText. The first Update afterwards snaps the content inside its
 * bounds and resizes the label's collider, once per open.
 */
using UnityEngine;

public class Panel_InfoMenu : Panel {
    private bool resetInfoText = false;
    [SerializeField] UIScrollView scrollView;

    private void Update() {
        if (!resetInfoText) {
            scrollView.RestrictWithinBounds(true);
            resetInfoText = true;
            scrollView.GetComponentInChildren<UILabel>().ResizeCollider();
        }
    }

    protected override void SDLPanel_OnOpen() {
        // The Vector2 converts to a Vector3 with z set to 0.
        scrollView.gameObject.transform.position = new Vector2(scrollView.gameObject.transform.position.x, -3000);
        resetInfoText = false;
        base.SDLPanel_OnOpen();
    }

    public override void Back() {
        Button_Close();
    }

    //plays sound and closes the panel
    public void Button_Close() {
        GameController.Instance.AudioController.PlaySound(SoundClip.ButtonClick);
        PanelsController.Instance.ClosePanel(this);
    }

    //open URL to privacy policy
    public void Button_PrivacyPolicy() {
        GameController.Instance.AudioController.PlaySound(SoundClip.ButtonClick);
        Application.OpenURL("http://www.studio-site.example/privacy/");
    }
}
