// Stand-in for the Prime31 Etcetera plug-in for Android (notifications, immersive mode, review prompt).
// Prints one line a call and keeps the scheduled notifications.
using System;
using System.Collections.Generic;

namespace Prime31
{
	public static class EtceteraAndroid
	{
		public static readonly Dictionary<int, (long secondsFromNow, string title, string subtitle)> scheduledNotifications = new Dictionary<int, (long, string, string)>();
		static int lastNotificationId;

		public static void enableImmersiveMode(bool shouldEnable)
		{
			Console.WriteLine("[Prime31] EtceteraAndroid.enableImmersiveMode " + shouldEnable);
		}

		public static void askForReview(int launchesUntilPrompt, int hoursUntilFirstPrompt, int hoursBetweenPrompts, string title, string message, bool isAmazonAppStore)
		{
			Console.WriteLine("[Prime31] EtceteraAndroid.askForReview " + launchesUntilPrompt + " " + hoursUntilFirstPrompt + " " + hoursBetweenPrompts + " \"" + title + "\"");
		}

		public static void openReviewPageInPlayStore(bool isAmazonAppStore)
		{
			Console.WriteLine("[Prime31] EtceteraAndroid.openReviewPageInPlayStore");
		}

		/// <summary>
		/// Only records the notification, with ids 1, 2, 3 in call order, and ignores tickerText,
		/// extraData and requestCode. The plug-in posts an Android notification after
		/// secondsFromNow.
		/// </summary>
		public static int scheduleNotification(long secondsFromNow, string title, string subtitle, string tickerText, string extraData, int requestCode)
		{
			int id = ++lastNotificationId;
			scheduledNotifications[id] = (secondsFromNow, title, subtitle);
			Console.WriteLine("[Prime31] EtceteraAndroid.scheduleNotification " + id + " in " + secondsFromNow + "s: " + subtitle);
			return id;
		}

		public static void cancelNotification(int notificationId)
		{
			scheduledNotifications.Remove(notificationId);
			Console.WriteLine("[Prime31] EtceteraAndroid.cancelNotification " + notificationId);
		}
	}
}
