/*
 * Results screen shown after a run, moving through the ScoreState stages. Opening stops scrolling,
 * reads the old highscore before the new one is saved, tracks the run's results and sizes the
 * meter count-up from the distance. On the first open frame Update starts counting the distance
 * label up along a curve. After that come the highscore plate swap, the coin fly-out, the reward
 * panel and finally the side bars. Setstate starts each stage's work, and the public Finished
 * methods advance only from their own stage. Closing removes the confetti and rewinds the tweens.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using UnityEngine;

public class Panel_Score : Panel 
{
    //FLAGS
    private float oldHighscore;
    private float endDistance;
    /// <summary>
    /// counter runs in seconds toward time, the count-up duration set on open; it starts at -0.5.
    /// </summary>
    private float counter;
    private float time;
    private bool hasCrackedHighscore;
    private bool soundStarted;
    /// <summary>
    /// Last meter value shown, so the tick sound plays only when the number changes.
    /// </summary>
    private int oldIntdistance;
    private float lastTimeCountSoundTriggered;
    /// <summary>
    /// True from opening until SpawnButtons; while it is true, enabling the panel again does not
    /// reopen the side bars.
    /// </summary>
    public bool isPlaying;

    public enum ScoreState
    {
        Intro, 
        CountMeters, 
        ReplaceHighscore,
        CountCoins, 
        Reward, 
        Finished}
    public ScoreState scoreState;
    
    //VISUALS
    private UILabel collectedCoins;
    [SerializeField]
    UITweener CountUpMetersTween;
    [SerializeField]
    public Transform coinbar;
    [SerializeField]
    UITweener IdleMeters;
    private UILabel MetersLabel;
    [SerializeField]
    ShowBuyableCount backstageCounter;
    [SerializeField]
    GPSelectableElement middleButton;
    private GameObject ConfettiEmitter;
    private Transform HighscorePlateNew;
    [SerializeField]
    List<UITweener> HighscorePlateNewTweens;
    private Transform HighscorePlateOld;
    [SerializeField]
    List<UITweener> HighscorePlateOldTweens;
    private bool skippedHighscore;
    private Transform newHighscore;
    [SerializeField]
    UITweener newHighscoreLabelIntro;
    [SerializeField]
    UITweener newHighscoreLabelIdle;
    [SerializeField]
    AnimationCurve curve;
    [SerializeField]
    UITweener RestartbuttonTween;
    [SerializeField]
    UITweener BackstagebuttonTween;

    private void Update()
    {
        //FIRST UPDATE
        if (currentState == SDLPanels.PanelState.Open)
        {
            // On the first open frame in Intro, gamepad focus moves to the default button and
            // meter counting begins.
            if (currentState == SDLPanels.PanelState.Open && scoreState == ScoreState.Intro)
            {
                PanelsController.Instance.GamepadController.SelectElement(DefaultSelectedButton);
                PanelsController.Instance.GamepadController.RefreshHighlight();
                Setstate(ScoreState.CountMeters);
            }

            // Only the meter stage needs a per-frame update; the other stages run on tweens,
            // invokes and a coroutine.
            switch (scoreState)
            {
                case ScoreState.CountMeters:
                    Update_CountMeters();
                    break;
            }
        }
    }

    public void Setstate(ScoreState state)
    {
        // Setting the current state again does nothing, so a stage's start work never runs twice
        // in a row.
        if (scoreState == state)
        {
            return;
        }
        scoreState = state;

        switch (scoreState)
        {
            case ScoreState.CountMeters:
                StartCountingMeters();
                break;
            case ScoreState.ReplaceHighscore:
                ReplaceHighscoreSign();
                break;
            case ScoreState.CountCoins:
                // Passes the coin label's text, which SDLPanel_OnOpenAndActive fills, so that must
                // have run before this stage.
                StartCoroutine(StartReleaseCoins(collectedCoins.text));
                break;
            case ScoreState.Reward:
                // Leaving the Reward stage needs FinishedRewards to be called.
                PanelsController.Instance.OpenPanel(PanelsController.Instance.EndlessMissionScorePanel, true);
                break;
            case ScoreState.Finished:
                SpawnButtons();
                break;
        }
    }

    public IEnumerator StartReleaseCoins(string count)
    {
        // A count of zero skips the fly-out and goes straight to Reward.
        if (count == "0")
        {
            Setstate(ScoreState.Reward);
        }
        else
        {
            //ENLARGE COINLABEL
            collectedCoins.transform.parent.GetComponent<TweenScale>().ResetToBeginning();
            collectedCoins.transform.parent.GetComponent<TweenScale>().PlayForward();

            // The HUD coin total refreshes 0.5 seconds in, while the flying coins start 0.3
            // seconds in, each with its own delay on top.
            Invoke("StartCountingCoins", 0.5f);

            yield return new WaitForSeconds(0.3f);

            // Reward follows after ReleaseCoins' returned wait plus 1.5 seconds; for example, 3
            // coins wait 0.6 + 1.5 = 2.1 seconds after launch.
            float wait = ReleaseCoins(int.Parse(collectedCoins.text));

            yield return new WaitForSeconds(wait);
            yield return new WaitForSeconds(1.5f);

            Setstate(ScoreState.Reward);
        }
    }

    private float ReleaseCoins(int count)
    {
        int i = 1;
        // Large hauls launch faster and fewer coins. Over 100 coins use a 0.03 second stagger and
        // at most 5 fliers; otherwise the stagger is 0.06 seconds with at most 12. Smaller counts
        // launch one per coin: 3 coins gives a limit of 4, so FlyCoin1 to FlyCoin3 start at 0.26,
        // 0.32 and 0.38 seconds.
        float wait = count > 100 ? 0.03f : 0.06f;
        int maxcoinwobble = Mathf.Min(count + 1, (count > 100 ? 6 : 13));
        while (i < maxcoinwobble)
        {
            // A child named FlyCoin followed by the index must exist for each coin launched.
            Transform coinEmitter = collectedCoins.transform.parent.FindChild("FlyCoin" + i);
            coinEmitter.localScale = Vector3.one;

            TweenPosition tPos = coinEmitter.GetComponent<TweenPosition>();
            // Each coin flies in world space from the coin icon to the coin bar, shrinking from
            // 1.5 to zero over the same 0.5 seconds.
            tPos.from = collectedCoins.transform.parent.FindChild("Icon").position;
            tPos.to = coinbar.position;
            tPos.duration = 0.5f;
            tPos.delay = 0.2f + (i * wait);
            tPos.worldSpace = true;
            tPos.ResetToBeginning();
            tPos.PlayForward();

            TweenScale tScale = coinEmitter.GetComponent<TweenScale>();
            tScale.from = Vector3.one * 1.5f;
            tScale.to = Vector3.zero;
            tScale.delay = 0.2f + (i * wait);
            tScale.duration = tPos.duration;
            tScale.ResetToBeginning();
            tScale.PlayForward();

            ++i;
        }

        Invoke("UpdateCoinLabel", count > 100 ? 0.6f : 0.5f);

        // The wait grows by 0.2 seconds per coin and is capped at 1 second from 5 coins up.
        return Mathf.Min((0.2f * count), 1);
    }

    private void UpdateCoinLabel()
    {
        CancelInvoke("UpdateCoinLabel");
        PanelsController.Instance.MenuHUD.transform.GetComponent<Panel_MenuHUD>().UpdateCoinLabel();
    }

    private void StartCountingMeters()
    {
        skippedHighscore = false;
        CountUpMetersTween.PlayForward();
        lastTimeCountSoundTriggered = Time.time;
    }

    private void Update_CountMeters()
    {
        // Once counter reaches time, this stage is done and later frames do nothing here.
        if (counter < time)
        {
            counter += Time.deltaTime;

            // Releasing the jump button ends the count early and shows the final distance.
            if (counter >= time || InputController.JumpButtonUp())
            {
                FinishedCountingMeters();
            }
            else
            {
                if (!CountUpMetersTween.enabled) CountUpMetersTween.enabled = true;

                // The shown distance follows the curve over normalized time. For example, with
                // time 2.5 and counter 1.25 the curve is read at 0.5 and scaled by the run's
                // distance.
                int distance = Mathf.RoundToInt(curve.Evaluate(counter / time) * endDistance);

                if (!soundStarted)
                {
                    soundStarted = true;
                }

                //PLAY SOUNDS DEPENDING ON DISTANCE
                if (Time.time - lastTimeCountSoundTriggered > 0.1f && distance != oldIntdistance)
                {
                    lastTimeCountSoundTriggered = Time.time;
                    AudioController.Instance.PlaySound(SoundClip.CounterIncrease);
                }

                MetersLabel.text = distance + "m";
                oldIntdistance = distance;

                // As soon as the shown count passes the old highscore, the banner appears;
                // hasCrackedHighscore keeps it from showing again.
                if (distance > oldHighscore)
                {
                    if (hasCrackedHighscore)
                    {
                        return;
                    }
                    CrackHighscore();
                }
            }
        }
    }

    private void CrackHighscore()
    {
        // Shows the new highscore banner, plays a cheer and fades the crowd atmosphere to 0.75
        // over 0.4 seconds.
        hasCrackedHighscore = true;
        newHighscore.gameObject.SetActive(true);
        AudioController.Instance.PlaySound(SoundClip.CrowdCheer);
        AudioController.Instance.FadeSound(SoundClip.CrowdAtmo, 0.75f, 0.4f);
        newHighscoreLabelIntro.PlayForward();
        newHighscoreLabelIdle.PlayForward();
    }

    private void FinishedCountingMeters()
    {
        // Snaps the count tween to its end, so an early stop shows the same final state.
        CountUpMetersTween.tweenFactor = 1f;
        CountUpMetersTween.enabled = false;

        IdleMeters.PlayForward();
        MetersLabel.text = endDistance + "m";

        // Covers counts stopped early before they passed the old highscore.
        if (!hasCrackedHighscore && endDistance > oldHighscore)
        {
            CrackHighscore();
        }

        AudioController.Instance.PlaySound(SoundClip.CounterEnd);

        // Pinning counter to time keeps Update_CountMeters from doing any more work.
        counter = time;
        Setstate(ScoreState.ReplaceHighscore);
    }

    private void ReplaceHighscoreSign()
    {
        // A new highscore swaps the plates after 0.1 seconds, and the move to CountCoins then
        // waits for FinishedReplacingHighscoreSign. Otherwise the coin stage starts at once.
        if (endDistance > oldHighscore)
        {
            Invoke("AnimateHighscore", 0.1f);
        }
        else
        {
            FinishedReplacingHighscoreSign();
            AudioController.Instance.PlaySound(SoundClip.CrowdCheer);
        }
    }

    private void AnimateHighscore()
    {
        CancelInvoke("AnimateHighscore");

        hasCrackedHighscore = true;

        HighscorePlateNew.gameObject.SetActive(true);

        // Both plate tween lists play forward, bringing in the new plate that was hidden on open.
        PlayTweens(HighscorePlateNewTweens, true);
        PlayTweens(HighscorePlateOldTweens, true);

        AudioController.Instance.PlaySound(SoundClip.HighscoreMedal, null, 0.35f);
    }

    private void SkipHighscore()
    {
        // Acts only with a new highscore, once per count, and only while the old plate's first
        // tween is below 0.2. It jumps the new plate to its end and the old plate to 0.2, then
        // restarts the medal sound at a lower volume.
        if (endDistance <= oldHighscore || skippedHighscore || HighscorePlateOldTweens[0].tweenFactor >= 0.2f)
        {
            return;
        }

        PlayTweens(HighscorePlateNewTweens, true);
        PlayTweens(HighscorePlateOldTweens, true);
        skippedHighscore = true;

        foreach(UITweener t in HighscorePlateNewTweens)
        {
            t.tweenFactor = 1f;
        }

        foreach (UITweener t in HighscorePlateOldTweens)
        {
            t.tweenFactor = 0.2f;
        }

        AudioController.Instance.StopSound(SoundClip.HighscoreMedal);
        AudioController.Instance.PlaySound(SoundClip.HighscoreMedal, null, 0.2f);
    }
  
    public void FinishedReplacingHighscoreSign()
    {
        // Ignored outside ReplaceHighscore, so a late or repeated callback cannot jump stages.
        if (scoreState != ScoreState.ReplaceHighscore)
        {
            return;
        }

        Setstate(ScoreState.CountCoins);
    }

    private void StartCountingCoins()
    {
        CancelInvoke("StartCountingCoins");
        PanelsController.Instance.MenuHUD.transform.GetComponent<Panel_MenuHUD>().UpdateCoinLabel();
    }

    public void FinishedCountingCoins()
    {
        if (scoreState != ScoreState.CountCoins)
        {
            return;
        }

        Setstate(ScoreState.Reward);
    }

    private void CheckForRewards()
    {
        CancelInvoke("CheckForRewards");
    }

    public void FinishedRewards()
    {
        // Also drops any pending invoke of itself; it moves on only from Reward.
        CancelInvoke("FinishedRewards");
        if (scoreState != ScoreState.Reward)
        {
            return;
        }
        Setstate(ScoreState.Finished);
    }

    public void SpawnButtons()
    {
        // Acts only in Finished: it opens the side bars, fades the atmosphere and music back to
        // full over 2 seconds and marks the screen idle.
        if (scoreState != ScoreState.Finished)
        {
            return;
        }

        PanelsController.Instance.Score.OpenSideBars();

        AudioController.Instance.FadeBusToVolume(AudioBus.ATMO, 1f, 2f);
        AudioController.Instance.FadeMusic(1f, 2f);
        isPlaying = false;
        RefreshGPNavigation();
    }

    private void TrackLevel()
    {
        //TRACK RESULTS - DISTANCE
        string trackid = "LEVEL_RESULT";
        // Distance is reported in 50 meter buckets: 137 meters gives 50 * (137 / 50) = 100,
        // reported as 100-150. Coins use the same buckets.
        int div = 50;
        int bucketStart = div * (GameController.Instance.ScrollController.GetMeters() / div);
        string res = bucketStart.ToString() + "-" + (bucketStart + div).ToString();
        GameController.Instance.TrackEvent(trackid, "DISTANCE", res);

        //TRACK RESULTS - COINS COLLECTED
        div = 50;
        bucketStart = div * (GameController.Instance.GetPlayerGameCoins() / div);
        res = bucketStart.ToString() + "-" + (bucketStart + div).ToString();
        GameController.Instance.TrackEvent(trackid, "COINS", res);

        //TRACK RESULTS - GENDER
        if (GameController.Instance.GetPlayerGender() == PlayerGender.Female)
        {
            GameController.Instance.TrackEvent(trackid, "GENDER", "FEMALE");
        }
        else
        {
            GameController.Instance.TrackEvent(trackid, "GENDER", "MALE");
        }

        //TRACK RESULTS - CUSTOMIZATION
        int[] ids = GameController.Instance.GetCustomizationValues();

        // Index 0 is skipped, and only ids above zero are looked up and reported by item name.
        for (int i = 1; i < ids.Length; i++)
        {
            if (ids[i] > 0)
            {
                GameController.Instance.TrackEvent(trackid, "CUSTOMIZATION", DB.instance.GetItem(ids[i]).name);
            }
        }
    }

    protected override void SDLPanel_OnEnable()
    {
        // The side bars come back on enable only once the results are finished and no longer
        // playing.
        if (scoreState == ScoreState.Finished && !isPlaying)
        {
            OpenSideBars();
        }
    }

    protected override void SDLPanel_OnDisable()
    {
        CloseSidebars();
    }

    protected override void SDLPanel_OnOpen()
    {
        if (GameController.Instance.ScrollController.GetScrollSpeed() != 0)
        {
            GameController.Instance.ScrollController.SetScrollSpeed(0, true, true);
        }

        isPlaying = true;
        GameController.Instance.TrackView("SCORE");
        GameController.Instance.Player.GetComponent<PlayerControl_Default>().FallDown(false);

        SetSideBarsClosed();

        // Takes asset 1012 and places it at the camera's x, up at height 10; SDLPanel_OnClose
        // removes it again.
        ConfettiEmitter = AssetLoaderSDL.Instance.GetAsset(1012);

        ConfettiEmitter.transform.position = new Vector3(Camera.main.transform.position.x, 10, -0.5f);
        ConfettiEmitter.GetComponent<ParticleSystem>().Play();
        PanelsController.Instance.ClosePanel(PanelsController.Instance.HudPanel);
        PanelsController.Instance.HudPanel.Deactivate();
        PanelsController.Instance.ClosePanel(PanelsController.Instance.Tutorial);

        CountUpMetersTween.ResetToBeginning();
        ResetTweens(HighscorePlateNewTweens);
        ResetTweens(HighscorePlateOldTweens);

        newHighscoreLabelIdle.ResetToBeginning();
        newHighscoreLabelIntro.ResetToBeginning();

        // Intro lets the first open frame in Update start the count.
        Setstate(ScoreState.Intro);

       soundStarted = false;

        GameController.Instance.SetState(GameController.GameState.GameOver);

        GameController.Instance.showMissionResults = false;

        // Read before SetPlayerHighscore, so the comparisons use the highscore from before this
        // run.
        oldHighscore = GameController.Instance.GetPlayerHighscore();
        GameController.Instance.SetPlayerHighscore();
        // A failing MissionController.GameEnded is logged and does not stop the rest of the setup.
        try
        {
            MissionController.instance.GameEnded();
        }
        catch (Exception ex)
        {
            Debug.LogException(ex);
        }
        HOFController.instance.GameEnded();

        // Starting at -0.5 makes the count stage last time plus half a second.
        counter = -0.5f;

        TrackLevel();

        endDistance = GameController.Instance.ScrollController.GetMeters();

        // The count-up duration rises with distance toward 10 seconds and is then capped at 4. For
        // 340 meters, 1 - 1/1.2 ≈ 0.167 gives 2.5 seconds; for 1700 meters, 0.5 gives 5.5 seconds,
        // capped to 4.
        time = Mathf.Lerp(1, 10, -1 / (endDistance / 1700 + 1) + 1);
        time = Mathf.Min(time, 4);

        MetersLabel = transform.Find("Background/Actual Distance").GetComponent<UILabel>();
        MetersLabel.text = 0 + "m";
        HighscorePlateOld = transform.Find("Background/PlateOld_Angle/PlateOld");
        // The old plate shows the previous highscore and the hidden new plate shows this run's
        // distance.
        HighscorePlateOld.transform.Find("Result_Slot/Label").GetComponent<UILabel>().text = oldHighscore + "m";
        HighscorePlateNew = transform.Find("Background/PlateNew");
        HighscorePlateNew.transform.Find("Result_Slot/Label").GetComponent<UILabel>().text = endDistance + "m";
        HighscorePlateNew.gameObject.SetActive(false);

        newHighscore = transform.Find("Background/NewHighScore");
        newHighscore.gameObject.SetActive(false);
    }

    protected override void SDLPanel_OnOpenAndActive()
    {
        SetSideBarsClosed();

        collectedCoins = transform.Find("Background/Coins/Label").GetComponent<UILabel>();
        // The coin label is filled here; StartReleaseCoins later reads it back as a number.
        collectedCoins.text = GameController.Instance.GetPlayerGameCoins().ToString();
    }

    protected override void SDLPanel_OnClose()
    {
        AssetLoaderSDL.Instance.RemoveAsset(ConfettiEmitter, true);
        hasCrackedHighscore = false;
        ConfettiEmitter.GetComponent<ParticleSystem>().Clear();
        ConfettiEmitter.SetActive(false);

        // The particle controller is reset only when one exists among the children.
        if (GetComponentInChildren<ScoreScreenParticleController>() != null)
        {
            GetComponentInChildren<ScoreScreenParticleController>().Reset();
        }

        newHighscoreLabelIntro.ResetToBeginning();
        newHighscoreLabelIdle.ResetToBeginning();

        foreach(UITweener t in HighscorePlateNewTweens)
        {
            t.ResetToBeginning();
        }
        CloseSidebars();
        foreach (UITweener t in HighscorePlateOldTweens)
        {
            t.ResetToBeginning();
        }
    }

    public void Skip()
    {
        // Only the meter count can be skipped, and skipping it also cancels a pending
        // StartCountingCoins.
        switch (scoreState)
        {
            case ScoreState.CountMeters:
                CancelInvoke("StartCountingCoins");
                FinishedCountingMeters();
                break;
        }
    }

    public override void Back()
    {
        // Back restarts once the results are finished; otherwise it tries to skip the current
        // stage.
        if (scoreState == ScoreState.Finished)
            Button_Restart();
        else
            Skip();
    }

    public void Button_Confirm()
    {
        GameController.Instance.AudioController.PlaySound(SoundClip.ButtonClick);
        GameController.Instance.SetFadeMusic(false);
        GameController.Instance.LoadMenuRoom(false);
    }

    public void Button_Backstage()
    {
        GameController.Instance.AudioController.PlaySound(SoundClip.ButtonClick);
        PanelsController.Instance.ClosePanel(PanelsController.Instance.Score);
        // From the world map scene this goes to the menu room; from any other scene it goes to the
        // world map.
        if (GameController.Instance.sceneLoaded == GameController.Scenes.WorldMap)
        {
            GameController.Instance.LoadMenuRoom(false);
        }
        else
        {
            GameController.Instance.LoadWorldRoom();
        }
    }

    public override void OnNavButtonClicked(NavButtons.ButtonType buttonType)
    {
        // Base handling runs first. Backstage and Map here load their rooms without the click
        // sound or closing this panel.
        base.OnNavButtonClicked(buttonType);
        switch (buttonType)
        {
            case NavButtons.ButtonType.Restart:
                Button_Restart();
                break;
            case NavButtons.ButtonType.Backstage:
                GameController.Instance.LoadMenuRoom(false);
                break;
            case NavButtons.ButtonType.Map:
                GameController.Instance.LoadWorldRoom();
                break;
        }
    }

    public void Button_Restart()
    {
        GameController.Instance.AudioController.PlaySound(SoundClip.ButtonClick);
        PanelsController.Instance.MenuHUD.DisableHud();
        PanelsController.Instance.LoadFadeToBlack();
    }

    public override NavButtons.ButtonType[] GetNavBarButtons()
    {
        return new NavButtons.ButtonType[]{NavButtons.ButtonType.Backstage, NavButtons.ButtonType.Restart, NavButtons.ButtonType.Map};
    }

    public override void RefreshGPNavigation()
    {
        // Drops any pending invoke of itself, then links the gamepad side bars to the middle
        // button's left and right neighbours.
        CancelInvoke("RefreshGPNavigation");
        SetGPLeftBar(middleButton.LEFT);
        SetGPRightBar(middleButton.RIGHT);
    }
}
