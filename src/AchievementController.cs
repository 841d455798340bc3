/*
 * Routes achievement events to a list of trackers, unlocks achievements and builds the ordered
 * list shown in the hall of fame. A lazily created single instance owns the trackers; its
 * constructor adds them and initialises them once, and SendInfo then passes each event to every
 * tracker. Unlock and OnAchievementUnlocked both show the on-screen notice, but only Unlock
 * submits to the social service, and only when the sign-in state is LoggedIn.
 * GetSortedAchievements joins the fixed id list with tracker progress by id, and the remaining
 * social callbacks do nothing.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hands achievement events to the trackers, unlocks achievements (notice on screen and the
/// social service) and lists them for the hall of fame. It also hears the social service, which
/// reports unlocks made on its side.
/// </summary>
public class AchievementController : galrerel.SocialGamingManager.Delegate
{
    /// <summary>
    /// Module identifier passed with every unlock to the social manager.
    /// </summary>
    const string SocialModule = "GooglePlay";

    /// <summary>
    /// Short ids in the order of their texts: the id at index i is titled T_ACHIEVEMENT_(i+1).
    /// </summary>
    static readonly List<string> achievementList = new List<string> {
        "niceballoon", "globetrotter", "ontheroad", "masterofdisguise", "rockstar", "fashionvictim",
        "carnival", "marathonman", "hitthekeys", "headbanger", "slideguitar", "dontstopmenow",
        "rocktheboat", "globalsuperstar", "perfectlyequipped", "recordmillionaire", "timeforachange",
        "heartbreaker", "missionpossible", "iknowwhatsup", "hairyrocker", "turboboost",
        "kingofthewaves", "stagedivelegends"
    };

    /// <summary>
    /// Stays null until instance is first read.
    /// </summary>
    private static AchievementController mInstance;

    public static AchievementController instance
    {
        get
        {
            // The first read runs the private constructor, which builds and initialises the
            // trackers; every later read returns that same object.
            if (mInstance == null)
            {
                mInstance = new AchievementController();
            }
            return mInstance;
        }
    }

    /// <summary>
    /// Ids with no matching tracker show progress 0 in GetSortedAchievements.
    /// </summary>
    private readonly List<AchievementTracker> trackers = new List<AchievementTracker>();

    private AchievementController()
    {
        // Only this tracker is added, so only the id it reports can show progress above 0.
        trackers.Add(new SDLAchievements.AchievementSuperStar());
        // Init runs only after every tracker has been added, and only once, because the
        // constructor runs once.
        foreach (AchievementTracker tracker in trackers)
        {
            tracker.Init();
        }
    }

    /// <summary>
    /// Returns the shared static list itself, so a caller that changes it also shifts the indexes
    /// used for text keys.
    /// </summary>
    public List<string> GetAchievementList()
    {
        return achievementList;
    }

    /// <summary>
    /// Each event goes to every tracker in the order they were added; each tracker decides whether
    /// the event concerns it.
    /// </summary>
    public void SendInfo(AchievementInfo.AchievementSendInfo info)
    {
        foreach (AchievementTracker tracker in trackers)
        {
            tracker.SendInfo(info);
        }
    }

    /// <summary>Shows the unlock and, when signed in, sends it to the social service.</summary>
    public void Unlock(string id)
    {
        // With no notification object, the notice is skipped but the social submit below still
        // happens.
        if (AchievementNotification.instance != null)
        {
            AchievementNotification.instance.Show(id);
        }
        // When the player is not logged in, the unlock is only shown locally and nothing is sent
        // or kept for later here.
        if (SocialGamingManager.loginState == SocialGamingManager.LoginState.LoggedIn)
        {
            galrerel.SocialGamingManager.Instance.UnlockAchievement(SocialModule, id);
        }
    }

    /// <summary>Every achievement, the furthest progressed first; equal progress keeps the list order.</summary>
    public List<FacebookAchievement> GetSortedAchievements()
    {
        List<FacebookAchievement> achievements = new List<FacebookAchievement>();
        for (int i = 0; i < achievementList.Count; i++)
        {
            // Find returns null when no tracker reports this id, and progress then falls back to
            // 0; if two trackers report the same id, the first one added is used.
            AchievementTracker tracker = trackers.Find(t => t.GetID() == achievementList[i]);
            // Text keys are 1-based, so index 0 ("niceballoon") reads T_ACHIEVEMENT_1 and
            // T_ACHIEVEMENT_DESCRIPTION_1.
            achievements.Add(new FacebookAchievement {
                index = i,
                title = galrerel.Language.Get("T_ACHIEVEMENT_" + (i + 1)),
                description = galrerel.Language.Get("T_ACHIEVEMENT_DESCRIPTION_" + (i + 1)),
                progress = tracker != null ? tracker.GetProgress01() : 0f
            });
        }
        // Orders by progress, highest first, then by ascending index. For example, progress 0.2 at
        // index 3, 0.5 at index 7 and 0.2 at index 1 sorts to 7, 1, 3. List.Sort is not stable, so
        // the index comparison is what keeps ties in list order.
        achievements.Sort((a, b) => a.progress != b.progress ? b.progress.CompareTo(a.progress) : a.index.CompareTo(b.index));
        return achievements;
    }

    // Social service

    public void OnAchievementUnlocked(string moduleIdentifier, string achievementIdentifier)
    {
        // Unlocks reported by the social service only show the notice; they are not submitted
        // back.
        if (AchievementNotification.instance != null)
        {
            AchievementNotification.instance.Show(achievementIdentifier);
        }
    }

    // The sign-in state is kept by the SocialGamingDelegate the social manager holds.
    public void OnLogin(string moduleIdentifier, galrerel.SocialGamingManager.PlayerProfile player) { }
    /// <summary>
    /// These handlers exist to satisfy the delegate interface and deliberately do nothing.
    /// </summary>
    public void OnLoginFailed(string moduleIdentifier) { }
    public void OnLogout(string moduleIdentifier) { }
    public void OnScoreSubmitted(string moduleIdentifier, string leaderboardIdentifier, long score) { }
    public void OnFailedToSubmitScore(string moduleIdentifier, string leaderboardIdentifier, long score) { }
    public void OnScoresReceived(string moduleIdentifier, string leaderboardIdentifier, List<galrerel.SocialGamingManager.ScoreEntry> scoreList) { }
    public void OnFailedToReceiveScores(string moduleIdentifier, string leaderboardIdentifier) { }
    public void OnAchievementsReceived(string moduleIdentifier, List<galrerel.SocialGamingManager.Achievement> achievementList) { }
    public void OnFailedToReceiveAchievements(string moduleIdentifier) { }
    public void OnAchievementSubmitted(string moduleIdentifier, string achievementIdentifier) { }
    public void OnFailedToSubmitAchievement(string moduleIdentifier, string achievementIdentifier) { }
    public void OnRequestSent(string moduleIdentifier) { }
    public void OnFailedToSendRequest(string moduleIdentifier, bool userCancelled) { }
    public void OnRequestAccepted(string moduleIdentifier, galrerel.SocialGamingManager.Request request) { }
    public void OnFailedToAcceptRequest(string moduleIdentifier, galrerel.SocialGamingManager.Request request) { }
    public void OnRequestDismissed(string moduleIdentifier, galrerel.SocialGamingManager.Request request) { }
    public void OnFailedToDismissRequest(string moduleIdentifier, galrerel.SocialGamingManager.Request request) { }
    public void OnReceivedRequests(string moduleIdentifier, List<galrerel.SocialGamingManager.Request> requestList) { }
    public void OnFailedToReceiveRequests(string moduleIdentifier) { }
    public void OnRequestReceived(string moduleIdentifier, galrerel.SocialGamingManager.Request request) { }
    public void OnRequestRemoved(string moduleIdentifier, galrerel.SocialGamingManager.Request request) { }
    public void OnRequestsSelected(string moduleIdentifier, List<galrerel.SocialGamingManager.Request> requestList) { }
    public void OnQuestsLoaded(string moduleIdentifier, List<galrerel.SocialGamingManager.Quest> questList) { }
    public void OnFailedToLoadQuests(string moduleIdentifier) { }
    public void OnQuestAccepted(string moduleIdentifier, galrerel.SocialGamingManager.Quest quest) { }
    public void OnFailedToAcceptQuest(string moduleIdentifier, string questIdentifier) { }
    public void OnQuestCompleted(string moduleIdentifier, galrerel.SocialGamingManager.Quest quest) { }
    public void OnQuestClaimed(string moduleIdentifier, galrerel.SocialGamingManager.Quest quest) { }
    public void OnFailedToClaimQuest(string moduleIdentifier, string questIdentifier) { }
    public void OnQuestIconReceived(string moduleIdentifier, galrerel.SocialGamingManager.Quest quest, Texture2D icon) { }
    public void OnQuestBannerReceived(string moduleIdentifier, galrerel.SocialGamingManager.Quest quest, Texture2D banner) { }
    public void OnSocialGamingUIClosed(string moduleIdentifier) { }
    public void OnPlayerAvatarReceived(string moduleIdentifier, galrerel.SocialGamingManager.PlayerProfile player, Texture2D texture) { }
}
