/*
 * Routes social-gaming calls from the game to per-module connectors and fans native results out to
 * the registered delegates. Login goes either to one module, resolved through the base class (a
 * metaconfig module picks a weighted random backend), or to every connector that Init built.
 * Achievement unlocks always go to one module. Native results arrive through the private
 * lower-case callbacks, which wrap their arguments and call each delegate in the order it was
 * added. The constructor registers the game's login-state delegate first, so it hears each event
 * before any delegate added later.
 */
namespace galrerel {
	using System.Collections.Generic;
	using UnityEngine;
	using miberen;

	/// <summary>
	/// Sign-in, achievements, leaderboards, requests and quests of the social gaming services.
	/// </summary>
	public class SocialGamingManager : AbstractManager<SocialGamingManager, SocialGamingConnector, SocialGamingManager.Delegate> {

		/// <summary>
		/// Implementers must supply every member; each callback carries the module identifier so
		/// one delegate can tell several modules apart.
		/// </summary>
		public interface Delegate {
			void OnLogin(string moduleIdentifier, PlayerProfile player);
			void OnLoginFailed(string moduleIdentifier);
			void OnLogout(string moduleIdentifier);
			void OnScoreSubmitted(string moduleIdentifier, string leaderboardIdentifier, long score);
			void OnFailedToSubmitScore(string moduleIdentifier, string leaderboardIdentifier, long score);
			void OnScoresReceived(string moduleIdentifier, string leaderboardIdentifier, List<ScoreEntry> scoreList);
			void OnFailedToReceiveScores(string moduleIdentifier, string leaderboardIdentifier);
			void OnAchievementsReceived(string moduleIdentifier, List<Achievement> achievementList);
			void OnFailedToReceiveAchievements(string moduleIdentifier);
			void OnAchievementUnlocked(string moduleIdentifier, string achievementIdentifier);
			void OnAchievementSubmitted(string moduleIdentifier, string achievementIdentifier);
			void OnFailedToSubmitAchievement(string moduleIdentifier, string achievementIdentifier);
			void OnRequestSent(string moduleIdentifier);
			void OnFailedToSendRequest(string moduleIdentifier, bool userCancelled);
			void OnRequestAccepted(string moduleIdentifier, Request request);
			void OnFailedToAcceptRequest(string moduleIdentifier, Request request);
			void OnRequestDismissed(string moduleIdentifier, Request request);
			void OnFailedToDismissRequest(string moduleIdentifier, Request request);
			void OnReceivedRequests(string moduleIdentifier, List<Request> requestList);
			void OnFailedToReceiveRequests(string moduleIdentifier);
			void OnRequestReceived(string moduleIdentifier, Request request);
			void OnRequestRemoved(string moduleIdentifier, Request request);
			void OnRequestsSelected(string moduleIdentifier, List<Request> requestList);
			void OnQuestsLoaded(string moduleIdentifier, List<Quest> questList);
			void OnFailedToLoadQuests(string moduleIdentifier);
			void OnQuestAccepted(string moduleIdentifier, Quest quest);
			void OnFailedToAcceptQuest(string moduleIdentifier, string questIdentifier);
			void OnQuestCompleted(string moduleIdentifier, Quest quest);
			void OnQuestClaimed(string moduleIdentifier, Quest quest);
			void OnFailedToClaimQuest(string moduleIdentifier, string questIdentifier);
			void OnQuestIconReceived(string moduleIdentifier, Quest quest, Texture2D icon);
			void OnQuestBannerReceived(string moduleIdentifier, Quest quest, Texture2D banner);
			void OnSocialGamingUIClosed(string moduleIdentifier);
			void OnPlayerAvatarReceived(string moduleIdentifier, PlayerProfile player, Texture2D texture);
		}

		/// <summary>The signed-in player.</summary>
		public class PlayerProfile {
			/// <summary>
			/// Both fields are copied from the native login callback's strings as they arrive,
			/// without any checks.
			/// </summary>
			public string playerIdentifier;
			public string playerName;
		}

		public class ScoreEntry {
		}

		public class Achievement {
		}

		public class Request {
		}

		public class Quest {
		}

		/// <summary>
		/// The game's login state (the global SocialGamingManager) hears every sign-in through its
		/// SocialGamingDelegate, whichever delegates the game adds.
		/// </summary>
		public SocialGamingManager() {
			// Runs when Instance first creates the manager, and again after DestroyInstance, so
			// this delegate always heads the list; each fresh manager gets its own new
			// SocialGamingDelegate.
			AddDelegate(new global::SocialGamingDelegate());
		}

		/// <summary>Signs in with one module, or with every module when the identifier is null.</summary>
		public void Login(string moduleIdentifier) {
			// A null identifier means all modules, but only connectors that Init built are
			// reached: metaconfig modules and modules without a registered backend are skipped,
			// and a call made before Init logs in nowhere.
			if (moduleIdentifier == null) {
				foreach (SocialGamingConnector connector in GetConnectors()) {
					connector.Login();
				}
				return;
			}
			// For a metaconfig module this picks one weighted backend at random on each call; an
			// unknown or uninitialised module logs a warning and yields null, so nothing happens.
			SocialGamingConnector moduleConnector = GetConnector(moduleIdentifier);
			if (moduleConnector != null) {
				moduleConnector.Login();
			}
		}

		/// <summary>Reports an unlocked achievement, by the game's short id, to a module.</summary>
		public void UnlockAchievement(string moduleIdentifier, string achievementIdentifier) {
			// Same lookup as Login; the achievement identifier is passed on to the connector
			// unchanged.
			SocialGamingConnector connector = GetConnector(moduleIdentifier);
			if (connector != null) {
				connector.UnlockAchievement(achievementIdentifier);
			}
		}

		// Callbacks of the native side, delivered by NativeProxy.

		private void onLogin(string moduleIdentifier, string playerIdentifier, string playerName) {
			// One profile object is shared by every delegate of this call, so a change one
			// delegate makes to it is seen by the delegates called after it.
			PlayerProfile player = new PlayerProfile { playerIdentifier = playerIdentifier, playerName = playerName };
			CallDelegates(d => d.OnLogin(moduleIdentifier, player));
		}

		private void onLoginFailed(string moduleIdentifier) {
			CallDelegates(d => d.OnLoginFailed(moduleIdentifier));
		}

		private void onLogout(string moduleIdentifier) {
			CallDelegates(d => d.OnLogout(moduleIdentifier));
		}

		private void onAchievementSubmitted(string moduleIdentifier, string achievementIdentifier) {
			CallDelegates(d => d.OnAchievementSubmitted(moduleIdentifier, achievementIdentifier));
		}

		private void onFailedToSubmitAchievement(string moduleIdentifier, string achievementIdentifier) {
			CallDelegates(d => d.OnFailedToSubmitAchievement(moduleIdentifier, achievementIdentifier));
		}
	}
}
