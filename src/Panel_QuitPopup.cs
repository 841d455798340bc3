/*
 * Quit confirmation popup. Confirming writes the save game, asks the application to quit, then
 * runs the same steps as cancelling: pop the tracked view, play a click and close the quit panel.
 */
using UnityEngine;

public class Panel_QuitPopup : Panel
{

    protected override void SDLPanel_OnOpen()
    {
        GameController.Instance.TrackView("QUIT_GAME_POPUP");
    }

    public override void Back()
    {
        Button_AbortQuit();
    }

    public void Button_Quit()
    {
        GameController.Instance.WriteSaveGame(false);
        Application.Quit();
        Button_AbortQuit();
    }

    public void Button_AbortQuit()
    {
        GameController.Instance.PopTrackedView();
        GameController.Instance.AudioController.PlaySound(SoundClip.ButtonClick, null, 0, -1);
        PanelsController.Instance.ClosePanel(PanelsController.Instance.QuitPanel);
    }

}
