/*
 * Runs a step-by-step tutorial overlay in which each hint shows three checkmarks that callers tick
 * through CheckStep, and a countdown in Update moves on to the next hint once all three are
 * ticked. Opening the panel shows an intro text, hides the HUD meter and time counters, and leaves
 * the checkmarks hidden. StartTutorialRoutine must be called next; it shows the first hint and
 * starts a 2.5 second timer. Past the last hint, Finish brings back the HUD counter for the level
 * type, clears the text and shrinks the panel away before closing it.
 */
using UnityEngine;
using System.Collections;
 

public class Panel_Tutorial : Panel {

	
	/// <summary>
	/// Looked up on first open under Description/Check1 to Check3; every loop in this class assumes
	/// exactly three entries.
	/// </summary>
	UISprite[] checkmarks = null;
	UILabel description = null;
	[SerializeField]
	GameObject gpDescription;
	UILabel gpDescriptionLeft;
	UILabel gpDescriptionRight;

	/// <summary>
	/// Ticks earned on the current hint, from 0 to 3; CheckStep ignores further calls once it
	/// reaches 3.
	/// </summary>
	int index = 0;
	/// <summary>
	/// Current hint number: -1 after opening, 0 for the coins hint, then 1, 3 and 4, because hint 2
	/// is skipped when advancing.
	/// </summary>
	int textIndex = 0;

	/// <summary>
	/// Element 0 is the unticked sprite and element 1 the ticked one.
	/// </summary>
	private string[] checkmarkSprites = {"spr_MissonDoneBg01", "spr_MissionDone01"};
	/// <summary>The number of the last hint text.</summary>
	private const int lastText = 4;

	GameObject metersCounter;
	GameObject timeCounter;
	

	/// <summary>
	/// Seconds until the next hint; any value at or below zero means no advance is pending, so
	/// opening sets -1 to cancel a timer left from a previous run.
	/// </summary>
	float counter = 0f;

	[SerializeField] UITweener newContent;
	[SerializeField] TweenScale tweenScale;

	public void Hide() {
		GetComponent<UIPanel>().alpha = 0f;
    }

    public void UnHide() {
        GetComponent<UIPanel>().alpha = 1f;
    }

	protected override void SDLPanel_OnOpen() {
        GetComponent<UIPanel>().alpha = 1f;
		if (checkmarks == null) {
			checkmarks = new UISprite[3];
			for (int i = 0; i < 3; i ++) {
				checkmarks[i] = transform.Find("Description/Check" + (i+1)).GetComponent<UISprite>();
			}
		}

        if (description == null) {
            description = transform.Find("Description").GetComponent<UILabel>();
		}

        if (gpDescriptionLeft == null) {
            gpDescriptionLeft = gpDescription.transform.FindChild("LabelLeft").GetComponent<UILabel>();
            gpDescriptionRight = gpDescription.transform.FindChild("LabelRight").GetComponent<UILabel>();
        }

        // The increment in StartTutorialRoutine then lands on hint 0.
        textIndex = -1;
		if (!GameController.Instance.GetLevelData(GameController.Instance.CurrentLevel.code).completed) {
			description.text = galrerel.Language.Get ("T_TUTORIAL_TEXT_REACH_TOURBUS_1");
		} else {
			description.text = galrerel.Language.Get ("T_TUTORIAL_TEXT_REACH_TOURBUS_2");
		}
		counter = -1;
		// Clears and hides the checkmarks without advancing, since the intro text has nothing to
		// tick.
		ResetCheckMark (false);

		if (metersCounter == null) {
			metersCounter = PanelsController.Instance.HudPanel.transform.Find ("Counter_Meters").gameObject;
		}

		if (metersCounter != null) {
			metersCounter.SetActive(false);
		}

		if (timeCounter == null) {
			timeCounter = PanelsController.Instance.HudPanel.transform.Find ("Counter_Time").gameObject;
		}

        if (timeCounter != null) {
            timeCounter.SetActive(false);
        }

        // Undoes the horizontal squash that CloseCoroutine left when the panel last closed.
        transform.localScale = Vector3.one;
    }

	public void StartTutorialRoutine() {
		textIndex ++;
		newContent.ResetToBeginning ();
		newContent.PlayForward ();
		
		if (description == null) {
			description = transform.Find("Description").GetComponent<UILabel>();
		}
        RefreshDescription();
		// After 2.5 seconds Update calls ResetCheckMark, which moves from hint 0 to hint 1 and
		// shows the checkmarks.
		counter = 2.5f;
	}

	void Update() {
		if (counter > 0) {
			counter -= Time.deltaTime;
			if (counter <= 0) {
				ResetCheckMark();
			}
		}
	}

	public void IncrementCheckMark() {
		checkmarks [index].spriteName = checkmarkSprites[1];
		index ++;
	}
	
	/// <summary>
	/// Ticks off the hint shown when the move is its own; the third tick advances to the next hint
	/// after a short pause, and the tutorial ends after the last.
	/// </summary>
	public void CheckStep(int step) {
		// A step meant for another hint, or one arriving after all three ticks, is ignored.
		if (step != textIndex || index >= 3) {
			return;
		}
		IncrementCheckMark();
		if (index == 3) {
			// One second later Update advances to the next hint.
			counter = 1f;
		}
	}

	public void ResetCheckMark(bool advanceTutorial = true) {
		index = 0;
		for (int i = 0; i < 3; i ++) {
			checkmarks [i].spriteName = checkmarkSprites[0];
		}
		ToggleCheckMarks (advanceTutorial);

		if (advanceTutorial) {
			textIndex ++;
            // Hint 2 is never shown, because from 1 the index goes straight to 3. Example: 1 → 3 →
            // 4 → 5, and 5 exceeds lastText, so Finish runs instead of showing a text.
            if(textIndex == 2) {
                textIndex ++;
            }
			if (textIndex > lastText) {
				Finish();
				return;
			}
			newContent.ResetToBeginning ();
			newContent.PlayForward ();
			RefreshDescription();
		}
	}

	private void ToggleCheckMarks(bool enable) {
		for (int i = 0; i < 3; i ++) {
			checkmarks[i].enabled = enable;
		}
	}



	public void Finish(float closeTime = 2.75f) {
		// show meters & time counter again
		SetMetersCount (true);
		SetTimeCount (true);

		ToggleCheckMarks (false);
		description.text = string.Empty;
		// close panel
		base.StartCoroutine(CloseCoroutine(closeTime));
	}

	public void SetMetersCount(bool set) {
		// Endless levels use the meter counter and other levels the time counter, so only the
		// matching one is switched.
		if (GameController.Instance.IsEndlessLevel()) {
			metersCounter.SetActive(set);
		}
	}

	public void SetTimeCount(bool set) {
		if (!GameController.Instance.IsEndlessLevel()) {
			timeCounter.SetActive(set);
		}
	}

    IEnumerator CloseCoroutine(float time) {
        yield return new WaitForSeconds(time);

        float scale = 1f;
        while (scale > 0f) {
            // At 4 units per second the shrink lasts a quarter second, and the sine eases the
            // width from full to zero.
            scale -= Time.deltaTime * 4f;
            if (scale < 0f) {
                scale = 0f;
            }
            float factor = Mathf.Sin(scale * Mathf.PI / 2);
            transform.localScale = new Vector3(factor, 1f, 1f);
            yield return null;
        }
        PanelsController.Instance.ClosePanel(this);
    }

    public void RefreshDescription() {
        if (TutorialController.Instance.IsActive()) {
            // With a gamepad on hint 1, the plain label is swapped for a group of two labels
            // placed around a button icon.
            description.enabled = !(InputController.useGamepad && textIndex == 1);
            gpDescription.SetActive(InputController.useGamepad && textIndex == 1);
            if (InputController.useGamepad && textIndex == 1) {
                description.text = galrerel.Language.Get("T_TUTORIAL_CONTROLLER_JUMP");
                // The localized text is split around its brace placeholder. The part before "{"
                // goes to the left label, the part after "}" (less its final character) goes to
                // the right label, and the A-button sprite for the current profile fills the gap.
                gpDescriptionLeft.text = description.text.Substring(0, description.text.IndexOf("{"));
                gpDescriptionRight.text = description.text.Substring(description.text.IndexOf("}") + 1, (description.text.Length) - (description.text.IndexOf("}") + 2));
                gpDescription.transform.FindChild("GPIcon").GetComponent<UISprite>().spriteName = GPIcon.GetSpriteNameForProfile(GPIcon.ButtonType.A);
            }
            else if (textIndex > 0) {
                // Example: hint 3 reads the key T_TUTORIAL_TEXT_3.
                description.text = galrerel.Language.Get("T_TUTORIAL_TEXT_" + (textIndex));
            }
            else {
                description.text = galrerel.Language.Get("T_TUTORIAL_TEXT_COINS");
            }
        }
	}



	// BACKBUTTON:
	public override void Back() {

	}

}
