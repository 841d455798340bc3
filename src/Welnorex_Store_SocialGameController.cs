/*
 * Bridges galrerel's social-gaming callbacks to this game. SocialGamingDelegate implements
 * galrerel's delegate interface. It forwards only login success, login failure and logout to the
 * static SocialGamingManager, which updates its login state and raises its callbacks. Every other
 * callback has an empty body: score, achievement, request, quest, UI-closed and avatar events are
 * received and dropped. SocialGamingController is an empty MonoBehaviour.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using galrerel;

public class SocialGamingController : MonoBehaviour {
    
}

/// <summary>
/// The unqualified name SocialGamingManager in the bodies below is the global static class, because
/// C# looks in the global namespace before the imported galrerel one; galrerel's manager is always
/// written out in full.
/// </summary>
public class SocialGamingDelegate : galrerel.SocialGamingManager.Delegate{

    /// <summary>
    /// The module id and player profile are discarded; only the fact of success is passed on.
    /// </summary>
    public void OnLogin(string moduleIdentifier, galrerel.SocialGamingManager.PlayerProfile player) {
        SocialGamingManager.LoginSuccess();
    }
    /// <summary>
    /// The failure moves the wrapper to LoggedOut and clears its pending login.
    /// </summary>
    public void OnLoginFailed(string moduleIdentifier) {
        SocialGamingManager.LoginFailed();
    }
    /// <summary>
    /// Only the login state changes; no callback is raised.
    /// </summary>
    public void OnLogout(string moduleIdentifier) {
        SocialGamingManager.Logout();
    }
    /// <summary>
    /// The submitted score and its leaderboard are not used.
    /// </summary>
    public void OnScoreSubmitted(string moduleIdentifier, string leaderboardIdentifier, long score) {

    }
    public void OnFailedToSubmitScore(string moduleIdentifier, string leaderboardIdentifier, long score) {
     
    }
    /// <summary>
    /// Received score lists are not stored anywhere.
    /// </summary>
    public void OnScoresReceived(string moduleIdentifier, string leaderboardIdentifier, List<galrerel.SocialGamingManager.ScoreEntry> scoreList) {

    }
    public void OnFailedToReceiveScores(string moduleIdentifier, string leaderboardIdentifier) {

    }
    /// <summary>
    /// Achievement data from the service is dropped here; in-game achievement notices are driven
    /// elsewhere.
    /// </summary>
    public void OnAchievementsReceived(string moduleIdentifier, List<galrerel.SocialGamingManager.Achievement> achievementList) {

    }
    public void OnFailedToReceiveAchievements(string moduleIdentifier) {

    }
    public void OnAchievementUnlocked(string moduleIdentifier, string achievementIdentifier) {

    }
    public void OnAchievementSubmitted(string moduleIdentifier, string achievementIdentifier) {
        
    }
    public void OnFailedToSubmitAchievement(string moduleIdentifier, string achievementIdentifier) {

    }
    /// <summary>
    /// None of the request callbacks, including the userCancelled flag, has any effect.
    /// </summary>
    public void OnRequestSent(string moduleIdentifier)
    {
  
    }
    public void OnFailedToSendRequest(string moduleIdentifier, bool userCancelled)
    {

    }
    public void OnRequestAccepted(string moduleIdentifier, galrerel.SocialGamingManager.Request request)
    {

    }
    public void OnFailedToAcceptRequest(string moduleIdentifier, galrerel.SocialGamingManager.Request request)
    {

    }
    public void OnRequestDismissed(string moduleIdentifier, galrerel.SocialGamingManager.Request request)
    {

    }
    public void OnFailedToDismissRequest(string moduleIdentifier, galrerel.SocialGamingManager.Request request)
    {

    }
    public void OnReceivedRequests(string moduleIdentifier, List<galrerel.SocialGamingManager.Request> requestList)
    {

    }
    public void OnFailedToReceiveRequests(string moduleIdentifier)
    {

    }
    public void OnRequestReceived(string moduleIdentifier, galrerel.SocialGamingManager.Request request)
    {

    }
    public void OnRequestRemoved(string moduleIdentifier, galrerel.SocialGamingManager.Request request)
    {

    }
    public void OnRequestsSelected(string moduleIdentifier, List<galrerel.SocialGamingManager.Request> requestList)
    {

    }
    /// <summary>
    /// The quest callbacks, including icon and banner textures, are ignored as well.
    /// </summary>
    public void OnQuestsLoaded(string moduleIdentifier, List<galrerel.SocialGamingManager.Quest> questList)
    {

    }
    public void OnFailedToLoadQuests(string moduleIdentifier)
    {

    }
    public void OnQuestAccepted(string moduleIdentifier, galrerel.SocialGamingManager.Quest quest)
    {

    }
    public void OnFailedToAcceptQuest(string moduleIdentifier, string questIdentifier)
    {

    }
    public void OnQuestCompleted(string moduleIdentifier, galrerel.SocialGamingManager.Quest quest)
    {

    }
    public void OnQuestClaimed(string moduleIdentifier, galrerel.SocialGamingManager.Quest quest)
    {

    }
    public void OnFailedToClaimQuest(string moduleIdentifier, string questIdentifier)
    {

    }
    public void OnQuestIconReceived(string moduleIdentifier, galrerel.SocialGamingManager.Quest quest, Texture2D icon)
    {

    }
    public void OnQuestBannerReceived(string moduleIdentifier, galrerel.SocialGamingManager.Quest quest, Texture2D banner)
    {

    }
    public void OnSocialGamingUIClosed(string moduleIdentifier)
    {

    }

    /// <summary>
    /// The avatar texture is not kept.
    /// </summary>
    public void OnPlayerAvatarReceived(string moduleIdentifier, galrerel.SocialGamingManager.PlayerProfile player, Texture2D texture)
    {
        
    }
}
