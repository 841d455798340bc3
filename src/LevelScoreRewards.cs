/*
 * Shows one mission reward (coins, hearts, item, powerup or mini-game) on an overlay and can fly
 * it to a target before crediting it to GameController. Init must run first: it finds the overlay,
 * grid, five reward icons and cross tweens by child path, and the other methods use those
 * references. ShowReward sets the Show state with a delay. Update counts it down on NGUI's
 * RealTime and steps Show, Fly, ApplyReward, Idle, with each step arming the timer for the next.
 * SetRewardVisible only displays a reward, with no flight or crediting.
 */
using UnityEngine;

public class LevelScoreRewards : MonoBehaviour {
	private enum States
	{
		Idle,
		Show,
		Fly,
		ApplyReward,
	}
	/// <summary>
	/// rewardAmount is a count for Hearts and Coins, a powerup index for Powerup and
	/// comma-separated item ids for Item; Minigame ignores it.
	/// </summary>
	public  struct RewardStruct
	{
		public MissionRewardTypes 	rewardType;
		public string 				rewardAmount;
		public Vector3 				flyDestination;
	}
	private States 					state;
	private Transform 				myTransform;
	private Transform 				overlay;
	private Transform				gridTransform;
	private UITweener 				Cross1, Cross2;

	private GameObject				Coins;
	private GameObject				Hearts;
	private GameObject				Item;
	private GameObject				Powerup;
	private GameObject				Minigame;

	private Vector3					rewardOrigPosition;
	private Vector3 				destination;
	private float 					rewardTimer;
	/// <summary>
	/// Lets Init be called repeatedly while the lookups run only once.
	/// </summary>
	private bool					init = false;
	private TweenAlpha 				alpheTween;

	private RewardStruct 			rewardStruct;

	public void Init()
	{
		if(!init)
		{
			state = States.Idle;
			rewardTimer = 0;
			myTransform = transform;
			overlay = myTransform.Find("Overlay");
			gridTransform = overlay.Find ("Grid");

			Coins = gridTransform.Find ("Coins").gameObject;
			Hearts = gridTransform.Find ("Hearts").gameObject;
			Item = gridTransform.Find ("Item").gameObject;
			Powerup = gridTransform.Find ("Powerup").gameObject;
			Minigame = gridTransform.Find ("Minigame").gameObject;

			Cross1 = overlay.Find ("Cross/1").transform.GetComponent<TweenFillAmount>();
			Cross2 = overlay.Find ("Cross/2").transform.GetComponent<TweenFillAmount>();

			// Saved so each display can put the grid back after the fly tween has moved it.
			rewardOrigPosition = gridTransform.localPosition;
			overlay.gameObject.SetActive (false);

			alpheTween = GetComponent<TweenAlpha>();
			init = true;
		}
	}
	void Update () 
	{
		// Runs while a reward is under way, so ShowReward with delay 0 shows it on the next frame;
		// after ApplyReward the state is Idle and nothing runs.
		if(state != States.Idle)
		{
			rewardTimer -= RealTime.deltaTime;
			if(rewardTimer <= 0)
			{
				switch(state)
				{
					case States.Show:
						{
							overlay.gameObject.SetActive(true);
							transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
							gridTransform.localPosition = rewardOrigPosition;
							gridTransform.localScale = Vector3.one;
							SetCorrectReward();
							alpheTween.ResetToBeginning();
							alpheTween.PlayForward();

							state = States.Fly;
							// The flight starts 0.55 s after the reward appears.
							rewardTimer = 0.55f;					
						}
						break;
					case States.Fly:
						{
							TweenPosition tween 	= gridTransform.GetComponent<TweenPosition>();
							// Moves from the grid's current world position to the destination in
							// world space over 0.75 s.
							tween.from		 		= gridTransform.position;
							tween.to		 		= destination;
							tween.duration 			= 0.75f;
							tween.worldSpace 		= true;

							Hover(false);

							tween.ResetToBeginning();
							tween.PlayForward();

							TweenScale tweenScale 	= gridTransform.GetComponent<TweenScale>();
							tweenScale.from 		= gridTransform.localScale;
							tweenScale.to		    = Vector3.zero;
							tweenScale.delay 		= 0.2f;
							// Shrinking starts 0.2 s in and lasts 0.55 s, so it ends with the
							// movement at 0.75 s.
							tweenScale.duration 	= tween.duration-tweenScale.delay;
					
							tweenScale.ResetToBeginning();
							tweenScale.PlayForward();

							state 		= States.ApplyReward;
							// The reward is credited at 0.65 s, 0.1 s before the movement ends.
							rewardTimer = tween.duration-0.1f;					
						}
						break;
					case States.ApplyReward:
						ApplyReward();
						state = States.Idle;
						break;
					case States.Idle:
						break;
				}
			}
		}
	}

	/// <summary>
	/// Turns on only the icon for the reward type, with the amount as label text for Hearts and
	/// Coins and an empty label otherwise; other icons are left as callers set them.
	/// </summary>
	private void SetCorrectReward()
	{
		switch(rewardStruct.rewardType)
		{
			case MissionRewardTypes.Item: 
				Item.SetActive(true);
				Item.transform.FindChild("Label").GetComponent<UILabel>().text = string.Empty;
				break; 
			case MissionRewardTypes.Powerup:
				Powerup.SetActive(true);
				Powerup.transform.FindChild("Label").GetComponent<UILabel>().text = string.Empty;
				break;
			case MissionRewardTypes.Minigame:
				Minigame.SetActive(true);
				Minigame.transform.FindChild("Label").GetComponent<UILabel>().text = string.Empty;
				break;

			case MissionRewardTypes.Hearts:
				Hearts.SetActive(true);
				Hearts.transform.FindChild("Label").GetComponent<UILabel>().text = rewardStruct.rewardAmount.ToString();
				break;
			case MissionRewardTypes.Coins:
				Coins.SetActive(true);
				Coins.transform.FindChild("Label").GetComponent<UILabel>().text = rewardStruct.rewardAmount.ToString();
				break;
		}
		gridTransform.GetComponent<UIGrid>().Reposition();
	}

	private void ApplyReward()
	{
		switch(rewardStruct.rewardType)
		{
			case MissionRewardTypes.Minigame:
				GameController.Instance.IncrementFreeMinigames(1);
				break;
				
			case MissionRewardTypes.Powerup:
				// The amount is parsed as a powerup index and mapped to an Upgradeable; int.Parse
				// throws on text that is not a number.
				GameController.Instance.SetPowerupUpgradeLevel(GetGCUpgradeableEnum(int.Parse(rewardStruct.rewardAmount)), -1);
				break;
				
			case MissionRewardTypes.Item:
				// Each id is added and sends its own notification; "3,7" adds items 3 and 7 and
				// sends two.
				string[] items = rewardStruct.rewardAmount.Split (',');
				for(int i = 0 ; i < items.Length ; i++)
				{
					GameController.Instance.AddShoppedItem(int.Parse(items[i]),ShopItemState.New);
					HOFController.instance.SendInfo( new HOFInfo.HOFGameInfo(HOFInfo.HOFGameInfo.Target.ItemsUnlocked));
				}
				break;

			case MissionRewardTypes.Hearts:
				GameController.Instance.IncrementHearts(int.Parse(rewardStruct.rewardAmount));
				if(PanelsController.Instance.MenuHUD != null)
				{
					PanelsController.Instance.MenuHUD.UpdateHeartLabel(true);
				}
				break;
			case MissionRewardTypes.Coins:
				int coins = int.Parse(rewardStruct.rewardAmount);
				GameController.Instance.IncrementPlayerCoins(coins);
				if(PanelsController.Instance.MenuHUD != null)
				{
					// Counting starts from the total before the reward: with 100 coins and a
					// reward of 50 the total becomes 150, and counting starts at 100.
					PanelsController.Instance.MenuHUD.StartCounting(GameController.Instance.GetPlayerCoins()-coins);
				}
				break;
		}
	}

	/// <summary>
	/// Index values without a match map to Upgradeable.NULL.
	/// </summary>
	private GameController.Upgradeable GetGCUpgradeableEnum(int powerup)
	{
		switch(powerup)
		{
			case (int)StateSwitcher.PowerUps.Balloon: return GameController.Upgradeable.Balloon;
			case (int)StateSwitcher.PowerUps.Boat: return GameController.Upgradeable.Boat;
			case (int)StateSwitcher.PowerUps.Boost: return GameController.Upgradeable.Boost;
			case (int)StateSwitcher.PowerUps.Stone: return GameController.Upgradeable.Stone;
			case (int)StateSwitcher.PowerUps.Surf: return GameController.Upgradeable.Surf;
			case (int)StateSwitcher.PowerUps.DoubleCoin: return GameController.Upgradeable.DoubleCoin;
			case (int)StateSwitcher.PowerUps.Magnet: return GameController.Upgradeable.Magnet;
			default: return GameController.Upgradeable.NULL;
		}
	}

	public void SetAlpha(float alpha)
	{
		Coins.GetComponent<UISprite>().alpha = alpha;
		Hearts.GetComponent<UISprite>().alpha = alpha;
		Item.GetComponent<UISprite>().alpha = alpha;
		Powerup.GetComponent<UISprite>().alpha = alpha;
		Minigame.GetComponent<UISprite>().alpha = alpha;
	}


	/// <summary>
	/// Shows the reward at once without touching state, so nothing flies and nothing is credited.
	/// </summary>
	public void SetRewardVisible(RewardStruct rewardStruct)
	{
		gameObject.SetActive (true);

		SetAlpha(1);
		overlay.gameObject.SetActive(true);
		this.rewardStruct 			= rewardStruct;
		gridTransform.localPosition = rewardOrigPosition;
		gridTransform.localScale 	= Vector3.one;
	
		Coins.SetActive(false);
		Hearts.SetActive(false);
		Item.SetActive(false);
		Powerup.SetActive(false);
		Minigame.SetActive(false);
		SetCorrectReward();
		
	}
	public void Hover(bool hover)
	{
		overlay.GetComponent<TweenPosition>().enabled = hover;
	}

	public void CrossReward()
	{
	}

	/// <summary>
	/// Hides the cross parent and rewinds both fill tweens.
	/// </summary>
	public void ResetCross()
	{
		Cross1.transform.parent.gameObject.SetActive(false);
		Cross1.ResetToBeginning();
		Cross2.ResetToBeginning();
	}
	/// <summary>
	/// Hides every icon; the Show step activates the right one after delay seconds of real time.
	/// </summary>
	public void ShowReward(RewardStruct rewardStruct, float delay)
	{
		gameObject.SetActive(true);

		this.rewardStruct = rewardStruct;
		destination 	  = rewardStruct.flyDestination;

		Coins.SetActive(false);
		Hearts.SetActive(false);
		Item.SetActive(false);
		Powerup.SetActive(false);
		Minigame.SetActive(false);

		state 		= States.Show;
		rewardTimer = delay;
	}
}
