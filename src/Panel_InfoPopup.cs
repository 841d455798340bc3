/*
 * Shows an info popup whose scroll view is moved off-screen on open and laid out on the first
 * Update after. That pass resets and clamps the view, resizes the label collider and aligns the
 * view with the panel. It also records the text's start position and its vertical offset from the
 * view, once for the panel's lifetime. The popup tracks its view on open, pops it on close, and
 * scrolls by gamepad: 25 units per frame on the D-pad, or scaled by stick deflection.
 */
using UnityEngine;

public class Panel_InfoPopup : Panel {
    private bool resetInfoText = false;
    /// <summary>
    /// Vector3.zero marks "not yet recorded", so a text lying exactly at the origin would be
    /// recorded again on each open.
    /// </summary>
    private Vector3 defaulPosition = Vector3.zero;
    public float deltaPosition = 0;

    [SerializeField] UIScrollView scrollView;
    [SerializeField] UILabel text;

    private void Update() {
        if (InputController.useGamepad)
        {
            ScrollWithGamepad();
        }

        if (!resetInfoText) {
            scrollView.ResetPosition();
            scrollView.RestrictWithinBounds(true);
            resetInfoText = true;
            scrollView.GetComponentInChildren<UILabel>().ResizeCollider();
            // The view takes the panel's local x and y with z 0, and ResetPosition then runs again
            // for the new place.
            scrollView.transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, 0f);
            scrollView.ResetPosition();
            if (defaulPosition == Vector3.zero) {
                defaulPosition = text.transform.position;
                deltaPosition = defaulPosition.y - scrollView.transform.position.y;
            }
        }
    }

    protected override void SDLPanel_OnOpen() {
        // VIEW FRAG
        GameController.Instance.TrackView("INFO");

        scrollView.gameObject.transform.localPosition = new Vector3(scrollView.gameObject.transform.position.x, -9000, 0); //moving the scrollview out of sight before its visible.
        // Clearing the flag makes the next Update run the layout pass again.
        resetInfoText = false;
    }

    protected override void SDLPanel_OnClose() {
        GameController.Instance.PopTrackedView();
        base.SDLPanel_OnClose();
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

    //scroll view depending on how far the joystick is pushed
    private void ScrollWithGamepad()
    {
        if (InputController.IsUp())
        {
            ScrollUp();
        }
        else if (InputController.IsDown())
        {
            ScrollDown();
        }
    }

    //scroll the view depending on the left stick input
    public void ScrollDown()
    {
        // This looks the view up directly under this panel on every call.
        UIScrollView sv = transform.Find("Scroll View").GetComponent<UIScrollView>();
        if (InControl.InputManager.ActiveDevice.DPadDown.IsPressed)
        {
            sv.MoveRelative(new Vector3(0, 25 * Mathf.Pow(1, 2.5f), 0));
        }
        else
        {
            // Half stick deflection moves about 25 × 0.5^2.5 ≈ 4.4 units per frame, against 25 on
            // the D-pad.
            sv.MoveRelative(new Vector3(0, 25 * Mathf.Pow(Mathf.Abs((float)InControl.InputManager.ActiveDevice.LeftStickY), 2.5f), 0));
        }
        sv.RestrictWithinBounds(false);
    }

    //scroll the view depending on the left stick input
    public void ScrollUp()
    {
        UIScrollView sv = transform.Find("Scroll View").GetComponent<UIScrollView>();
        if (InControl.InputManager.ActiveDevice.DPadUp.IsPressed)
        {
            sv.MoveRelative(new Vector3(0, -25 * Mathf.Pow(1, 2.5f), 0));
        }
        else
        {
            sv.MoveRelative(new Vector3(0, -25 * Mathf.Pow(Mathf.Abs((float)InControl.InputManager.ActiveDevice.LeftStickY), 2.5f), 0));
        }
        sv.GetComponent<UIScrollView>().RestrictWithinBounds(false);
    }
}
