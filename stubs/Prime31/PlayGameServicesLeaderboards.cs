// Stand-in for the sign-in, leaderboard and achievement part of the Prime31 Play Game Services
// plug-in: PlayGameServices, GPGManager (its events), GPGPlayerInfo, GPGScore and
// GPGLeaderboardTimeScope. Prints one line a call. Sign-in always succeeds as this machine's one
// player; the leaderboards keep the best score that player submitted on this machine and list that
// player (at 0 before any submission); unlocked achievements are kept.
using System;
using System.Collections.Generic;

namespace Prime31
{
	public enum GPGLeaderboardTimeScope
	{
		AllTime
	}

	public class GPGPlayerInfo
	{
		public string name;
		public string playerId;
	}

	public class GPGScore
	{
		public string playerId;
		public string displayName;
		public long value;
		public int rank;
	}

	public static partial class GPGManager
	{
		public static event Action<string> authenticationSucceededEvent;
		public static event Action<string> authenticationFailedEvent;
		public static event Action<GPGScore> loadCurrentPlayerLeaderboardScoreSucceededEvent;
		public static event Action<List<GPGScore>> loadScoresSucceededEvent;

		internal static void onAuthenticationSucceeded(string playerId)
		{
			if (authenticationSucceededEvent != null)
				authenticationSucceededEvent(playerId);
		}

		internal static void onLoadCurrentPlayerLeaderboardScoreSucceeded(GPGScore score)
		{
			if (loadCurrentPlayerLeaderboardScoreSucceededEvent != null)
				loadCurrentPlayerLeaderboardScoreSucceededEvent(score);
		}

		internal static void onLoadScoresSucceeded(List<GPGScore> scores)
		{
			if (loadScoresSucceededEvent != null)
				loadScoresSucceededEvent(scores);
		}
	}

	public static partial class PlayGameServices
	{
		static readonly GPGPlayerInfo localPlayer = new GPGPlayerInfo { name = "Player", playerId = "local-player" };
		public static readonly Dictionary<string, long> bestScores = new Dictionary<string, long>();
		public static readonly HashSet<string> unlockedAchievements = new HashSet<string>();

		public static void authenticate()
		{
			Console.WriteLine("[Prime31] PlayGameServices.authenticate");
			// Sign-in finishes and raises its success event before authenticate returns, and it
			// never fails, whereas a real Play Games sign-in answers later and can fail.
			signedIn = true;
			GPGManager.onAuthenticationSucceeded(localPlayer.playerId);
		}

		public static void signOut()
		{
			Console.WriteLine("[Prime31] PlayGameServices.signOut");
			signedIn = false;
		}

		public static GPGPlayerInfo getLocalPlayerInfo()
		{
			Console.WriteLine("[Prime31] PlayGameServices.getLocalPlayerInfo");
			return localPlayer;
		}

		public static void submitScore(string leaderboardId, long score)
		{
			Console.WriteLine("[Prime31] PlayGameServices.submitScore " + leaderboardId + " " + score);
			long best;
			if (!bestScores.TryGetValue(leaderboardId, out best) || score > best)
				bestScores[leaderboardId] = score;
		}

		public static void unlockAchievement(string achievementId, bool showsCompletionNotification)
		{
			Console.WriteLine("[Prime31] PlayGameServices.unlockAchievement " + achievementId);
			unlockedAchievements.Add(achievementId);
		}

		public static void showLeaderboards()
		{
			Console.WriteLine("[Prime31] PlayGameServices.showLeaderboards");
		}

		public static void showLeaderboard(string leaderboardId)
		{
			Console.WriteLine("[Prime31] PlayGameServices.showLeaderboard " + leaderboardId);
		}

		/// <summary>
		/// The timeScope, isSocial and personalWindow arguments are ignored here and in
		/// loadScoresForLeaderboard, and the result event fires before the call returns, whereas
		/// the real service answers later and lists other players too.
		/// </summary>
		public static void loadCurrentPlayerLeaderboardScore(string leaderboardId, GPGLeaderboardTimeScope timeScope, bool isSocial)
		{
			Console.WriteLine("[Prime31] PlayGameServices.loadCurrentPlayerLeaderboardScore " + leaderboardId);
			GPGManager.onLoadCurrentPlayerLeaderboardScoreSucceeded(entry(leaderboardId));
		}

		public static void loadScoresForLeaderboard(string leaderboardId, GPGLeaderboardTimeScope timeScope, bool isSocial, bool personalWindow)
		{
			Console.WriteLine("[Prime31] PlayGameServices.loadScoresForLeaderboard " + leaderboardId);
			GPGManager.onLoadScoresSucceeded(new List<GPGScore> { entry(leaderboardId) });
		}

		static GPGScore entry(string leaderboardId)
		{
			long best;
			bestScores.TryGetValue(leaderboardId, out best);
			return new GPGScore { playerId = localPlayer.playerId, displayName = localPlayer.name, value = best, rank = 1 };
		}
	}
}
