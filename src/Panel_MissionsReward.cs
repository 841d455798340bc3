/*
 * Shows the mission-reward popup. ShowReward stores the mission, hides the coin, heart and gadget
 * rows, scales Circle by the number of grid children, plays the show tweens, arms a countdown and
 * gives the OK button gamepad focus. When the countdown in Update runs out it calls Hide, and Back
 * calls Hide too. Hide plays the un-show tweens and disables the show tweens; ShowReward does the
 * reverse, so only one set runs at a time. Awake finds the rows under fixed child paths, so those
 * paths must exist before ShowReward is called.
 */
using UnityEngine;
using System.Collections.Generic;
using galrerel;

public class Panel_MissionsReward : Panel
{
	[SerializeField] private List<UITweener> PanelFoldTweens;
	[SerializeField] private List<UITweener> PanelUnfoldTweens;
	[SerializeField] private UITweener IdleTween;
	[SerializeField] private List<UITweener> ShowRewardTweens;
	[SerializeField] private List<UITweener> UnShowRewardTweens;
	[SerializeField] private Transform Circle;

	/// <summary>
	/// Seconds left before the popup hides itself; a negative value means the countdown is idle.
	/// Starting at 0, the first Update drops the timer below zero and calls Hide once. After that
	/// it stays idle until ShowReward sets it again.
	/// </summary>
	private float timer = 0;

	private Transform coins;
	private UILabel	coinLabel;
	private Transform hearts;
	private UILabel	heartLabel;
	private Transform gadget;
	private UISprite	gadgetSprite;
	private UILabel	gadgetLabel;

	private UIGrid grid;

	private Mission currentMission = null;

	private void Awake()
	{
		coins = transform.Find ("Overlay/Grid/Coins");
		coinLabel = coins.transform.Find ("Label").GetComponent<UILabel>();

		hearts = transform.Find ("Overlay/Grid/Hearts");
		heartLabel = hearts.transform.Find ("Label").GetComponent<UILabel>();

		gadget = transform.Find ("Overlay/Grid/Gadget");
		gadgetSprite = gadget.GetComponent<UISprite>();
		gadgetLabel = gadget.transform.Find ("Label").GetComponent<UILabel>();

		grid = transform.Find ("Overlay/Grid").GetComponent<UIGrid>();
	}

	private void Update()
	{
		// Counting stops on the frame the timer reaches zero or below. Since the timer is then
		// negative, Hide is not called again on later frames.
		if (timer >= 0)
		{
			timer -= Time.deltaTime;
			if (timer <= 0)
			{
				Hide();
			}
		}
	}

	public override void Back()
	{
		Hide();
	}

	private void GetReward()
	{
		if (currentMission == null) { return; }
		
		Dictionary<string, string> reward = new Dictionary<string, string>();
		int i = 0;
		foreach (KeyValuePair<string, string> entry in reward)
		{
			switch(entry.Key)
			{
			case "Coins":
				int coinAmount = int.Parse(entry.Value);
				coins.gameObject.SetActive(true);
				coinLabel.text = coinAmount.ToString(); 
				GameController.Instance.IncrementPlayerCoins(coinAmount);
				PanelsController.Instance.MenuHUD.StartCounting(int.Parse( PanelsController.Instance.MenuHUD.coinCounterLabel.text));
				break;
			case "Hearts":
				int heartAmount = int.Parse(entry.Value);
				hearts.gameObject.SetActive(true);
				heartLabel.text = heartAmount.ToString(); 
				GameController.Instance.IncrementHearts(heartAmount);
				GameController.Instance.AudioController.PlaySound(SoundClip.Heartbeat, null, i * 0.5f);
				if (PanelsController.Instance.MenuHUD != null)
				{
					PanelsController.Instance.MenuHUD.UpdateHeartLabel();
				}
				break;
			case "Start":
				gadget.gameObject.SetActive(true);
                StateSwitcher.PowerUps powerUp = (StateSwitcher.PowerUps)System.Enum.Parse(typeof(StateSwitcher.PowerUps), entry.Value);
                gadgetLabel.text = galrerel.Language.Get(StateSwitcher.LocalizedPowerupName(powerUp));
                gadgetSprite.spriteName = Powerup.PowerupIconSpriteName(powerUp);
                GameController.Instance.SetPowerupOnStart(powerUp);
                GameController.Instance.AudioController.PlaySound(SoundClip.DoubleCoin, null, i * 0.5f);
				break;
			default:
				break;
			}
			currentMission = null;
			i++;
		}
		HOFController.instance.SendInfo(new HOFInfo.HOFGameInfo(HOFInfo.HOFGameInfo.Target.Missions));
		PanelsController.Instance.GamepadController.UnFocus();
	}

	public void ShowReward(Mission mission)
	{
		AudioController.Instance.PlaySound(SoundClip.MissionAccomplished, null, 0.3f);

		currentMission = mission;
		gameObject.SetActive(true);
		// 600 seconds, since Update subtracts Time.deltaTime.
		timer = 600;

		// All three rows are hidden first, so only the rows switched on below stay visible.
		coins.gameObject.SetActive(false);
		hearts.gameObject.SetActive(false);
		gadget.gameObject.SetActive(false);

		Dictionary<string, string> reward = new Dictionary<string, string>();
		foreach (KeyValuePair<string, string> entry in reward)
		{
			int value ;
			switch(entry.Key)
			{
			case "Coins":
				value = int.Parse(entry.Value);
				coins.gameObject.SetActive(true);
				coinLabel.text = value.ToString(); 
				break;
			case "Hearts":
				value = int.Parse(entry.Value);
				hearts.gameObject.SetActive(true);
				heartLabel.text = value.ToString(); 
				break;
			case "Start":
				gadget.gameObject.SetActive(true);
				StateSwitcher.PowerUps powerUp = (StateSwitcher.PowerUps)System.Enum.Parse(typeof(StateSwitcher.PowerUps), entry.Value);
				gadgetLabel.text = galrerel.Language.Get(StateSwitcher.LocalizedPowerupName(powerUp));
				gadgetSprite.spriteName = Powerup.PowerupIconSpriteName(powerUp);
                
				break;
			default:
				break;
			}
		}

		// Two or more grid children scale the circle to 1.5, and a single child keeps it at 1.
		if(grid.GetChildList().size > 1) {
			Circle.localScale = new Vector3(1.5f,1.5f,1f);
		}
		else {
			Circle.localScale = new Vector3(1f,1f,1f);
		}

		// The un-show tweens are disabled so that a hide still in progress cannot fight the show
		// tweens.
		foreach(UITweener t in UnShowRewardTweens)
		{
			t.enabled = false;
		}
		PlayTweens(ShowRewardTweens);


        ResetGrid();
		var okButton = transform.Find("Overlay/Sphere");
		// The OK button's collider is re-enabled so it can be pressed again, and the button then
		// takes gamepad selection.
		okButton.GetComponent<BoxCollider>().enabled = true;
		PanelsController.Instance.GamepadController.SelectElement(okButton.GetComponent<GPSelectableElement>());
	}
    /// <summary>
    /// Lets UIGrid lay out its children, then puts back the grid's own x and y and forces z to 0.
    /// </summary>
    private void ResetGrid()
    {
        Transform g = grid.transform;
        Vector2 gridPos = new Vector2(g.localPosition.x, g.localPosition.y);
        grid.Reposition();
        g.localPosition = new Vector3(gridPos.x, gridPos.y, 0f);
    }

	public void Hide()
	{
		PlayTweens(UnShowRewardTweens);
		foreach(UITweener t in ShowRewardTweens)
		{
			t.enabled = false;
		}
	}

	/// <summary>
	/// Every time the panel opens, the idle tween is rewound and stopped.
	/// </summary>
	protected override void SDLPanel_OnOpen ()
	{
		IdleTween.ResetToBeginning();
		IdleTween.enabled = false;
	}
}
