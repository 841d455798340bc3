/*
 * Registers plugin modules with the galrerel manager singletons and gives each module its settings
 * as string key/value pairs. Every method follows the same order: first CreateModule with a module
 * name, a backend type string and -1, then SetBackendData calls that address the module by that
 * same name. All values are text, so numbers and flags such as "8" or "true" are passed as
 * strings. Some modules refer to others by name. The billing module names the analytics module.
 * The metaconfig modules list other modules of their own manager under backend.N keys and give a
 * weight for each name.
 */
namespace miberen {
	public class GeneratedPluginConfigurations {
		
		/// <summary>
		/// Read/import our plugin configuration.
		/// </summary>
		public static void readAdManagerConfiguration() {
			// Creates the banner module "MyAds01" with the "admob" backend type; each key set
			// below starts with "admob.", matching that type.
			galrerel.AdManager.Instance.CreateModule("MyAds01", "admob", -1);
			// The banner, tablet and leaderboard ids are set separately, here all to the same
			// value.
			galrerel.AdManager.Instance.SetBackendData("MyAds01", "admob.banner.id", "YOUR_ADMOB_BANNER_UNIT_ID");
			galrerel.AdManager.Instance.SetBackendData("MyAds01", "admob.tablet.id", "YOUR_ADMOB_BANNER_UNIT_ID");
			galrerel.AdManager.Instance.SetBackendData("MyAds01", "admob.leaderboard.id", "YOUR_ADMOB_BANNER_UNIT_ID");
			// By their key names, the border settings are a flag, an ARGB colour written as hex
			// text, and a size.
			galrerel.AdManager.Instance.SetBackendData("MyAds01", "admob.use.dfp", "true");
			galrerel.AdManager.Instance.SetBackendData("MyAds01", "admob.border.enabled", "true");
			galrerel.AdManager.Instance.SetBackendData("MyAds01", "admob.border.colorARGB", "0xFF000000");
			galrerel.AdManager.Instance.SetBackendData("MyAds01", "admob.border.size", "8");
			galrerel.AdManager.Instance.SetBackendData("MyAds01", "admob.debug.logs", "false");
		}

		/// <summary>
		/// Read/import our plugin configuration.
		/// </summary>
		public static void readAnalyticsManagerConfiguration() {
			// The name "MyAnalytics" is used again as a value in readBillingManagerConfiguration,
			// so renaming it here means changing it there too.
			galrerel.AnalyticsManager.Instance.CreateModule("MyAnalytics", "google", -1);
			// The analytics module's only setting is the tracking id, under
			// google.application.identifier.
			galrerel.AnalyticsManager.Instance.SetBackendData("MyAnalytics", "google.application.identifier", "YOUR_GOOGLE_ANALYTICS_TRACKING_ID");
		}

		/// <summary>
		/// Read/import our plugin configuration.
		/// </summary>
		public static void readApkExpansionFilesConfiguration() {
			galrerel.ApkExpansionFiles.Instance.CreateModule("ApkExpansion", "googleplay", -1);
			// The version "12" and the license key are the only two settings of the expansion-file
			// module.
			galrerel.ApkExpansionFiles.Instance.SetBackendData("ApkExpansion", "googleplay.obb.version", "12");
			galrerel.ApkExpansionFiles.Instance.SetBackendData("ApkExpansion", "googleplay.developer.key", "YOUR_GOOGLE_PLAY_LICENSE_KEY");
		}

		/// <summary>
		/// Read/import our plugin configuration.
		/// </summary>
		public static void readBillingManagerConfiguration() {
			// The billing module also uses the "googleplay" backend type and the key name
			// developer.key, but it sits under a different manager from the expansion-file module,
			// so each gets its own value.
			galrerel.BillingManager.Instance.CreateModule("MyBillingModule", "googleplay", -1);
			galrerel.BillingManager.Instance.SetBackendData("MyBillingModule", "googleplay.developer.key", "YOUR_GOOGLE_PLAY_LICENSE_KEY");
			// Points billing at the analytics module by name, as created in
			// readAnalyticsManagerConfiguration.
			galrerel.BillingManager.Instance.SetBackendData("MyBillingModule", "googleplay.analytics.module", "MyAnalytics");
			// The key suffix numbers the consumable product ids from 0 to 5.
			galrerel.BillingManager.Instance.SetBackendData("MyBillingModule", "billingmanager.consumable.item.0", "com.hg.sdl.hearts1");
			galrerel.BillingManager.Instance.SetBackendData("MyBillingModule", "billingmanager.consumable.item.1", "com.hg.sdl.hearts2");
			galrerel.BillingManager.Instance.SetBackendData("MyBillingModule", "billingmanager.consumable.item.2", "com.hg.sdl.hearts3");
			galrerel.BillingManager.Instance.SetBackendData("MyBillingModule", "billingmanager.consumable.item.3", "com.hg.sdl.coins1");
			galrerel.BillingManager.Instance.SetBackendData("MyBillingModule", "billingmanager.consumable.item.4", "com.hg.sdl.coins2");
			galrerel.BillingManager.Instance.SetBackendData("MyBillingModule", "billingmanager.consumable.item.5", "com.hg.sdl.coins3");
			galrerel.BillingManager.Instance.SetBackendData("MyBillingModule", "googleplay.debug.logs", "false");
			// The single managed item starts its own index sequence at
			// billingmanager.managed.item.0.
			galrerel.BillingManager.Instance.SetBackendData("MyBillingModule", "billingmanager.managed.item.0", "com.hg.sdl.removeads");
		}

		/// <summary>
		/// Read/import our plugin configuration.
		/// </summary>
		public static void readCoreFrameworkConfiguration() {
		}

		/// <summary>
		/// Read/import our plugin configuration.
		/// </summary>
		public static void readInterstitialManagerConfiguration() {
			// AdColonyInterstitial
			galrerel.InterstitialManager.Instance.CreateModule("AdColonyInterstitial", "adcolony", -1);
			// Each interstitial backend is set up as its own named module, and the
			// "DefaultInterstitial" module further down refers to these names.
			galrerel.InterstitialManager.Instance.SetBackendData("AdColonyInterstitial", "adcolony.application.identifier", "YOUR_ADCOLONY_APP_ID");
			galrerel.InterstitialManager.Instance.SetBackendData("AdColonyInterstitial", "adcolony.zone.identifier", "YOUR_ADCOLONY_ZONE_ID");
			// The client options are one string of comma-separated key:value pairs.
			galrerel.InterstitialManager.Instance.SetBackendData("AdColonyInterstitial", "adcolony.client.options", "version:1.0,store:google");
			// AdmobInterstitial
			galrerel.InterstitialManager.Instance.CreateModule("AdmobInterstitial", "admob", -1);
			galrerel.InterstitialManager.Instance.SetBackendData("AdmobInterstitial", "admob.application.identifier", "YOUR_ADMOB_INTERSTITIAL_UNIT_ID");
			// ChartBoostInterstitial
			galrerel.InterstitialManager.Instance.CreateModule("ChartBoostInterstitial", "chartboost", -1);
			galrerel.InterstitialManager.Instance.SetBackendData("ChartBoostInterstitial", "chartboost.application.identifier", "YOUR_CHARTBOOST_APP_ID");
			// The chartboost module takes both an application identifier and a signature.
			galrerel.InterstitialManager.Instance.SetBackendData("ChartBoostInterstitial", "chartboost.application.signature", "YOUR_CHARTBOOST_APP_SIGNATURE");
			// SuperSonicInterstitial
			galrerel.InterstitialManager.Instance.CreateModule("SuperSonicInterstitial", "supersonic", -1);
			galrerel.InterstitialManager.Instance.SetBackendData("SuperSonicInterstitial", "supersonic.application.identifier", "YOUR_SUPERSONIC_APP_KEY");
			// The same app key and application name are set again for "SuperSonicOfferwall" in
			// readVirtualCurrencyManagerConfiguration; the two are separate modules under
			// different managers.
			galrerel.InterstitialManager.Instance.SetBackendData("SuperSonicInterstitial", "supersonic.application.name", "stagedivelegends");
			// DefaultInterstitial
			galrerel.InterstitialManager.Instance.CreateModule("DefaultInterstitial", "metaconfig", -1);
			// backend.0 to backend.2 name AdmobInterstitial, ChartBoostInterstitial and
			// AdColonyInterstitial, with weights "8", "2" and "6". The weight keys are mixed in
			// among the backend.N keys, and each weight key carries the name of the module it
			// belongs to.
			galrerel.InterstitialManager.Instance.SetBackendData("DefaultInterstitial", "backend.0", "AdmobInterstitial");
			galrerel.InterstitialManager.Instance.SetBackendData("DefaultInterstitial", "ChartBoostInterstitial.weight", "2");
			galrerel.InterstitialManager.Instance.SetBackendData("DefaultInterstitial", "AdmobInterstitial.weight", "8");
			galrerel.InterstitialManager.Instance.SetBackendData("DefaultInterstitial", "backend.1", "ChartBoostInterstitial");
			// The "<multiple values>.weight" key is set to "0", as in the virtual-currency
			// metaconfig module.
			galrerel.InterstitialManager.Instance.SetBackendData("DefaultInterstitial", "<multiple values>.weight", "0");
			galrerel.InterstitialManager.Instance.SetBackendData("DefaultInterstitial", "backend.2", "AdColonyInterstitial");
			galrerel.InterstitialManager.Instance.SetBackendData("DefaultInterstitial", "AdColonyInterstitial.weight", "6");
		}

		/// <summary>
		/// Read/import our plugin configuration.
		/// </summary>
		public static void readMoreGamesManagerConfiguration() {
			// The more-games module gets no backend data, only its name and the "moregames"
			// backend type.
			galrerel.MoreGamesManager.Instance.CreateModule("MyMoreGames", "moregames", -1);
		}

		/// <summary>
		/// Read/import our plugin configuration.
		/// </summary>
		public static void readSocialGamingManagerConfiguration() {
			// Each achievement and leaderboard is set under a googleplay.map. key, in the form
			// achievement.NAME or leaderboard.NAME, with its id as the value; 24 achievements and
			// 3 leaderboards follow.
			galrerel.SocialGamingManager.Instance.CreateModule("GooglePlay", "googleplay", -1);
			galrerel.SocialGamingManager.Instance.SetBackendData("GooglePlay", "googleplay.map.achievement.niceballoon", "YOUR_ACHIEVEMENT_ID_NICEBALLOON");
			galrerel.SocialGamingManager.Instance.SetBackendData("GooglePlay", "googleplay.map.achievement.globetrotter", "YOUR_ACHIEVEMENT_ID_GLOBETROTTER");
			galrerel.SocialGamingManager.Instance.SetBackendData("GooglePlay", "googleplay.map.achievement.ontheroad", "YOUR_ACHIEVEMENT_ID_ONTHEROAD");
			galrerel.SocialGamingManager.Instance.SetBackendData("GooglePlay", "googleplay.map.achievement.masterofdisguise", "YOUR_ACHIEVEMENT_ID_MASTEROFDISGUISE");
			galrerel.SocialGamingManager.Instance.SetBackendData("GooglePlay", "googleplay.map.achievement.rockstar", "YOUR_ACHIEVEMENT_ID_ROCKSTAR");
			galrerel.SocialGamingManager.Instance.SetBackendData("GooglePlay", "googleplay.map.achievement.fashionvictim", "YOUR_ACHIEVEMENT_ID_FASHIONVICTIM");
			galrerel.SocialGamingManager.Instance.SetBackendData("GooglePlay", "googleplay.map.achievement.carnival", "YOUR_ACHIEVEMENT_ID_CARNIVAL");
			galrerel.SocialGamingManager.Instance.SetBackendData("GooglePlay", "googleplay.map.achievement.marathonman", "YOUR_ACHIEVEMENT_ID_MARATHONMAN");
			galrerel.SocialGamingManager.Instance.SetBackendData("GooglePlay", "googleplay.map.achievement.hitthekeys", "YOUR_ACHIEVEMENT_ID_HITTHEKEYS");
			galrerel.SocialGamingManager.Instance.SetBackendData("GooglePlay", "googleplay.map.achievement.headbanger", "YOUR_ACHIEVEMENT_ID_HEADBANGER");
			galrerel.SocialGamingManager.Instance.SetBackendData("GooglePlay", "googleplay.map.achievement.slideguitar", "YOUR_ACHIEVEMENT_ID_SLIDEGUITAR");
			galrerel.SocialGamingManager.Instance.SetBackendData("GooglePlay", "googleplay.map.achievement.dontstopmenow", "YOUR_ACHIEVEMENT_ID_DONTSTOPMENOW");
			galrerel.SocialGamingManager.Instance.SetBackendData("GooglePlay", "googleplay.map.achievement.rocktheboat", "YOUR_ACHIEVEMENT_ID_ROCKTHEBOAT");
			galrerel.SocialGamingManager.Instance.SetBackendData("GooglePlay", "googleplay.map.achievement.globalsuperstar", "YOUR_ACHIEVEMENT_ID_GLOBALSUPERSTAR");
			galrerel.SocialGamingManager.Instance.SetBackendData("GooglePlay", "googleplay.map.achievement.perfectlyequipped", "YOUR_ACHIEVEMENT_ID_PERFECTLYEQUIPPED");
			galrerel.SocialGamingManager.Instance.SetBackendData("GooglePlay", "googleplay.map.achievement.recordmillionaire", "YOUR_ACHIEVEMENT_ID_RECORDMILLIONAIRE");
			galrerel.SocialGamingManager.Instance.SetBackendData("GooglePlay", "googleplay.map.achievement.timeforachange", "YOUR_ACHIEVEMENT_ID_TIMEFORACHANGE");
			galrerel.SocialGamingManager.Instance.SetBackendData("GooglePlay", "googleplay.map.achievement.heartbreaker", "YOUR_ACHIEVEMENT_ID_HEARTBREAKER");
			galrerel.SocialGamingManager.Instance.SetBackendData("GooglePlay", "googleplay.map.achievement.missionpossible", "YOUR_ACHIEVEMENT_ID_MISSIONPOSSIBLE");
			galrerel.SocialGamingManager.Instance.SetBackendData("GooglePlay", "googleplay.map.achievement.iknowwhatsup", "YOUR_ACHIEVEMENT_ID_IKNOWWHATSUP");
			galrerel.SocialGamingManager.Instance.SetBackendData("GooglePlay", "googleplay.map.achievement.hairyrocker", "YOUR_ACHIEVEMENT_ID_HAIRYROCKER");
			galrerel.SocialGamingManager.Instance.SetBackendData("GooglePlay", "googleplay.map.achievement.turboboost", "YOUR_ACHIEVEMENT_ID_TURBOBOOST");
			galrerel.SocialGamingManager.Instance.SetBackendData("GooglePlay", "googleplay.map.achievement.kingofthewaves", "YOUR_ACHIEVEMENT_ID_KINGOFTHEWAVES");
			galrerel.SocialGamingManager.Instance.SetBackendData("GooglePlay", "googleplay.map.achievement.stagedivelegends", "YOUR_ACHIEVEMENT_ID_STAGEDIVELEGENDS");
			// The leaderboard names use underscores, while the achievement names are single
			// lowercase words.
			galrerel.SocialGamingManager.Instance.SetBackendData("GooglePlay", "googleplay.map.leaderboard.distance_europe", "YOUR_LEADERBOARD_ID_DISTANCE_EUROPE");
			galrerel.SocialGamingManager.Instance.SetBackendData("GooglePlay", "googleplay.map.leaderboard.distance_north_america", "YOUR_LEADERBOARD_ID_DISTANCE_NORTH_AMERICA");
			galrerel.SocialGamingManager.Instance.SetBackendData("GooglePlay", "googleplay.map.leaderboard.stars", "YOUR_LEADERBOARD_ID_STARS");
			// This last setting is not a mapping; going by its key name, it places pop-ups
			// vertically at "bottom".
			galrerel.SocialGamingManager.Instance.SetBackendData("GooglePlay", "googleplay.popup.gravity.vertical", "bottom");
		}

		/// <summary>
		/// Read/import our plugin configuration.
		/// </summary>
		public static void readVirtualCurrencyManagerConfiguration() {
			// SponsorpayOfferwall
			galrerel.VirtualCurrencyManager.Instance.CreateModule("SponsorpayOfferwall", "sponsorpay", -1);
			galrerel.VirtualCurrencyManager.Instance.SetBackendData("SponsorpayOfferwall", "sponsorpay.application.identifier", "YOUR_SPONSORPAY_APP_ID");
			// The offerwall module takes both an application identifier and a security token under
			// sponsorpay. keys.
			galrerel.VirtualCurrencyManager.Instance.SetBackendData("SponsorpayOfferwall", "sponsorpay.security.token", "YOUR_SPONSORPAY_SECURITY_TOKEN");
			// SuperSonicOfferwall
			galrerel.VirtualCurrencyManager.Instance.CreateModule("SuperSonicOfferwall", "supersonic", -1);
			galrerel.VirtualCurrencyManager.Instance.SetBackendData("SuperSonicOfferwall", "supersonic.application.identifier", "YOUR_SUPERSONIC_APP_KEY");
			galrerel.VirtualCurrencyManager.Instance.SetBackendData("SuperSonicOfferwall", "supersonic.application.name", "stagedivelegends");
			// DefaultVirtualCurrency
			galrerel.VirtualCurrencyManager.Instance.CreateModule("DefaultVirtualCurrency", "metaconfig", -1);
			// Uses the same metaconfig layout as DefaultInterstitial, with two backends that each
			// have weight "1", so neither is given more weight than the other, plus the "<multiple
			// values>.weight" key set to "0".
			galrerel.VirtualCurrencyManager.Instance.SetBackendData("DefaultVirtualCurrency", "backend.0", "SponsorpayOfferwall");
			galrerel.VirtualCurrencyManager.Instance.SetBackendData("DefaultVirtualCurrency", "backend.1", "SuperSonicOfferwall");
			galrerel.VirtualCurrencyManager.Instance.SetBackendData("DefaultVirtualCurrency", "<multiple values>.weight", "0");
			galrerel.VirtualCurrencyManager.Instance.SetBackendData("DefaultVirtualCurrency", "SponsorpayOfferwall.weight", "1");
			galrerel.VirtualCurrencyManager.Instance.SetBackendData("DefaultVirtualCurrency", "SuperSonicOfferwall.weight", "1");
		}
	}
}
