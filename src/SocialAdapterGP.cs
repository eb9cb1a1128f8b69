/*
 * Signs in to the games service and handles its leaderboards and achievements through the Prime31
 * PlayGameServices plug-in. The opponent search loads the player's own entry and the entries of a
 * leaderboard and reports one of them, picked at random, as the opponent. Results arrive through
 * GPGManager's events and go out through the social events. Sharing and friend lists are not part
 * of this service.
 */
using System.Collections.Generic;
using UnityEngine;
using Prime31;

public class SocialAdapterGP : ISocialAdapter {

	private List<Score> scores;
	private eLeaderboard requestedLeaderboard;

	public SocialAdapterGP() { }

	#region METHODES

	public override void Init() {
		socialType = eSocialAdapter.GooglePlayServices;
		featureMatrix = new FeatureMatrix(true, true, false, false, true);
		GPGManager.authenticationSucceededEvent += (playerId) => OnLoggedIn();
		GPGManager.authenticationFailedEvent += (error) => OnLogInFailed(error);
		GPGManager.loadCurrentPlayerLeaderboardScoreSucceededEvent += OnMyScoreLoaded;
		GPGManager.loadScoresSucceededEvent += OnScoresLoaded;
	}

	public override void Login() {
		if (!PlayGameServices.isSignedIn()) PlayGameServices.authenticate();
	}

	public override void Logout() {
		PlayGameServices.signOut();
	}

	public override void LoadFriends() { }

	public override SocialFriend GetMe() {
		if (!PlayGameServices.isSignedIn()) return null;
		GPGPlayerInfo info = PlayGameServices.getLocalPlayerInfo();
		return new SocialFriend(info.name, info.playerId, null);
	}

	public override List<SocialFriend> GetFriends() {
		return null;
	}

	public override string GetID() {
		if (!PlayGameServices.isSignedIn()) return null;
		return PlayGameServices.getLocalPlayerInfo().playerId;
	}

	public override bool IsLoggedIn() {
		return PlayGameServices.isSignedIn();
	}

	public override void Share(Dictionary<string, string> pars) { }

	public override bool IsFriendsLoaded() {
		return false;
	}

	public override void SubmitScore(eLeaderboard leaderboard, int score) {
		if (PlayGameServices.isSignedIn()) PlayGameServices.submitScore(PlatformData.Leaderboards[(int)leaderboard], score);
	}

	public override void ReportAchievement(eAchievement achievement, float percent) {
		if (PlayGameServices.isSignedIn()) PlayGameServices.unlockAchievement(PlatformData.Achievements[(int)achievement], true);
	}

	public override void ShowLeaderboards() {
		PlayGameServices.showLeaderboards();
	}

	public override void ShowLeaderboard(eLeaderboard leaderboard) {
		PlayGameServices.showLeaderboard(PlatformData.Leaderboards[(int)leaderboard]);
	}

	public override void GetRandomPlayerData(eLeaderboard leaderboard) {
		requestedLeaderboard = leaderboard;
		PlayGameServices.loadCurrentPlayerLeaderboardScore(PlatformData.Leaderboards[(int)leaderboard], GPGLeaderboardTimeScope.AllTime, false);
		PlayGameServices.loadScoresForLeaderboard(PlatformData.Leaderboards[(int)leaderboard], GPGLeaderboardTimeScope.AllTime, false, false);
	}

	#endregion

	#region CALLBACKS

	void OnMyScoreLoaded(GPGScore score) {
		// The multiplayer rank is kept with the player's data, where the versus screen reads it.
		if (requestedLeaderboard == eLeaderboard.MultiplayerWins) User.MultiplayerRank = score.rank;
		if (PluginManager.social.OnMyScoreArrived != null) PluginManager.social.OnMyScoreArrived(eSocialAdapter.GooglePlayServices, requestedLeaderboard, (int)score.value, score.rank);
	}

	void OnScoresLoaded(List<GPGScore> loaded) {
		scores = new List<Score>();
		foreach (GPGScore s in loaded) {
			scores.Add(new Score(new SocialFriend(s.displayName, s.playerId, null), (int)s.value, s.rank));
		}
		// An empty leaderboard names no opponent.
		if (scores.Count == 0) return;
		Score opponent = scores[Random.Range(0, scores.Count)];
		if (PluginManager.social.OnRandomPlayerDataArrived != null) PluginManager.social.OnRandomPlayerDataArrived(eSocialAdapter.GooglePlayServices, opponent.friend, opponent.score, opponent.rank);
	}

	#endregion
}
