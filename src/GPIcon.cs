/*
 * Shows a gamepad button prompt beside a UI widget. RefreshSprite sets the sprite from the active
 * input device's button mapping through GetSpriteNameForProfile. SetTarget parents the icon under
 * a target widget and offsets it to one side. The icon shows only when isUsed is set and a gamepad
 * is in use; with a null target it goes back under the controller and hides.
 */
using UnityEngine;
using InControl;
public class GPIcon : MonoBehaviour {
	
	public enum ButtonType{ 
		A=0,
		B,
		X,
		Y 
	}
	public ButtonType btnType;
	public UISprite sprite;
	
	public UIWidget target;
	public bool isUsed;
	
	private void Awake(){
		sprite = transform.GetComponent<UISprite>();
	}
	
	public void RefreshSprite(){
		if(sprite == null)
		{
			sprite = transform.GetComponent<UISprite>();
		}
		if(sprite != null)
		{
			sprite.spriteName = GetSpriteNameForProfile(btnType);
		}
	}
	
	/// <summary>
	/// Reads the handle the active device's profile gives the button, indexing ButtonMappings by
	/// the enum value (A=0 to Y=3). A device whose type is not exactly UnityInputDevice falls back
	/// to a new default profile and the enum's own name. Each named handle has two sprites: the 01
	/// one when the profile name contains the matching family text, 02 otherwise. Handles "1" to
	/// "4" have one sprite each, and any other handle gives an empty string.
	/// </summary>
	public static string GetSpriteNameForProfile(ButtonType button)
	{
		UnityInputDeviceProfile prof;
		string name;
		if(InputManager.ActiveDevice.GetType() == typeof(UnityInputDevice)){
			prof = ((UnityInputDevice)InputManager.ActiveDevice).Profile;
			name = prof.ButtonMappings[(int)button].Handle;
		}
		else{
			prof = new UnityInputDeviceProfile();
			name = button.ToString();
		}
		
		if(name == "Cross" && prof.Name.Contains("Playstation"))
		{
			return "spr_Playstation_Cross01";
		}
		
		if(name == "Cross")
		{
			return "spr_Playstation_Cross02";
		}

		
		if(name == "Circle" && prof.Name.Contains("Playstation"))
		{
			return "spr_Playtation_Circle01";
		}
		
		if(name == "Circle")
		{
			return "spr_Playtation_Circle02";
		}		
		
		if(name == "Square" && prof.Name.Contains("Playstation"))
		{
			return "spr_Playstation_Square01";
		}
		
		if(name == "Square")
		{
			return "spr_Playstation_Square02";
		}
		
		if(name == "Triangle" && prof.Name.Contains("Playstation"))
		{
			return "spr_Playstation_Triangle01";
		}
		
		if(name == "Triangle")
		{
			return "spr_Playstation_Triangle02";
		}
		
		if(name == "A" && prof.Name.Contains("Xbox"))
		{
			return "spr_XBox_A01";
		}
		
		
		if(name == "A")
		{
			return "spr_XBox_A02";
		}
		
		if(name == "B" && prof.Name.Contains("Xbox"))
		{
			return "spr_XBox_B01";
		}
		
		if(name == "B")
		{
			return "spr_XBox_B02";
		}
		
		if(name == "X" && prof.Name.Contains("Xbox"))
		{
			return "spr_XBox_X01";
		}
		
		if(name == "X")
		{
			return "spr_XBox_X02";
		}
		
		if(name == "Y" && prof.Name.Contains("Xbox"))
		{
			return "spr_XBox_Y01";
		}
		
		
		
		if(name == "Y")
		{
			return "spr_XBox_Y02";
		}

		if(name == "1")
		{
			return "spr_Samsung_One01";
		}
		
		if(name == "2")
		{
			return "spr_Samsung_Two01";
		}

		if(name == "3")
		{
			return "spr_Samsung_Three01";
		}

		if(name == "4")
		{
			return "spr_Samsung_Four01";
		}
		
		return string.Empty;
	}
	
	public void SetTarget(UISprite uiElement)
	{
		
		target = uiElement;
		
		
		if(target != null)
		{
			this.transform.parent = target.transform;
			
			// Example: a target 100 wide puts the options icon at x = 50 + 31 = 81, to its right,
			// and the coin counter icon at x = -50 - 38 = -88, to its left.
			if(uiElement.name == "HUD_Button_Options" || uiElement.name == "Button_Options")
			{
				this.transform.localPosition = new Vector3(((target.localSize.x)/2) + 31, 0f, 0f);
			}
			else if(uiElement.name == "HUD_Coin Counter")
			{
				this.transform.localPosition = new Vector3(-((target.localSize.x)/2) - 38, 0f, 0f);
			}
			else
			{
				this.transform.localPosition = new Vector3(((target.localSize.x)/2) + 27, 0f, 0f);
			}

		}
		else
		{
			this.transform.parent = GPIconController.Instance.transform;
		}
		
		
		
		
		
		gameObject.SetActive(target != null && isUsed && (InputController.useGamepad || InputController.gamepadConnected));
		
		RefreshSprite();
		// Setting transform.parent keeps the world scale, so local scale is reset to one to take
		// on the new parent's scale.
		transform.localScale = Vector3.one;
	}
}
