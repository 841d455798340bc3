/*
 * Records gamepad presses in debug builds and fires a cheat when the last six presses match a
 * stored combination. Awake creates the key list and the cheat dictionary. Update appends at most
 * one key per frame and then calls CheckForCheats, which trims the list to a six-key window and
 * compares it with each Cheat. A match runs that cheat's delegate, which calls back into
 * UnlockNextLevel, Get_10_Hearts or Get_1000_Coins on this component, and then empties the list.
 */
using UnityEngine;
using System.Collections.Generic;

public class CheatController : MonoBehaviour {

	#region Variables
	/// <summary>
	/// CheckForCheats reads Combination[0] to Combination[5] of every cheat, so a shorter array
	/// throws an index error and entries past the sixth are never compared.
	/// </summary>
	public const int CombinationLength = 6;

	public CheatController Instance;
	public List<GPKey> KeyList;
	private Dictionary<string, Cheat> CheatDic;
	#endregion

	#region Enums
	public enum GPKey {
		Null,
		UP, 		// D-PAD
		DOWN, 		// D-PAD
		LEFT, 		// D-PAD
		RIGHT, 		// D-PAD
		A,
		B,
		X,
		Y,
		L1,
		R1,
		BACK
	}
	#endregion

	#region Classes
	public class Cheat {
		public GPKey[] Combination { get; private set; }
		EventDelegate TriggeredDelegate;

		public Cheat(GPKey[] combination, EventDelegate triggeredDelegate) {
			Combination = combination;
			TriggeredDelegate = triggeredDelegate;
		}

		/// <summary>
		/// Any exception from the delegate is caught and logged; CheckForCheats ignores the
		/// returned bool.
		/// </summary>
		public bool Trigger() {
			try {
				TriggeredDelegate.Execute();
				return true;
			} catch {
				Debug.LogError("Triggering cheat failed.");
				return false;
			}
		}
	}
	#endregion

	// Warning: The combinations needs to fit with "CombinationLength".
	public static GPKey[] Combination_UnlockNextLevel 	= { GPKey.L1, GPKey.R1, GPKey.UP, GPKey.DOWN, GPKey.LEFT, GPKey.RIGHT };
	public static GPKey[] Combination_10Hearts 			= { GPKey.R1, GPKey.R1, GPKey.L1, GPKey.L1, GPKey.UP, GPKey.DOWN };
	public static GPKey[] Combination_1000Coins 		= { GPKey.L1, GPKey.L1, GPKey.R1, GPKey.R1, GPKey.LEFT, GPKey.RIGHT };

	void Awake() {
		if (Instance == null) {
			Instance = this;
		}
		KeyList = new List<GPKey>();
		InitCheats();
	}

	void Update() {
		if (!Debug.isDebugBuild) return;

		// The else-if chain records at most one key per frame, from the first test that succeeds;
		// Null and BACK are never added.
		if (InputController.Up()) 										{ KeyList.Add(GPKey.UP); }
		else if (InputController.Down()) 								{ KeyList.Add(GPKey.DOWN); }
		else if (InputController.Left()) 								{ KeyList.Add(GPKey.LEFT); }
		else if (InputController.Right()) 								{ KeyList.Add(GPKey.RIGHT); }
		else if (InputController.LeftTriggerDown()) 					{ KeyList.Add(GPKey.L1); }
		else if (InputController.RightTriggerDown()) 					{ KeyList.Add(GPKey.R1); }
		else if (InputController.ButtonX()) 							{ KeyList.Add(GPKey.X); }
		else if (InputController.ButtonY()) 							{ KeyList.Add(GPKey.Y); }
		else if (InputController.JumpButtonUp(false)) 					{ KeyList.Add(GPKey.A); }
		else if (InputController.ButtonBack()) 							{ KeyList.Add(GPKey.B); }
		
		CheckForCheats();
	}

	#region Cheat triggers
	/// <summary>Initializes all cheats which should be available</summary>
	void InitCheats() {
		CheatDic = new Dictionary<string, Cheat>();
		// EventDelegate looks the method up by its name string on this component, so renaming a
		// cheat method means changing the string here; a repeated dictionary key would make Add
		// throw.
		CheatDic.Add("UnlockNextLevel", new Cheat(Combination_UnlockNextLevel,						new EventDelegate(this, "UnlockNextLevel")));
		CheatDic.Add("10 Hearts", 		new Cheat(Combination_10Hearts, 							new EventDelegate(this, "Get_10_Hearts")));
		CheatDic.Add("1000 Coins", 		new Cheat(Combination_1000Coins, 							new EventDelegate(this, "Get_1000_Coins")));
	}

	/// <summary>Check if the current input matches to one of the cheats</summary>
	void CheckForCheats() {
		if (KeyList.Count < CombinationLength) return;
		// Drops the oldest keys so only the last six remain: with the seven presses L1, L1, R1,
		// UP, DOWN, LEFT, RIGHT, the first L1 goes and the rest match Combination_UnlockNextLevel.
		while (KeyList.Count > CombinationLength) { KeyList.RemoveAt(0); }
		
		foreach (Cheat cheat in CheatDic.Values) {
			for (int i = 0; i < CombinationLength; i++) {
				// Compares key by key; the first mismatch breaks to the next cheat, and a match at
				// the sixth position fires this one.
				if (KeyList[i] == cheat.Combination[i]) {
					if (i == CombinationLength - 1) {
						cheat.Trigger();
						// This check runs every frame even without new input, so a matching window
						// left in place would fire again on the next frame.
						KeyList.Clear();
						Debug.Log("Triggered");
						return;
					}
				} else {
					break;
				}
			}
		}
	}
	#endregion

	/// <summary>Unlocks the selected level and all required levels</summary>
	void UnlockNextLevel() {
		if (GameController.Instance.sceneLoaded != GameController.Scenes.WorldMap) return;
		if (PanelsController.Instance.GamepadController.activeElement == null) return;
		if (PanelsController.Instance.GamepadController.activeElement.GetComponent<WorldMapAirport>() != null) return;
		
		int levelCode;

		// If the selected element has no WorldMapLevel, the level code comes from the world map's
		// active level.
		if (PanelsController.Instance.GamepadController.activeElement.GetComponent<WorldMapLevel>() == null) {
			levelCode = WorldMapController.Instance.GetActiveLevel().GetCode();
		} else {
			levelCode = PanelsController.Instance.GamepadController.activeElement.GetComponent<WorldMapLevel>().GetCode();
		}

		LevelSaveData level = GameController.Instance.GetLevelData(levelCode);

		// Sets priority.availability to false on each mission of the level before completing it
		// with three true flags.
		for (int i = 0; i < level.missions.Count; i++) {
			level.missions[i].priority.availability = false;
		}

		GameController.Instance.CompleteLevel(levelCode, new bool[] { true, true, true }, true);
		GameController.Instance.DoUnlockNextLevel(levelCode);
		WorldMapController.Instance.InitController();
	}

	/// <summary>Adds 10 hearts to the heart counter</summary>
	void Get_10_Hearts() {
		GameController.Instance.IncrementHearts(10);
		PanelsController.Instance.MenuHUD.UpdateHeartLabel(true);
	}

	/// <summary>Adds 1,000 Coins to the Coin counter</summary>
	void Get_1000_Coins() {
		GameController.Instance.IncrementPlayerCoins(1000);
		PanelsController.Instance.MenuHUD.UpdateCoinLabel();		
	}
}
