/*
 * Keeps one gamepad icon per button type and places them on whichever HUD panel is active.
 * LoadGPIcons fills the lookup and sets each icon's isUsed from the Show flags. RefreshTargets
 * then points X and Y at widgets through SetGPIcon. InputModeChanged either re-places and
 * refreshes all icons or hides them when no gamepad is in use.
 */
using UnityEngine;
using System.Collections.Generic;
using InControl;

public class GPIconController : MonoBehaviour {
	public static GPIconController Instance;
	
	[SerializeField]
	private GPIcon[] GPIcons;
	
	[SerializeField]
	private bool ShowA;
	[SerializeField]
	private bool ShowB;
	[SerializeField]
	private bool ShowX;
	[SerializeField]
	private bool ShowY;
	
	private Dictionary<GPIcon.ButtonType, GPIcon> GPIconDic = new Dictionary<GPIcon.ButtonType, GPIcon>();
	
	private void Awake(){
		Init ();
	}
	/// <summary>
	/// Only the first instance becomes Instance, but every instance still loads its icons. Running
	/// this twice on one instance fails, since Dictionary.Add throws on a button type already
	/// present.
	/// </summary>
	public void Init() {

		if(Instance == null)
		{
			Instance = this;
		}

		LoadGPIcons();
	}
	private void LoadGPIcons(){

		foreach(GPIcon gpIcon in GPIcons)
		{
			bool used = false;
			gpIcon.RefreshSprite();
			GPIconDic.Add(gpIcon.btnType, gpIcon);

			switch(gpIcon.btnType)
			{
			case GPIcon.ButtonType.A:
				used = ShowA;
				break;
			case GPIcon.ButtonType.B:
				used = ShowB;
				break;
			case GPIcon.ButtonType.X:
				used = ShowX;
				break;
			case GPIcon.ButtonType.Y:
				used = ShowY;
				break;
			}
			gpIcon.isUsed = used;
		}
	}

	public void SetGPIcon(GPIcon.ButtonType buttonType, UISprite target = null)
	{
		GPIcon gpIcon;

		// A button type with no icon leaves gpIcon null, and the call then does nothing.
		GPIconDic.TryGetValue(buttonType, out gpIcon);
		
		if(gpIcon != null)
		{
			gpIcon.SetTarget(target);
		}
	}

	public void InputModeChanged(){
		if(InputController.useGamepad ||  InputController.gamepadConnected)
		{
			RefreshTargets();
			foreach(GPIcon.ButtonType buttonType in GPIconDic.Keys)
			{
				GPIconDic[buttonType].RefreshSprite();
			}

		}
		else
		{
			foreach(GPIcon.ButtonType buttonType in GPIconDic.Keys)
			{
				GPIconDic[buttonType].gameObject.SetActive(false);
			}

		}
	}
	
	public void RefreshTargets()
	{
		// Nothing is re-placed under the Remote profile. Panels are tried in the order game HUD,
		// menu HUD (only with no mini-game UI), then mini-game UI; if none is active, the icons
		// keep their last place. A and B are never placed here.
		if(!InputController.instance.IsProfile("Remote"))
		{

			if(PanelsController.Instance.HudPanel != null && PanelsController.Instance.HudPanel.gameObject.activeInHierarchy) // Game HUD
			{
				SetGPIcon(GPIcon.ButtonType.X, PanelsController.Instance.HudPanel.transform.FindChild("Button_Options").GetComponent<UISprite>());	
				SetGPIcon(GPIcon.ButtonType.Y, null);
			}
			else if(PanelsController.Instance.MenuHUD != null && PanelsController.Instance.MenuHUD.gameObject.activeInHierarchy && PanelsController.Instance.MiniGameUI == null)// Menu
				{
				SetGPIcon(GPIcon.ButtonType.X, PanelsController.Instance.MenuHUD.transform.FindChild("HUD_Button_Options").GetComponent<UISprite>());	
					
					SetGPIcon(GPIcon.ButtonType.Y, PanelsController.Instance.MenuHUD.transform.FindChild("HUD_Coin Counter").GetComponent<UISprite>());
				}
			else if (PanelsController.Instance.MiniGameUI != null && PanelsController.Instance.MiniGameUI.gameObject.activeInHierarchy)
				{
					SetGPIcon(GPIcon.ButtonType.X, PanelsController.Instance.MiniGameUI.transform.FindChild("Button_Options").GetComponent<UISprite>());					

					// During a running mini-game Y is detached and hidden; before the start or
					// after game over it goes on the menu HUD's coin counter.
					if(!MiniGameController.Instance.GetGameStarted() || MiniGameController.Instance.gameState == MiniGameController.GameState.GameOver)
					{
						SetGPIcon(GPIcon.ButtonType.Y, PanelsController.Instance.MenuHUD.transform.FindChild("HUD_Coin Counter").GetComponent<UISprite>());
					}
				else{
						SetGPIcon(GPIcon.ButtonType.Y,null);
					}
				}
		}
	}
}
