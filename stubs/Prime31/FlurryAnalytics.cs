// Stand-in for the Prime31 Flurry analytics plug-in. Prints one line a call and keeps the user id,
// the session key and the logged events.
using System;
using System.Collections.Generic;

namespace Prime31
{
	public static class FlurryAnalytics
	{
		public static string userId;
		public static string apiKey;
		public static readonly List<string> loggedEvents = new List<string>();

		public static void setUserID(string userId)
		{
			FlurryAnalytics.userId = userId;
			Console.WriteLine("[Prime31] FlurryAnalytics.setUserID " + userId);
		}

		public static void startSession(string apiKey, bool enableCrashReporting)
		{
			FlurryAnalytics.apiKey = apiKey;
			Console.WriteLine("[Prime31] FlurryAnalytics.startSession " + apiKey);
		}

		/// <summary>
		/// isTimed only adds " (timed)" to the printed line. The plug-in starts a timed event that
		/// runs until it is ended.
		/// </summary>
		public static void logEvent(string eventName, bool isTimed)
		{
			loggedEvents.Add(eventName);
			Console.WriteLine("[Prime31] FlurryAnalytics.logEvent " + eventName + (isTimed ? " (timed)" : ""));
		}

		public static void logEvent(string eventName, Dictionary<string, string> parameters, bool isTimed)
		{
			loggedEvents.Add(eventName);
			List<string> pairs = new List<string>();
			foreach (KeyValuePair<string, string> p in parameters)
				pairs.Add(p.Key + "=" + p.Value);
			Console.WriteLine("[Prime31] FlurryAnalytics.logEvent " + eventName + " {" + string.Join(", ", pairs) + "}" + (isTimed ? " (timed)" : ""));
		}
	}
}
