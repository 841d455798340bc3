/*
 * A menu-state panel whose back button and continue button both fade from it to the intro panel
 * through black.
 */
using UnityEngine;
using galrerel;

public class Panel_MoreGames : Panel
{
	protected override void SDLPanel_OnOpen()
	{
        GameController.Instance.SetState(GameController.GameState.Menu);
	}

	public override void Back()
	{
		Button_Continue();
	}

	public void Button_Continue()
	{
        PanelsController.Instance.FadeToPanel(this, PanelsController.Instance.Intro, Color.black, false);
	}
}
