/*
 * Base of the social service adapters that SocialManager forwards to. Init, run by the manager,
 * sets socialType, which the manager picks adapters by, and featureMatrix, which says what the
 * service offers. Leaderboards, achievements and player look-ups do nothing unless an adapter
 * overrides them.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class ISocialAdapter {

	public class FeatureMatrix {
		public bool leaderboards;
		public bool achievements;
		public bool share;
		public bool friends;
		public bool login;

		public FeatureMatrix(bool leaderboards, bool achievements, bool share, bool friends, bool login) {
			this.leaderboards = leaderboards;
			this.achievements = achievements;
			this.share = share;
			this.friends = friends;
			this.login = login;
		}
	}

	public eSocialAdapter socialType;
	public FeatureMatrix featureMatrix;

	public abstract void Init();

	public abstract void Login();

	public abstract void Logout();

	public abstract void LoadFriends();

	public abstract SocialFriend GetMe();

	public abstract List<SocialFriend> GetFriends();

	public abstract string GetID();

	public abstract bool IsLoggedIn();

	public abstract void Share(Dictionary<string, string> pars);

	public abstract bool IsFriendsLoaded();

	public virtual void SubmitScore(eLeaderboard leaderboard, int score) { }

	public virtual void ReportAchievement(eAchievement achievement, float percent) { }

	public virtual void ShowLeaderboards() { }

	public virtual void ShowLeaderboard(eLeaderboard leaderboard) { }

	public virtual void GetRandomPlayerData(eLeaderboard leaderboard) { }

	protected void OnLoggedIn() {
		Debug.Log(socialType + " logged in");
	}

	protected void OnLogInFailed(string error) {
		Debug.Log(socialType + " login failed: " + error);
	}
}
