/*
 * Shows the flight prompt between the two world map continents. Each OnEnable reads the active
 * continent, sets the description and flag for the other one, and compares the player's star count
 * with that continent's requirement. From that comparison it enables or dims the fly button.
 * RefreshGPNavigation then picks the gamepad default from the same canFly result, and both buttons
 * close this panel through PanelsController before calling WorldMapController.
 */
using UnityEngine;
using System.Collections.Generic;
using galrerel;

public class Panel_Airport : Panel {
	
	[SerializeField]
	private List<UITweener> PanelFoldTweens;
	[SerializeField]
	private List<UITweener> PanelUnfoldTweens;
	
	[SerializeField]
	private UILabel description;
	[SerializeField]
	private UILabel starAmount;
	[SerializeField]
	private UISprite flag;
	[SerializeField]
	private UIButton buttonFly;
	[SerializeField]
	private Color starColor;
	
	private TweenScale tweenScale;
	
	private WorldMapContinent targetContinent;
	
	private bool canFly;

	void Init () {
		
		// The target is always the other continent: active ID 1 shows and targets continent 2, and
		// active ID 2 targets continent 1.
		switch(WorldMapController.Instance.GetActiveContinent().ID)
		{
			case 1:
				description.text = Language.Get("T_NORTHAMERICA");
				targetContinent = WorldMapController.Instance.GetContinentByID(2);
				flag.spriteName = "spr_Flag_America01";
			break;
			case 2:
				description.text = Language.Get("T_EUROPE");
				targetContinent = WorldMapController.Instance.GetContinentByID(1);
				flag.spriteName = "spr_Flag_Europe01";
			break;
			default:
				
				break;
		}
		
		// REQUIRED_STARS is indexed by ID - 1, so continent 2 reads entry 1.
		starAmount.text = WorldMapController.REQUIRED_STARS[targetContinent.ID - 1].ToString();
		
		// Below the requirement, the button is disabled and dimmed to alpha 0.3 and the number
		// turns red; for example, 12 stars against a requirement of 20 blocks flying.
		if(GameController.Instance.GetStarCount() < WorldMapController.REQUIRED_STARS[targetContinent.ID - 1])
		{
			canFly = false;
			buttonFly.enabled = false;
			buttonFly.gameObject.GetComponent<UISprite>().alpha = 0.3f;
			starAmount.color = Color.red;
		}
		else
		{
			canFly = true;
			buttonFly.enabled = true;
			buttonFly.gameObject.GetComponent<UISprite>().alpha = 1;
			starAmount.color = starColor;
		}
		
		RefreshGPNavigation();
	}
	
	/// <summary>
	/// Init runs on every enable, so the star check is fresh each time the panel becomes active.
	/// </summary>
	public void OnEnable(){
		Init ();
	}

	public override void Back(){
		ButtonClose();
	}

	public void ButtonClose () {
		AudioController.Instance.PlaySound(SoundClip.ButtonClick);
		PanelsController.Instance.ClosePanel(PanelsController.Instance.Airport);
		WorldMapController.Instance.Button_Close();
	}

	public void Button_Fly (){
		AudioController.Instance.PlaySound(SoundClip.ButtonClick);
		PanelsController.Instance.ClosePanel(PanelsController.Instance.Airport);
		// Fly receives the target chosen in Init before the map is closed.
		WorldMapController.Instance.Button_Fly(targetContinent);
		WorldMapController.Instance.Button_Close();
	}

	//OnOpen
    protected override void SDLPanel_OnOpen()
    {
        SetSideBarsClosed();
    }
	//OnOpenAndActive
	protected override void SDLPanel_OnOpenAndActive()
    {
        OpenSideBars();
	}
	//OnClose
    protected override void SDLPanel_OnClose()
    {
        CloseSidebars();
    }

	//last transition is finished during opening
	public override void LastOpeningTweenHasFinished()
	{
        if(currentState != States.Opening)
        {
            return;
        }
		
        currentState = States.Opened;
        SDLPanel_OnOpened();
    }

	public override void RefreshGPNavigation()
	{
		// Abort and Fly are linked in both directions only when flying is allowed; otherwise Abort
		// is the default and has no right neighbour.
		if(canFly)
		{
			DefaultSelectedButton = buttonFly.transform.GetComponent<GPSelectableElement>();
			DefaultSelectedButton.LEFT = transform.FindChild("Button_Abort").GetComponent<GPSelectableElement>();
			DefaultSelectedButton.LEFT.RIGHT = DefaultSelectedButton;
		}
		else
		{
			DefaultSelectedButton = transform.FindChild("Button_Abort").GetComponent<GPSelectableElement>();
			DefaultSelectedButton.RIGHT = null;
		}
	}

}
