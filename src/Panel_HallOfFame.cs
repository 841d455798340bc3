/*
 * Fills the statistics screen from the saved hall-of-fame data each time the panel opens.
 * WriteHOFText looks up and caches the scroll view and its two NGUI labels, then builds both
 * labels row by row through WriteTitle and WriteLine. These two share lineCounter, so the text
 * column and the value column stay row-aligned and striped. SetFontSize sizes both labels from the
 * screen's aspect ratio and runs again every frame from Update, which also scrolls the view by
 * gamepad. Button_Back returns either to backstage or to the panel beneath, depending on the panel
 * stack.
 */
using UnityEngine;
using System;
using galrerel;

public class Panel_HallOfFame : Panel {
    protected UILabel HofText;
    protected UILabel HofValues;
    private UIScrollView sv;
    /// <summary>
    /// Stripe counter: WriteTitle sets it to 0 and each shown WriteLine adds one, so after every
    /// title the rows alternate, starting plain.
    /// </summary>
    private int lineCounter;
    protected UIScrollView activeView;
    protected bool blockScrolling;

    protected override void SDLPanel_OnOpen() {
        // VIEW FRAG
        GameController.Instance.TrackView("STATISTICS");

        GameController.Instance.SetState(GameController.GameState.Menu);
        GameController.Instance.SaveGameTime();
        WriteHOFText();
    }

    private void WriteHOFText() {
        // The save data is read fresh on every open; the three view lookups below run only on the
        // first call and are then cached in fields.
        HallOfFameSaveData hallOfFameSaveData = GameController.Instance.GetSaveDataContainer().hallOfFameSaveData;
        if (sv == null) {
            sv = transform.Find("Content/Scroll View").GetComponent<UIScrollView>();
        }
        if (HofText == null) {
            HofText = sv.transform.Find("Text").GetComponent<UILabel>();
        }
        if (HofValues == null) {
            HofValues = sv.transform.Find("Numbers").GetComponent<UILabel>();
        }
        SetFontSize();
        // Both labels are cleared here because WriteLine and WriteTitle only append.
        HofText.text = string.Empty;
        HofValues.text = string.Empty;
        // The time value is taken as seconds, and the widest unit that is not zero picks the
        // format: 125 s gives "02m 05s", 3725 s (1 h 2 min 5 s) gives "01h 02m", and 90061 s gives
        // "01d 01h 01m". Seconds show only below one hour.
        TimeSpan ts = TimeSpan.FromSeconds(hallOfFameSaveData.time);
        string txt_time = string.Empty;
        if (ts.Days != 0) {
            txt_time = string.Format("{0:D2}d {1:D2}h {2:D2}m", ts.Days, ts.Hours, ts.Minutes);
        }
        else if (ts.Hours != 0) {
            txt_time = string.Format("{0:D2}h {1:D2}m", ts.Hours, ts.Minutes);
        }
        else {
            txt_time = string.Format("{0:D2}m {1:D2}s", ts.Minutes, ts.Seconds);
        }

        // Each WriteLine call appends one row to both labels, so text and value are always written
        // together. The WriteLine with empty strings and hideIfNull false adds the blank spacer
        // row between sections.
        WriteTitle(Language.Get("T_STATISTICS_TITLE_1"));
        WriteLine(Language.Get("T_STATISTICS_1"), txt_time, false);
        WriteLine(Language.Get("T_STATISTICS_2"), hallOfFameSaveData.game[0].ToString(), false);
        WriteLine(Language.Get("T_STATISTICS_3"), hallOfFameSaveData.game[1].ToString(), false);
        WriteLine(Language.Get("T_STATISTICS_70"), hallOfFameSaveData.game[2].ToString(), false);
        WriteLine(Language.Get("T_STATISTICS_69"), hallOfFameSaveData.game[3].ToString(), false);
        WriteLine(string.Empty, string.Empty, false);

        WriteTitle(Language.Get("T_STATISTICS_TITLE_2"));
        // Distances are floored before ToString, so 12.7 shows as "12", and anything below 1
        // becomes "0", which hides rows passing true. Array indices do not follow display order
        // (5, 6 and 7 come before 4, and the last row reads records[1]), so a row's key and index
        // must be changed together.
        WriteLine(Language.Get("T_STATISTICS_4"), Mathf.Floor(hallOfFameSaveData.distance[0]).ToString(), false, "m");
        WriteLine(Language.Get("T_STATISTICS_6"), Mathf.Floor(hallOfFameSaveData.distance[1]).ToString(), true, "m");
        WriteLine(Language.Get("T_STATISTICS_7"), Mathf.Floor(hallOfFameSaveData.distance[2]).ToString(), true, "m");
        WriteLine(Language.Get("T_STATISTICS_8"), Mathf.Floor(hallOfFameSaveData.distance[3]).ToString(), true, "m");
        WriteLine(Language.Get("T_STATISTICS_11"), Mathf.Floor(hallOfFameSaveData.distance[5]).ToString(), true, "m");
        WriteLine(Language.Get("T_STATISTICS_12"), Mathf.Floor(hallOfFameSaveData.distance[6]).ToString(), true, "m");
        WriteLine(Language.Get("T_STATISTICS_62"), Mathf.Floor(hallOfFameSaveData.distance[7]).ToString(), true, "m");
        WriteLine(Language.Get("T_STATISTICS_9"), Mathf.Floor(hallOfFameSaveData.distance[4]).ToString(), true, "m");
        WriteLine(Language.Get("T_STATISTICS_10"), Mathf.Floor(hallOfFameSaveData.records[1]).ToString(), true, "m");
        WriteLine(string.Empty, string.Empty, false);

        WriteTitle(Language.Get("T_STATISTICS_TITLE_3"));
        WriteLine(Language.Get("T_STATISTICS_13"), hallOfFameSaveData.collection[0].ToString(), false);
        WriteLine(Language.Get("T_STATISTICS_14"), hallOfFameSaveData.collection[1].ToString(), true);
        WriteLine(Language.Get("T_STATISTICS_15"), hallOfFameSaveData.collection[2].ToString(), true);
        WriteLine(Language.Get("T_STATISTICS_16"), hallOfFameSaveData.collection[3].ToString(), true);
        WriteLine(Language.Get("T_STATISTICS_17"), hallOfFameSaveData.collection[4].ToString(), true);
        WriteLine(Language.Get("T_STATISTICS_18"), hallOfFameSaveData.collection[5].ToString(), false);
        WriteLine(Language.Get("T_STATISTICS_63"), hallOfFameSaveData.collection[6].ToString(), true);
        WriteLine(string.Empty, string.Empty, false);

        WriteTitle(Language.Get("T_STATISTICS_TITLE_4"));
        // The collision array is split across two sections: indices 3 to 6 here and 0 to 2 under
        // the next title.
        WriteLine(Language.Get("T_STATISTICS_22"), hallOfFameSaveData.collision[3].ToString(), false);
        WriteLine(Language.Get("T_STATISTICS_23"), hallOfFameSaveData.collision[4].ToString(), true);
        WriteLine(Language.Get("T_STATISTICS_72"), hallOfFameSaveData.collision[5].ToString(), true);
        WriteLine(Language.Get("T_STATISTICS_73"), hallOfFameSaveData.collision[6].ToString(), true);
        WriteLine(string.Empty, string.Empty, false);

        WriteTitle(Language.Get("T_STATISTICS_TITLE_5"));
        WriteLine(Language.Get("T_STATISTICS_19"), hallOfFameSaveData.collision[0].ToString(), false);
        WriteLine(Language.Get("T_STATISTICS_20"), hallOfFameSaveData.collision[1].ToString(), false);
        WriteLine(Language.Get("T_STATISTICS_21"), hallOfFameSaveData.collision[2].ToString(), false);
        WriteLine(Language.Get("T_STATISTICS_24"), hallOfFameSaveData.death[0].ToString(), true);
        WriteLine(Language.Get("T_STATISTICS_25"), hallOfFameSaveData.death[1].ToString(), true);
        WriteLine(Language.Get("T_STATISTICS_26"), hallOfFameSaveData.death[2].ToString(), true);
        WriteLine(string.Empty, string.Empty, false);

        WriteTitle(Language.Get("T_STATISTICS_TITLE_7"));
        WriteLine(Language.Get("T_STATISTICS_30"), hallOfFameSaveData.dodged[0].ToString(), false);
        WriteLine(Language.Get("T_STATISTICS_31"), hallOfFameSaveData.dodged[1].ToString(), true);
        WriteLine(Language.Get("T_STATISTICS_32"), hallOfFameSaveData.dodged[2].ToString(), true);
        WriteLine(Language.Get("T_STATISTICS_33"), hallOfFameSaveData.dodged[3].ToString(), true);
        WriteLine(Language.Get("T_STATISTICS_34"), hallOfFameSaveData.dodged[4].ToString(), true);
        WriteLine(Language.Get("T_STATISTICS_35"), hallOfFameSaveData.dodged[5].ToString(), true);
        WriteLine(Language.Get("T_STATISTICS_71"), hallOfFameSaveData.dodged[6].ToString(), true);
        WriteLine(Language.Get("T_STATISTICS_74"), hallOfFameSaveData.dodged[7].ToString(), true);
        WriteLine(Language.Get("T_STATISTICS_75"), hallOfFameSaveData.dodged[8].ToString(), true);
        WriteLine(string.Empty, string.Empty, false);

        WriteTitle(Language.Get("T_STATISTICS_TITLE_8"));
        WriteLine(Language.Get("T_STATISTICS_66"), hallOfFameSaveData.minigame[0].ToString(), false);
        WriteLine(Language.Get("T_STATISTICS_68"), hallOfFameSaveData.minigame[1].ToString(), false);
        // ResetPosition returns the view to its start after the text changed. The private
        // RestrictWithinBounds then runs through Invoke after Time.deltaTime seconds, about one
        // frame later. Invoke finds the method by its name string, so renaming it loses the call
        // without a compile error.
        sv.ResetPosition();
        Invoke("RestrictWithinBounds", Time.deltaTime);
        if (GameController.Instance.UseAdjustedMenu()) {
            HofValues.leftAnchor.absolute = -302;
        }
    }

    //Writes a Line of Text onto the Hall of fame screen
    //Text = text on the left side, Value = Value on the right side, hideIfNull = Don't display the Line if value is empty or 0
    private void WriteLine(string text, string value, bool hideIfNull, string postfix = "") {

        // A hidden row adds nothing in release builds; debug builds still write it, wrapped in its
        // own color tag. Either way it returns before lineCounter changes, so hidden rows do not
        // shift the stripes. Only the exact string "0" counts as zero.
        if (hideIfNull && (string.IsNullOrEmpty(value) || value == "0"))
        {
            if (Debug.isDebugBuild)
            {
                HofText.text += "[505050]" + text + "[-]\n";
                HofValues.text += "[505050]" + value + postfix + "[-]\n";
            }
            return;
        }  

        // After a title the counter runs 1, 2, 3, so every second row is wrapped in an NGUI color
        // tag closed by "[-]".
        lineCounter++;
        if (lineCounter % 2 == 0) {
            HofText.text += "[989898]" + text + "[-]" + "\n";
            HofValues.text += "[989898]" + value + postfix + "[-]" + "\n";
        }
        else {
            HofText.text += text + "\n";
            HofValues.text += value + postfix + "\n";
        }
    }

    //Writes a Title Line of Text onto the Hall of Fame Screen
    //its the same as writeline, but uses gold colors and resets the line counter
    private void WriteTitle(string text) {
        lineCounter = 0;
        // A title takes two lines in the text label, so the value label gets two newlines to keep
        // the columns aligned.
        HofText.text += "[ECB41C]" + text + "[-]" + "\n\n";
        HofValues.text += "\n\n";
    }

    /// <summary>
    /// Passing true makes NGUI snap the content inside the panel at once rather than spring it.
    /// </summary>
    private void RestrictWithinBounds() {
        sv.RestrictWithinBounds(true);
    }

    protected void SetDefaultPosition() {
        if (activeView != null) {
            activeView.ResetPosition();
        }
    }

    protected virtual void SetFontSize() {
        // Size grows with the square of the aspect ratio, rounded to one decimal. At 1920x1080,
        // 1.78 rounds to 1.8, and 1.8² × 16 = 51.84, ceiled to 52. A portrait 1080x1920 rounds to
        // 0.6 and gives 6, which is clamped up to 25.
        double scaleRes = Math.Round((float)Screen.width / (float)Screen.height, 1);
        int fontsize = Mathf.Clamp(Mathf.CeilToInt(Mathf.Pow((float)scaleRes, 2) * 16), 25, 65);
        HofValues.fontSize = fontsize;
        HofText.fontSize = fontsize;
        // The additions below start from the freshly assigned base each call, so the per-frame
        // calls from Update do not build up.
        if (Utilities.isAsianLanguage()) {
            HofText.fontSize += 20;
            HofValues.fontSize += 20;
        }
        if (!GameController.Instance.GetAdsAway()) {
            // Without ads removed, the aspect ratio raised to 2.5 is added as well. At 1920x1080
            // that is about 4.21, rounded to 4, so 52 becomes 66.
            int adOmittion = Mathf.RoundToInt(Mathf.Pow(((float)Screen.width / (float)Screen.height), 2.5f));
            HofText.fontSize += 10 + adOmittion;
            HofValues.fontSize += 10 + adOmittion;
        }
    }

    public override void Back() {
        Button_Back();
    }

    private void Update() {
        if (InputController.useGamepad) {
            ScrollWithGamepad();
        }
        SetFontSize();
    }

    //Checks whether back was pressed from Menu or Backstage
    public void Button_Back() {
        // Count - 2 is the panel beneath this one while it is on top, so the stack needs at least
        // two entries or the index is out of range.
        if (PanelsController.Instance.PanelStack[PanelsController.Instance.PanelStack.Count - 2] == PanelsController.Instance.Backstage) {
            PanelsController.Instance.FadeToBackstage(this, Color.black, Panel_Backstage.TransitionTarget.Halloffame, 0);
        }
        else {
            PanelsController.Instance.FadeClosePanel(this, Color.black, 0);
        }
    }

    //open Options panel
    public void Button_Options() {
        PanelsController.Instance.OpenPanel(PanelsController.Instance.OptionsInMenu, true, 0f);
    }

    //open InApp panel
    public void Button_InApp() {
        PanelsController.Instance.FadeToPanel(this, PanelsController.Instance.InApp, Color.black, true, 0f);
    }

    //scroll view depending on how far the joystick is pushed
    private void ScrollWithGamepad() {
        if (InputController.IsUp()) {
            ScrollUp();
        }
        else if (InputController.IsDown()) {
            ScrollDown();
        }
    }

    //scroll the view depending on the left stick input
    public void ScrollDown() {
        // This local lookup shadows the cached sv field, so scrolling works even before
        // WriteHOFText has run.
        UIScrollView sv = transform.Find("Content/Scroll View").GetComponent<UIScrollView>();
        // The D-pad gives full speed: Mathf.Pow(1, 2.5f) is 1, so the view moves 25 units per
        // frame. The stick scales by |y|^2.5, so half deflection moves about 25 × 0.177 ≈ 4.4
        // units, and small pushes scroll slowly.
        if (InControl.InputManager.ActiveDevice.DPadDown.IsPressed) {
            sv.MoveRelative(new Vector3(0, 25 * Mathf.Pow(1, 2.5f), 0));
        }
        else {
            sv.MoveRelative(new Vector3(0, 25 * Mathf.Pow(Mathf.Abs((float)InControl.InputManager.ActiveDevice.LeftStickY), 2.5f), 0));
        }
        // Passing false lets NGUI spring the content back instead of snapping when a move passes
        // the edge.
        sv.RestrictWithinBounds(false);
    }

    //scroll the view depending on the left stick input
    public void ScrollUp() {
        UIScrollView sv = transform.Find("Content/Scroll View").GetComponent<UIScrollView>();
        if (InControl.InputManager.ActiveDevice.DPadUp.IsPressed) {
            // This mirrors ScrollDown with negative offsets, which move the content the other way.
            sv.MoveRelative(new Vector3(0, -25 * Mathf.Pow(1, 2.5f), 0));
        }
        else {
            sv.MoveRelative(new Vector3(0, -25 * Mathf.Pow(Mathf.Abs((float)InControl.InputManager.ActiveDevice.LeftStickY), 2.5f), 0));
        }
        sv.GetComponent<UIScrollView>().RestrictWithinBounds(false);
    }
}
