/*
 * Sends analytics events to the Google Analytics singleton. LogEvent passes each event to a switch
 * that turns it into a category and action string pair with a value of 0, or into a screen view
 * for LogScreen. When no GoogleAnalytics instance exists, the event is dropped. Several events
 * build their strings from the message argument or from the platform name returned by
 * ServiceUtils.
 */
using UnityEngine;
using PromoPlugin;

namespace FenveFen
{

	/// <summary>
	/// This static class is responsible for analytics send. Only this class manages analytic events
	/// </summary>
	public static class AnalyticsManager
	{

		public static void LogEvent(AnalyticsEvents _event, string _message = "")
		{
			LogGoogleAnalyticsEvent (_event, _message);
		}

		private static void LogGoogleAnalyticsEvent(AnalyticsEvents _event, string _message)
		{
			if (GoogleAnalytics.Instance != null)
			{
				switch (_event)
				{
					case AnalyticsEvents.Custom:
						// Custom uses the enum name as the category and the message as the action.
						GoogleAnalytics.Instance.LogEvent (_event.ToString (), _message, string.Empty, 0);
						break;
					case AnalyticsEvents.StartApplication:
					case AnalyticsEvents.CloseApplication:
						// Both fields carry the enum name; the message is ignored.
						GoogleAnalytics.Instance.LogEvent (_event.ToString (), _event.ToString (), string.Empty, 0);
						break;
					case AnalyticsEvents.LogScreen:
						// The message is sent as the screen name.
						GoogleAnalytics.Instance.LogScreen (_message);
						break;
					case AnalyticsEvents.BannerClicked:
						GoogleAnalytics.Instance.LogEvent ("AdMob Clicks", "Banner clicked", string.Empty, 0);
						break;
					case AnalyticsEvents.InterstitialClicked:
						GoogleAnalytics.Instance.LogEvent ("AdMob Clicks", "Interstitial clicked", string.Empty, 0);
						break;
					case AnalyticsEvents.OpenPub:
						GoogleAnalytics.Instance.LogEvent ("OpenURL " + ServiceUtils.GetPlatformName (-1) + ": MoreGames", "Promo", string.Empty, 0);
						break;
					case AnalyticsEvents.OpenPromo:
						// The platform name and the message form the category, so the same promo
						// is split per platform.
						GoogleAnalytics.Instance.LogEvent ("OpenURL " + ServiceUtils.GetPlatformName (-1) + ": " + _message, "Promo", string.Empty, 0);
						break;
					case AnalyticsEvents.NeatPlugError:
						GoogleAnalytics.Instance.LogEvent ("NeatPlugError: " + _message, "NeatPlug", string.Empty, 0);
						break;
					case AnalyticsEvents.HomeAdsError:
						GoogleAnalytics.Instance.LogEvent ("HomeAdsError: " + _message, "HomeAds", string.Empty, 0);
						break;
				}
			}
		}

		private static void LogFirebaseEvent(AnalyticsEvents _event, string _message)
		{
			//See https://firebase.google.com/docs/analytics/unity/events
			switch (_event)
			{
				case AnalyticsEvents.StartApplication:
				case AnalyticsEvents.CloseApplication:
				case AnalyticsEvents.BannerClicked:
				case AnalyticsEvents.InterstitialClicked:
					break;
				case AnalyticsEvents.OpenPub:
				case AnalyticsEvents.OpenPromo:
				case AnalyticsEvents.Custom:
				case AnalyticsEvents.NeatPlugError:
				case AnalyticsEvents.HomeAdsError:
				case AnalyticsEvents.LogScreen:
					break;
			}
		}

		public static string GetGameMode(){
			string mode = string.Empty;
			int category = 0;
			// A positive category would yield a suffix such as "_2"; with category 0 the result is
			// empty.
			if (category > 0) {
				mode = "_" + category;
			}
			return mode;
		}
	}
}
