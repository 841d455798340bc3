using System;
using System.Collections;
using System.Collections.Generic;
using gamedatabase;
using UnityEngine;

/// <summary>
/// Result screen of a level with a time limit (endless levels get Panel_Score): it ends the run
/// for missions and the hall of fame, shows the run's result (finished or not, the time run in
/// Counter_Time, the coins, the level's missions with their stars), then the rewards of a level
/// completed for the first time, and offers backstage, restart and map.
/// </summary>
public class Panel_LevelScore : Panel
{
    [SerializeField]
    private UILabel resultLabel;
    [SerializeField]
    private UILabel timeLabel;
    [SerializeField]
    private UILabel coinsLabel;
    /// <summary>The level's missions: a text and a star each.</summary>
    [SerializeField]
    private UILabel[] missionLabels = new UILabel[0];
    [SerializeField]
    private GameObject[] missionStars = new GameObject[0];
    /// <summary>Shows one reward at a time and flies it to where it goes.</summary>
    [SerializeField]
    private LevelScoreRewards rewards;
    /// <summary>Where each kind of reward flies, by MissionRewardTypes: the menu bar's coin and heart counters, the backstage button (items, upgrades), the restart button (the mini game).</summary>
    [SerializeField]
    private Transform[] rewardDestinations = new Transform[0];

    /// <summary>Seconds before a reward shows; it flies 0.55 s later and lands 0.75 s after that.</summary>
    const float RewardDelay = 0.5f;

    private List<DBReward> newRewards = new List<DBReward>();

    protected override void SDLPanel_OnOpen()
    {
        SetSideBarsClosed();
        PanelsController.Instance.ClosePanel(PanelsController.Instance.HudPanel);
        PanelsController.Instance.HudPanel.Deactivate();
        PanelsController.Instance.ClosePanel(PanelsController.Instance.Tutorial);

        GameController.Instance.SetState(GameController.GameState.GameOver);
        GameController.Instance.showMissionResults = false;
        // A mission error is logged so the hall of fame still counts the run.
        try
        {
            MissionController.instance.GameEnded();
        }
        catch (Exception ex)
        {
            Debug.LogException(ex);
        }
        HOFController.instance.GameEnded();

        // The level is finished when the runner ran its time out; the counter shows the time run.
        float left = GameController.Instance.GetRemainLevelTime();
        resultLabel.text = galrerel.Language.Get(left > 0f ? "T_LEVEL_NOT_FINISHED" : "T_LEVEL_FINISHED");
        timeLabel.text = Panel_HUD.TimeText(GameController.Instance.GetLevelTime() - left);
        coinsLabel.text = GameController.Instance.GetPlayerGameCoins().ToString();
        MissionController.ShowMissions(GameController.Instance.GetCurrentLevelData(), missionLabels, missionStars);
    }

    protected override void SDLPanel_OnOpenAndActive()
    {
        StartCoroutine(ShowRewards());
    }

    /// <summary>The rewards the next opening shows and grants: those of a level completed for the first time.</summary>
    public void SetRewards(List<DBReward> levelRewards)
    {
        newRewards = levelRewards;
    }

    /// <summary>Shows each reward in turn, granted as it lands, then the nav bar, as the endless score does after its rewards.</summary>
    IEnumerator ShowRewards()
    {
        List<DBReward> shown = newRewards;
        newRewards = new List<DBReward>();
        rewards.Init();
        foreach (DBReward reward in shown)
        {
            rewards.ShowReward(new LevelScoreRewards.RewardStruct { rewardType = reward.rewardType, rewardAmount = reward.rewardAmount, flyDestination = rewardDestinations[(int)reward.rewardType].position }, RewardDelay);
            yield return new WaitForSeconds(RewardDelay + 1.5f);
        }
        OpenSideBars();
    }

    protected override void SDLPanel_OnClose()
    {
        CloseSidebars();
    }

    public override NavButtons.ButtonType[] GetNavBarButtons()
    {
        return new NavButtons.ButtonType[] { NavButtons.ButtonType.Backstage, NavButtons.ButtonType.Restart, NavButtons.ButtonType.Map };
    }

    public override void OnNavButtonClicked(NavButtons.ButtonType buttonType)
    {
        switch (buttonType)
        {
            case NavButtons.ButtonType.Restart:
                Button_Restart();
                break;
            case NavButtons.ButtonType.Backstage:
                AudioController.Instance.PlaySound(SoundClip.ButtonClick);
                GameController.Instance.LoadMenuRoom(false);
                break;
            case NavButtons.ButtonType.Map:
                AudioController.Instance.PlaySound(SoundClip.ButtonClick);
                GameController.Instance.LoadWorldRoom();
                break;
        }
    }

    public void Button_Restart()
    {
        AudioController.Instance.PlaySound(SoundClip.ButtonClick);
        PanelsController.Instance.MenuHUD.DisableHud();
        PanelsController.Instance.LoadFadeToBlack();
    }

    public override void Back()
    {
        // Back restarts once the rewards are granted and the nav bar is out, as the endless score
        // restarts only once its results are done.
        if (sidebarsOpen)
            Button_Restart();
    }
}
