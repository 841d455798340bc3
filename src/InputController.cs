using System.Collections;
using UnityEngine;
using galrerel;
using InControl;

/// <summary>
/// Static facade over touch, keyboard and InControl gamepad input. Gamepad readings are used only
/// while a pad is both connected and selected, otherwise touch or keyboard keys answer.
/// </summary>
public class InputController : MonoBehaviour
{
	public static bool gamepadConnected
	{
		get;
		private set;
	}
	public static InputController instance;
	public static bool useGamepad;
	UnityInputDeviceProfile profile;
	public static float controllerAnalogPressThreshold = 0.5f;

	// When one of the analog sticks is pressed beyond the threshold above, it will bool to true. It then requires the analog stick returning to idle position to set it back to false, and therefore be able to activate another analog press check. This is intended to stop the returning movement movement registering as a press back after letting go.
	static bool analogPressed = false;

	/// <summary>
	/// Stops coroutines before the duplicate check so a second instance never runs its own
	/// controller polling before it is destroyed; the first instance kept across scenes stays the
	/// only one.
	/// </summary>
	void Singleton()
	{
		StopAllCoroutines();
		if(instance == null)
		{
			instance = this;
			DontDestroyOnLoad(gameObject);
		} else {
			Destroy(gameObject);
		}
	}

	void Awake()
	{
		Singleton();

		StartCoroutine( CheckForControllers() );
	}

	void DebugInput()
	{
	}

	void Update()
	{
		WatchForInputModeChange();
		HandleAnalogPadControlls();

		// Global back button for Panels
		if (Pause() || Quit ()) 
		{
			PanelsController.Instance.TriggerBack ();
		}
	}

	/// <summary>
	/// Switches to gamepad on any pad button, stick, d-pad or menu change, and back to touch on any
	/// touch, so the last device the player used drives input.
	/// </summary>
	void WatchForInputModeChange()
	{
		if (gamepadConnected) 
		{
			if (!useGamepad) 
			{
				if (InputManager.ActiveDevice.AnyButton.HasChanged || InputManager.ActiveDevice.Direction.HasChanged || InputManager.ActiveDevice.DPad.HasChanged || InputManager.ActiveDevice.MenuWasPressed) 
				{
					UseGamepad(true);
				}
			} 
			else if (Input.touchCount > 0)
			{
				UseGamepad(false);
			}
		}
	}

	// Resets the analogPressed bool once the sticks have returned to the resting position, so a further analog press can be registered.
	void HandleAnalogPadControlls()
	{
		
		// The stick must sit inside the dead square of plus or minus the threshold on both axes,
		// e.g. X 0.3 and Y -0.2 with threshold 0.5, before analogPressed clears.
		if( gamepadConnected )
		{
			if (analogPressed) 
			{
				if (InputManager.ActiveDevice.LeftStickX > - controllerAnalogPressThreshold && InputManager.ActiveDevice.LeftStickX < controllerAnalogPressThreshold &&
				   InputManager.ActiveDevice.LeftStickY < controllerAnalogPressThreshold && InputManager.ActiveDevice.LeftStickY > - controllerAnalogPressThreshold) {
					analogPressed = false;
				}
			}

		}

	}



	/// <summary>
	/// Held check: true while the pad's Action1 has any value, or while the first touch is down
	/// and not over an NGUI widget unless ignoreGUI is set.
	/// </summary>
	public static bool JumpButton(bool ignoreGUI = false)
	{
		if (useGamepad && gamepadConnected)
		{
			return InputManager.ActiveDevice.Action1.Value>0;
		} 
		else if (Input.touchCount > 0)
		{
			// Check for touch phase Began, Moved or Stationary.
			if (Input.GetTouch(0).phase == TouchPhase.Began || Input.GetTouch(0).phase == TouchPhase.Moved || Input.GetTouch(0).phase == TouchPhase.Stationary)
			{
				return (ignoreGUI) ? true : UICamera.hoveredObject == null;
			}
		}
		
		return false;
	}

	public static bool JumpButtonUp(bool ignoreGUI = false)
	{

		if (useGamepad && gamepadConnected)
		{
			return InputManager.ActiveDevice.Action1.WasReleased;
		} 
		else if (Input.touchCount > 0)
		{
			// Check for touch phase Ended or Canceled.
			if (Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetTouch(0).phase == TouchPhase.Canceled)
			{
				return (ignoreGUI) ? true : UICamera.hoveredObject == null;
			}
		} 

		return false;
	}


	public static bool JumpButtonDown(bool ignoreGUI = false)
	{
		if (useGamepad && gamepadConnected)
		{
			return InputManager.ActiveDevice.Action1.WasPressed;
		} 
		else if (Input.touchCount > 0)
		{		
			// Check for touch phase Began.
			if (Input.GetTouch(0).phase == TouchPhase.Began )
			{
				// Touches that begin in the top strip of the screen as tall as the ad height are
				// ignored, so tapping the ad never counts as a jump.
				if(Input.GetTouch(0).position.y > Screen.height- GameController.Instance.GetAdHeight())
				{
					return false;
				}

				return (ignoreGUI) ? true : UICamera.hoveredObject == null;
			}
		} 
		return false;
	}


	public static bool Pause()
	{
		if ( useGamepad && gamepadConnected)
		{
			// Pause and Quit both map to the same Action2 release on a gamepad, so one press
			// satisfies both in Update and TriggerBack runs once per frame.
			return InputManager.ActiveDevice.Action2.WasReleased;
		}
		else if( Input.GetKeyDown(KeyCode.Alpha1) )
		{
			return true;
		}
		return false;
	}

	public static bool Quit()
	{
		if ( useGamepad && gamepadConnected)
		{
			return InputManager.ActiveDevice.Action2.WasReleased;
		}
		else if( Input.GetKeyDown(KeyCode.Escape) )
		{
			return true;
		}
		else if ( Input.GetKeyDown( KeyCode.Escape ) )
		{
			//Back button has been pushed
			return true;
		}

		return false;
	}

	public static bool ButtonX()
	{
		if ( useGamepad && gamepadConnected)
		{
			return InputManager.ActiveDevice.Action3.WasReleased;
		} else if (Input.GetKeyDown(KeyCode.KeypadDivide) )
		{
			return true;
		}
		return false;
	}

	public static bool ButtonY()
	{
		if ( useGamepad && gamepadConnected)
		{
			return InputManager.ActiveDevice.Action4.WasReleased;
		} else if (Input.GetKeyDown(KeyCode.KeypadMultiply) )
		{
			return true;
		}
		return false;
	}

	public static bool Left()
	{
		if ( useGamepad && gamepadConnected)
		{
			if ( InputManager.ActiveDevice.DPadLeft.WasPressed)
			{
				return true;
			} 
			// Only activate input if the analogSticksPressed is false. This should stop the returning input movement from being registered as an active input.
			else if(InputManager.ActiveDevice.LeftStickX < -controllerAnalogPressThreshold && !analogPressed)
			{
				// Sets analogPressed to true if the analog has passed the threshold. The bool will then be turned false agian once the input source is no longer pressed. At which point another input is authorised.
				analogPressed = true;
				return true;
			}
		}
		// Keyboard arrows fire on key release, not on press.
		return Input.GetKeyUp( KeyCode.LeftArrow );
	}

	public static bool Right() 
	{
		if ( useGamepad && gamepadConnected)
		{
			if ( InputManager.ActiveDevice.DPadRight.WasPressed)
			{
				return true;
			} 
			else if(InputManager.ActiveDevice.LeftStickX > controllerAnalogPressThreshold && !analogPressed)
			{
				analogPressed = true;
				return true;
			}
		}
		return Input.GetKeyUp( KeyCode.RightArrow );
	}

	public static bool Up()
	{
		if ( useGamepad && gamepadConnected)
		{
			if ( InputManager.ActiveDevice.DPadUp.WasPressed)
			{
				return true;
			} 
			else if(InputManager.ActiveDevice.LeftStickY > controllerAnalogPressThreshold && !analogPressed)
			{
				analogPressed = true;
				return true;
			}
		}
		return Input.GetKeyUp( KeyCode.UpArrow );
	}

	public static bool Down() 
	{
		if ( useGamepad && gamepadConnected)
		{
			if ( InputManager.ActiveDevice.DPadDown.WasPressed)
			{
				return true;
			} 
			else if(InputManager.ActiveDevice.LeftStickY < -controllerAnalogPressThreshold && !analogPressed)
			{
				analogPressed = true;
				return true;
			}
		}
		return Input.GetKeyUp( KeyCode.DownArrow );
	}

	public static bool RightShift()
	{
		if (useGamepad && gamepadConnected) 
		{
			if (InputManager.ActiveDevice.RightTrigger.IsPressed || InputManager.ActiveDevice.RightBumper.IsPressed) {
				return true;
			}
		}

		return false;
	}

	public static bool LeftShift()
	{
		if (useGamepad && gamepadConnected) 
		{
			if (InputManager.ActiveDevice.LeftTrigger.IsPressed || InputManager.ActiveDevice.LeftBumper.IsPressed) {
				return true;
			}
		}

		return false;
	}

	public static bool RightShiftDown()
	{
		if (useGamepad && gamepadConnected) 
		{
			if (InputManager.ActiveDevice.RightTrigger.WasPressed || InputManager.ActiveDevice.RightBumper.WasPressed) {
				return true;
			}
		}

		return false;
	}

	public static bool LeftShiftDown()
	{
		if (useGamepad && gamepadConnected) 
		{
			if (InputManager.ActiveDevice.LeftTrigger.WasPressed || InputManager.ActiveDevice.LeftBumper.WasPressed) {
				return true;
			}
		}

		return false;
	}

	public static bool RightTriggerDown()
	{
		return useGamepad && gamepadConnected && InputManager.ActiveDevice.RightTrigger.WasPressed;
	}

	public static bool LeftTriggerDown()
	{
		return useGamepad && gamepadConnected && InputManager.ActiveDevice.LeftTrigger.WasPressed;
	}

	public static bool ButtonBack()
	{
		return useGamepad && gamepadConnected && InputManager.ActiveDevice.Action2.WasReleased;
	}

	/// <summary>Left stick push, positive upwards; 0 without a pad in use.</summary>
	public static float Scrolling()
	{
		if (useGamepad && gamepadConnected)
		{
			return InputManager.ActiveDevice.LeftStickY.Value;
		}
		return 0f;
	}

	public static bool ScrollingUp()
	{
		return Scrolling() > 0f;
	}

	public static bool IsLeft()
	{
		if ( useGamepad && gamepadConnected)
		{
			if ( InputManager.ActiveDevice.DPadLeft.IsPressed)
			{
				return true;
			} 
			else if(InputManager.ActiveDevice.LeftStickX.IsPressed && InputManager.ActiveDevice.LeftStickX.Value < - controllerAnalogPressThreshold)
			{
				return true;
			}
		}

		return Input.GetKey( KeyCode.LeftArrow );
	}
	
	public static bool IsRight()
	{
		if ( useGamepad && gamepadConnected)
		{
			if ( InputManager.ActiveDevice.DPadRight.IsPressed)
			{
				return true;
			} 
			else if(InputManager.ActiveDevice.LeftStickX.IsPressed && InputManager.ActiveDevice.LeftStickX.Value > controllerAnalogPressThreshold)
			{
				return true;
			}
		}

		return Input.GetKey( KeyCode.RightArrow );
	}
	
	public static bool IsUp()
	{
		if ( useGamepad && gamepadConnected)
		{
			if ( InputManager.ActiveDevice.DPadUp.IsPressed)
			{
				return true;
			} 
			else if(InputManager.ActiveDevice.LeftStickY.IsPressed && InputManager.ActiveDevice.LeftStickY.Value > controllerAnalogPressThreshold)
			{
				return true;
			}
		}

		return Input.GetKey( KeyCode.UpArrow );
	}
	
	public static bool IsDown()
	{
		if ( useGamepad && gamepadConnected)
		{
			if ( InputManager.ActiveDevice.DPadDown.IsPressed)
			{
				return true;
			} 
			else if(InputManager.ActiveDevice.LeftStickY.IsPressed && InputManager.ActiveDevice.LeftStickY.Value < - controllerAnalogPressThreshold)
			{
				return true;
			}
		}

		return Input.GetKey( KeyCode.DownArrow );
	}

	public static void ResetAnalogPressed()
	{
		analogPressed = false;
	}
	
	IEnumerator CheckForControllers()
	{
		// Waits a frame before polling, then checks joystick names once a second; connect and
		// disconnect each notify and switch input mode once per change.
		yield return 1;
		while(true)
		{
			string[] controllers = Input.GetJoystickNames();

			if (!gamepadConnected && controllers.Length > 0)
			{
				if (GameNotification.instance != null)
				{
					GameNotification.instance.Show( Language.Get("T_CONTROLLER_CONNECTED") );
				}

				gamepadConnected = true;

				// Auto switch input mode.
				UseGamepad( true );

			}
			else if (gamepadConnected && controllers.Length == 0)
			{
				if (GameNotification.instance != null)
				{
					GameNotification.instance.Show( Language.Get("T_CONTROLLER_DISCONNECTED") );
				}

				gamepadConnected = false;

				// Auto switch input mode.
				UseGamepad( false );
			}

			yield return new WaitForSeconds(1);
		}
	}

	private void UseGamepad(bool doUse)
	{
		useGamepad = doUse;

		// Reset the last known state. IE use gamepad to jump.
		if (GameController.Instance != null && GameController.Instance.State() == GameController.GameState.Game && JumpButtonDown(true))
		{
			InputManager.ActiveDevice.Action1.SDL_SetToWasPressed();
		}

		if (PanelsController.Instance != null)
		{
			PanelsController.Instance.GamepadController.OnInputModeChange( doUse );
		}
	}

	void RefreshProfile()
	{
		// Only a UnityInputDevice carries a profile; any other device gets an empty default
		// profile, so name checks on it see that default name.
		if(InputManager.ActiveDevice.GetType()== typeof(UnityInputDevice))
		{
			profile = ((UnityInputDevice)InputManager.ActiveDevice).Profile;
		}
		else
		{
			profile = new UnityInputDeviceProfile();
		}
	}
	
	public bool IsProfile(string name)
	{
		RefreshProfile();
		if(Debug.isDebugBuild && profile.Name != string.Empty)
		{
			Debug.Log("Active Profile: "+profile.Name);
		}
		// Match is case-insensitive and by substring, e.g. "xbox" matches "XBox 360 Controller".
		return profile.Name.ToLower().Contains(name.ToLower());
	}
	
	public InControl.UnityInputDeviceProfile GetProfile()
	{
		RefreshProfile();
		return profile;
	}




}
