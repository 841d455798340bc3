/*
 * Keeps gamepad focus on one GPSelectableElement at a time and moves one shared highlight sprite
 * onto it. Update polls InputController each frame in gamepad mode, and ReadGamePadInput turns the
 * input into actions. Directions call SelectElement on a neighbour, the jump button presses and
 * clicks the active element, and X/Y open options, pause or in-app panels depending on which
 * panels are showing. SelectElement reparents and anchors the highlight, then makes the NGUI panel
 * re-sort and rebuild its draw calls, either at once or a frame later; CallRebuild repeats that
 * rebuild on a timer outside gameplay. OnInputModeChange switches between restoring the top
 * panel's last element and unfocusing.
 */
using UnityEngine;
using System.Collections;

public class GamePadMenuController : MonoBehaviour 
{
	/// <summary>
	/// Element that has focus now; null after UnFocus or before anything is selected, so most
	/// methods check it first.
	/// </summary>
	[SerializeField]
	public GPSelectableElement	activeElement;
	/// <summary>
	/// Overwritten by UnFocus and by SelectElement; SelectElement does it before its guards, so
	/// even a call that is ignored replaces it.
	/// </summary>
	[SerializeField]
	public GPSelectableElement	lastSelectedElement;
	[SerializeField]
	private GameObject			ControllerHighlight;
	/// <summary>
	/// Set only through SetHighlightState; a jump release clicks only while this is true, so a
	/// release whose press came before a new selection does not click.
	/// </summary>
	private bool				SelectionButtonPressed;

	
	void Awake()
	{
		// Runs CallRebuild 0.75 s after Awake and then every 0.5 s for the component's lifetime,
		// whatever the input mode.
		InvokeRepeating("CallRebuild", 0.75f, 0.5f);
	}

	void Start () 
	{
		// Hidden at start; Update shows it again once gamepad mode is on and a suitable element
		// has focus.
		ActivateHighlight( false );
	}

	void Update () 
	{
		if( InputController.useGamepad == true )
		{
			// Re-shows the highlight only for focused elements with a UIWidget whose name does not
			// contain "overlay" in any letter case.
			if( ControllerHighlight.activeInHierarchy == false && activeElement != null && activeElement.GetComponent<UIWidget>() != null && !activeElement.name.ToLower().Contains("overlay"))
			{ ActivateHighlight( true ); }
			ReadGamePadInput();
		}
		else
		{
			if(ControllerHighlight.activeInHierarchy == true)
			{ ActivateHighlight( false ); }
		}
	}



	/// <summary>
	/// Puts a UIButton back to its Normal state, remembers the element, deselects it, clears focus
	/// and hides the highlight.
	/// </summary>
	public void UnFocus()
	{
		if( activeElement != null )
		{
			UIButton activeButton = activeElement.GetComponent<UIButton>();
			if( activeButton != null  )
			{
				activeButton.SetState (UIButtonColor.State.Normal, false);
			}
			lastSelectedElement = activeElement;
			activeElement.SetSelected( false );
		}
		activeElement = null;
		if( ControllerHighlight != null )
		{
			ControllerHighlight.gameObject.SetActive( false );
		}
	}

	public void OnInputModeChange( bool gamepadActive )
	{
		if(gamepadActive == true)
		{
			if( PanelsController.Instance.getTopPanel() != null )
			{
				PanelsController.Instance.getTopPanel().GPSelectLastElement();
			}

			// Switching to gamepad during gameplay with X held runs the panels controller's
			// GamepadController Update once straight away.
			if(GameController.Instance.State() == GameController.GameState.Game && InputController.ButtonX() == true ){
				PanelsController.Instance.GamepadController.Update();
			}

			//set worldmap collider for gamepad
			if(GameController.Instance.sceneLoaded == GameController.Scenes.WorldMap){			
					WorldMapController.Instance.SetColliderActive(true);
					WorldMapController.Instance.ResetColliderPosition();
			}
		}
		else
		{
			UnFocus();

			//disable worldmap collider for touch devices
			if(GameController.Instance.sceneLoaded == GameController.Scenes.WorldMap){
				WorldMapController.Instance.SetColliderActive(false);
			}
		}

		// Runs for both directions, so the tutorial text follows the current input mode.
		if(GameController.Instance.sceneLoaded == GameController.Scenes.Game && GameController.Instance.IsTutorialRun()) {
			PanelsController.Instance.Tutorial.RefreshDescription();
		}

		if(GPIconController.Instance != null) { GPIconController.Instance.InputModeChanged(); }

	}

	public void SelectElement( GPSelectableElement element )
	{
		lastSelectedElement = activeElement;
		if(InputController.useGamepad == false)
		{ return; }

		if(element == null)
		{ return; }

		// Inactive elements are skipped, except the one named "HUD_Button_Back", which is
		// activated and then selected.
		if(element.gameObject.activeInHierarchy == false)
		{ 
			if(element.gameObject.name == "HUD_Button_Back"){
				element.gameObject.SetActive(true);
			}else{
				return; 
			} 
		}

		// The top panel stores the element so GPSelectLastElement can restore it when gamepad mode
		// returns.
		if( PanelsController.Instance.getTopPanel() != null )
		{
			PanelsController.Instance.getTopPanel().GPSetLastElement(element);
		}

		if( activeElement != null )
		{
			activeElement.SetSelected( false );
		}

		activeElement = element;
		// Applies to the new element: clears pressed padding and the pressed flag.
		SetHighlightState( false );

		UISprite activeHighlight = ControllerHighlight.GetComponent<UISprite>();
		Transform current  		 = activeElement.GetHighlightTarget();

		// A target without a UIWidget cannot be anchored, so the highlight is hidden, but the
		// element is still marked selected.
		if( current.GetComponent<UIWidget>() != null )
		{
			if( ControllerHighlight.gameObject.activeSelf == false )
			{
				ControllerHighlight.gameObject.SetActive( true );
			}

			// Reparenting and then zeroing scale, rotation and position puts the highlight exactly
			// on the target before SetAnchor makes it follow the target's bounds.
			activeHighlight.transform.parent    	= element.GetHighlightTarget().transform;


			activeHighlight.spriteName = activeElement.GetHighlightSpriteName();
			activeHighlight.transform.localScale = new Vector3( 1, 1, 1 );
			activeHighlight.transform.localEulerAngles = new Vector3( 0, 0, 0 );
			activeHighlight.transform.localPosition = new Vector3( 0, 0, 0 );

			activeHighlight.SetAnchor( current );
			
		}
		else
		{
			ControllerHighlight.gameObject.SetActive(false);
		}
		
		element.SetSelected( true );

		UIWidget activeWidget = activeHighlight.GetComponent<UIWidget>();
		UIWidget targetWidget = element.GetHighlightTarget().GetComponent<UIWidget>();

		if( activeWidget != null && targetWidget != null && ControllerHighlight.gameObject.activeInHierarchy )
		{
			activeHighlight.SetDirty();

			if( activeHighlight.panel != null )
			{

				//if highlight is attached to a window, and depth of the highlight is lower than the window
				if(targetWidget.depth-1 > activeWidget.depth)
				{
					// With target depth 10 and highlight depth 5, 9 > 5, so the rebuild waits a
					// frame; with depths 6 and 5, 5 > 5 is false and it rebuilds now.
					StartCoroutine(DelayDrawCallRebuildForOneFrame(activeHighlight));
				}
				else
				{
					// Removing and re-adding the widget makes the panel list it again; sorting and
					// rebuilding then put it into a draw call.
					activeHighlight.panel.RemoveWidget( activeHighlight );
					activeHighlight.panel.AddWidget( activeHighlight );
					activeHighlight.panel.SortWidgets();
					activeHighlight.panel.RebuildAllDrawCalls();
					activeHighlight.panel.SetDirty();
					activeHighlight.panel.Refresh();
				}
			}

			NGUITools.MarkParentAsChanged(activeHighlight.gameObject);
		}

		// Restarting at 0.3 instead of 0 starts the highlight tween partway through.
		UITweener tween    = activeHighlight.GetComponent<UITweener>();
		tween.tweenFactor  = 0.3f;
		tween.PlayForward();
	}


	//this is needed due to a weird issue with the highlight not being added to the draw call of its parent panel
	//The issue was that the panel wasn't initialized when the spritte was added, so it was not contained in the panel
	//This workaround forces the rebuildalldrawcalls function to be called maually, so the highlight spritte gest added
	private void CallRebuild()
	{
		// Skipped while the game state is Game, so only menus get the periodic rebuild.
		if( GameController.Instance.State() != GameController.GameState.Game )
		{
			UISprite currentHighlight = ControllerHighlight.GetComponent<UISprite>();
			if( currentHighlight != null )
			if(currentHighlight.panel != null)
				StartCoroutine( DelayDrawCallRebuildForOneFrame( currentHighlight ) );           
		}
	}

	private IEnumerator DelayDepthAdjustmentForOneFrame(int newDepth)
	{
		yield return 1;

		//changes it's depth to the parents depth, so it's contained in it's draw call.
		ControllerHighlight.GetComponent<UIWidget>().depth = newDepth;
	}

	private IEnumerator DelayDrawCallRebuildForOneFrame(UISprite sprite)
	{
		// Yielding a plain value resumes next frame, after the panel has had a frame to set up;
		// the panel is checked again because it may be gone by then.
		yield return 1;

		if( sprite.panel != null )
		{
			sprite.panel.RemoveWidget(sprite);
			sprite.panel.AddWidget(sprite);
			sprite.panel.SortWidgets();
			sprite.panel.RebuildAllDrawCalls();
			sprite.panel.SetDirty();
			sprite.panel.Refresh();
		}
	}

	/// <summary>
	/// Shows or hides the highlight; when its parent is named "GC" or nothing has focus, the alpha
	/// tween is reset to factor 0 and disabled.
	/// </summary>
	public void ActivateHighlight(bool activate)
	{
		ControllerHighlight.SetActive( activate );
		if( ControllerHighlight.transform.parent.name == "GC" || activeElement == null)
		{
			TweenAlpha tweenAlpha = ControllerHighlight.GetComponent<TweenAlpha>();
			tweenAlpha.tweenFactor = 0f;
			tweenAlpha.enabled = false;
		}
	}

	/// <summary>
	/// Recomputes the highlight's anchors from its current anchor targets.
	/// </summary>
	public void RefreshHighlight()
	{
		UISprite sprite = ControllerHighlight.GetComponent<UISprite>();

		sprite.ResetAnchors();
	}

	/// <summary>
	/// Pressed widens the anchors by 10 units on each side (a 180-wide target gets a 200-wide
	/// highlight), and tweenFactor 1 with a 999999 s duration holds the tween. Released restores 0
	/// padding and a 0.4 s duration.
	/// </summary>
	private void SetHighlightState( bool pressed )
	{
		if( activeElement == null )
		{ return; }

		UISprite activeHighlight = ControllerHighlight.GetComponent<UISprite>();
		Transform current = activeElement.GetHighlightTarget();
		if( activeHighlight == null || current == null )
		{ return; }

		
		SelectionButtonPressed = pressed;

		if( pressed == true )
		{
			activeHighlight.leftAnchor.absolute   = -10;
			activeHighlight.rightAnchor.absolute  = 10;
			activeHighlight.topAnchor.absolute    = 10;
			activeHighlight.bottomAnchor.absolute = -10;

			activeHighlight.GetComponent<UITweener>().tweenFactor = 1f;
			activeHighlight.GetComponent<UITweener>().duration    = 999999f;
		}
		else
		{
			activeHighlight.leftAnchor.absolute   = 0;
			activeHighlight.rightAnchor.absolute  = 0;
			activeHighlight.topAnchor.absolute    = 0;
			activeHighlight.bottomAnchor.absolute = 0;

			activeHighlight.GetComponent<UITweener>().duration    = 0.4f;
		}
	}


	/// <summary>
	/// Handles one action per frame, tested in this order: left, right, up, down, jump down, jump
	/// up, X, Y. The MoreGames scene ignores input.
	/// </summary>
	private void ReadGamePadInput()
	{
		if( InputController.useGamepad == false ) { return; }
		if( GameController.Instance.sceneLoaded == GameController.Scenes.MoreGames ) { return; }

		if( InputController.Left() )
		{
			if( activeElement != null )
			{ SelectElement( activeElement.GetNeighbour( GPSelectableElement.Neighbour.Left ) ); }
			// Cancelling first keeps one pending call, so the 0.2 s counts from the latest move;
			// it is scheduled even when nothing has focus.
			CancelInvoke("ReenableAnalogInput");
			Invoke ("ReenableAnalogInput", 0.2f);
		}
		else if( InputController.Right() )
		{
			if( activeElement != null )
			{ SelectElement( activeElement.GetNeighbour( GPSelectableElement.Neighbour.Right ) ); }
			CancelInvoke("ReenableAnalogInput");
			Invoke ("ReenableAnalogInput", 0.2f);
		}
		else if( InputController.Up() )
		{
			if( activeElement != null )
			{ SelectElement( activeElement.GetNeighbour( GPSelectableElement.Neighbour.Up ) ); }
			CancelInvoke("ReenableAnalogInput");
			Invoke ("ReenableAnalogInput", 0.2f);
		}
		else if( InputController.Down() )
		{
			if( activeElement != null )
			{ SelectElement( activeElement.GetNeighbour( GPSelectableElement.Neighbour.Down ) ); }
			CancelInvoke("ReenableAnalogInput");
			Invoke ("ReenableAnalogInput", 0.2f);
		}
		else if( InputController.JumpButtonDown( true ) )
		{
			SetHighlightState( true );
			if( activeElement != null )
			{ activeElement.GPOnPress( true ); }
		}
		else if( InputController.JumpButtonUp( true ) )
		{
			if( activeElement != null && SelectionButtonPressed )
			{ activeElement.GPOnClick(); }
			SetHighlightState( false );
		}
		else if( InputController.ButtonX() == true && !PanelsController.Instance.CountingDown)
		{
			// X is blocked during a countdown. It needs a pause panel or in-menu options panel
			// that exists and is hidden, no in-app panel showing, and no intro or rate panel
			// visible. It then opens options from the menu HUD (not in the MiniGame scene), else
			// from the game HUD, else pauses a mini-game that is not over.
			if(
				(PanelsController.Instance.PausePanel != null && PanelsController.Instance.PausePanel.gameObject.activeInHierarchy == false) || 
				(PanelsController.Instance.OptionsInMenu != null && PanelsController.Instance.OptionsInMenu.gameObject.activeInHierarchy == false)
			   )
			{
				if(
					(PanelsController.Instance.InApp == null || (PanelsController.Instance.InApp != null && PanelsController.Instance.InApp.gameObject.activeInHierarchy == false))
				   )
				{
					if(PanelsController.Instance.IntroductionPanel != null && PanelsController.Instance.IntroductionPanel.gameObject.activeInHierarchy == true)
					{ return; }

					if(PanelsController.Instance.RateMe && PanelsController.Instance.RateMe.gameObject.activeInHierarchy == true)
					{ return; }

					if(PanelsController.Instance.MenuHUD != null && PanelsController.Instance.MenuHUD.gameObject.activeInHierarchy == true && GameController.Instance.sceneLoaded != GameController.Scenes.MiniGame )
					{
						PanelsController.Instance.MenuHUD.Button_Options();
					}
					else if(PanelsController.Instance.HudPanel != null && PanelsController.Instance.HudPanel.gameObject.activeInHierarchy == true)
					{
						PanelsController.Instance.HudPanel.Button_Options();
					}
					else 
					if(PanelsController.Instance.MiniGameUI != null && PanelsController.Instance.MiniGameUI.gameObject.activeInHierarchy == true && MiniGameController.Instance.gameState != MiniGameController.GameState.GameOver)
					{
						PanelsController.Instance.MiniGameUI.Button_Pause();
					}
				}
			}
		}
		else if( InputController.ButtonY() == true && !PanelsController.Instance.CountingDown)
		{
			// Y opens the in-app panel only if that panel exists and is hidden, and no pause,
			// rate, intro or options panel is visible.
			if( PanelsController.Instance.InApp != null && PanelsController.Instance.InApp.gameObject.activeInHierarchy == false )
			{
				if( PanelsController.Instance.PausePanel == null || (PanelsController.Instance.PausePanel != null && PanelsController.Instance.PausePanel.gameObject.activeInHierarchy == false) )
				{
					if(PanelsController.Instance.RateMe && PanelsController.Instance.RateMe.gameObject.activeInHierarchy == true)
					{ return; }
					if(PanelsController.Instance.IntroductionPanel != null && PanelsController.Instance.IntroductionPanel.gameObject.activeInHierarchy == true)
					{ return; }
					if(PanelsController.Instance.OptionsInMenu != null && PanelsController.Instance.OptionsInMenu.gameObject.activeInHierarchy == true)
					{ return; }

					if(PanelsController.Instance.MenuHUD != null)
					{
						PanelsController.Instance.MenuHUD.Button_InApp();
					}
				}
			}
		}
	}

	/// <summary>
	/// Clears InputController's analog-pressed state and drops any other pending call.
	/// </summary>
	private void ReenableAnalogInput()
	{
		CancelInvoke("ReenableAnalogInput");
		InputController.ResetAnalogPressed();
	}
}
