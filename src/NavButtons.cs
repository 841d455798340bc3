/*
 * Builds a panel's navigation bar, showing only the buttons the parent Panel lists and sizing the
 * bar to fit them. Clicks go back to that Panel as ButtonType values. Awake runs Init and then
 * SetUpButtons, and Expand and Close open and fold the bar with a scale tween.
 */
using UnityEngine;

public class NavButtons : MonoBehaviour {

	/// <summary>
	/// Buttons are found by enum name ("Button_" plus name), not by the numeric values, which are
	/// not in declaration order.
	/// </summary>
	public enum ButtonType
	{
		//Level Score
		Abort = 0,
		GiveUp = 1,
		Restart = 2,
		Options = 4,
		Info = 3,
		Map = 6,
		Backstage = 5,

		//Shop
		Play = 7,
		Confirm = 8,

		//Neither
		Null = -1
	}
	
	private bool 	init = false;
	private TweenScale 	ExpandTween;

	private Panel myPanel;

	[SerializeField]
	private bool	ManuallySortButtons = false;

	void Awake()
	{
		Init();
		SetUpButtons();
	}

	private void Init()
	{
		if(init) return;
		init = true;

		myPanel 	= GetComponentInParent<Panel>();
		ExpandTween = GetComponent<TweenScale>();
	}

	public void SetUpButtons()
	{
		Transform buttonsTransform = transform.Find("NavButtons_BG/Buttons").transform;
		
		//turn off non used buttons		
		foreach(Transform oButton in buttonsTransform.GetComponentsInChildren<Transform>()) {
			// GetComponentsInChildren includes the container and deeper descendants; only direct
			// children are hidden.
			if(oButton != buttonsTransform && oButton.parent == buttonsTransform)
				oButton.gameObject.SetActive(false);
		}

		int numVisibleButtons = 0;
		//enable used buttons
		foreach(NavButtons.ButtonType button in myPanel.GetNavBarButtons()) {
			numVisibleButtons++;
			// ButtonType.Map finds "Button_Map"; a listed type without such a child fails on the
			// next line.
			Transform buttonTransform = buttonsTransform.Find("Button_" + button);
			buttonTransform.gameObject.SetActive(true);

			if(ManuallySortButtons)
			{
				// Gives x positions 0.1, 0.2 and so on, so the grid's Horizontal sorting keeps
				// list order.
				buttonTransform.transform.localPosition = new Vector3(numVisibleButtons*.1f, transform.localPosition.y, transform.localPosition.z);
			}

			UISprite buttonSprite = buttonTransform.GetComponent<UISprite>();
			UIButton buttonButton = buttonTransform.GetComponent<UIButton>();
			buttonSprite.SetDimensions(180,180);
			if(button == NavButtons.ButtonType.Map)
			{
				if(PanelsController.Instance && PanelsController.Instance.LevelScore && myPanel == PanelsController.Instance.LevelScore && GameController.Instance.stateSwitcher.currentPowerupID == 8)
				{
					// The "04" sprite names are used only on the LevelScore panel when
					// currentPowerupID is 8; everywhere else the "03" names are restored.
					buttonButton.normalSprite 	= buttonButton.normalSprite.Replace("03","04");
					buttonButton.pressedSprite 	= buttonButton.pressedSprite.Replace("03","04");
				}
				else
				{
					buttonButton.normalSprite 	= buttonButton.normalSprite.Replace("04","03");
					buttonButton.pressedSprite 	= buttonButton.pressedSprite.Replace("04","03");
				}
			}
			PanelsController.Instance.SetButtonSprite(button , buttonButton);
		}
		//resize this container and reformat positions
		buttonsTransform.GetComponent<UIWidget>().SetDimensions(numVisibleButtons*190+50, 244);
		buttonsTransform.GetComponent<UIGrid>().sorting = ManuallySortButtons ? UIGrid.Sorting.Horizontal : UIGrid.Sorting.None;
		buttonsTransform.GetComponent<UIGrid>().Reposition();
		// Gamepad neighbours are rebuilt after the layout changes.
		myPanel.RefreshGPNavigation();
	}

	public void Expand()
	{
		ExpandTween.enabled = true;
		ExpandTween.PlayForward();
		// If the panel is not enabled, the tween is snapped back to factor 0 after PlayForward.
		if(!GetComponentInParent<Panel>().IsEnabled)
			ExpandTween.tweenFactor = 0;
	}
	public void Close(bool instant = false)
	{
		if(instant)
		{
			// An instant close flattens the y scale to 0 and stops the tween.
			transform.localScale = new Vector3(1,  0, 1);
			ExpandTween.tweenFactor = 0;
			ExpandTween.enabled = false;
		}
		else
		{
			ExpandTween.enabled = true;
			// For a disabled panel the reverse starts from fully open.
			if(!GetComponentInParent<Panel>().IsEnabled)
				ExpandTween.tweenFactor = 1;
			ExpandTween.PlayReverse();
		}	
	}


	////////////NAV BUTTONS///////////////
	public void Abort()
	{
		// Each method below is a click target for its button and passes its ButtonType to the
		// Panel found in Init.
		myPanel.OnNavButtonClicked(ButtonType.Abort);
	}
	public void Backstage()
	{
		myPanel.OnNavButtonClicked(ButtonType.Backstage);
	}
	public void Confirm()
	{
		myPanel.OnNavButtonClicked(ButtonType.Confirm);	
	}
	public void Info()
	{
		myPanel.OnNavButtonClicked(ButtonType.Info);	
	}
	public void Map()
	{
		myPanel.OnNavButtonClicked(ButtonType.Map);	
	}
	public void Options()
	{
		myPanel.OnNavButtonClicked(ButtonType.Options);
	}
	public void Play()
	{
		myPanel.OnNavButtonClicked(ButtonType.Play);	
	}
	public void Restart()
	{
		myPanel.OnNavButtonClicked(ButtonType.Restart);	
	}
	public void GiveUp()
	{
		myPanel.OnNavButtonClicked(ButtonType.GiveUp);	
	}
}
