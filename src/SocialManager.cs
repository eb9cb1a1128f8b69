/*
 * Forwards logins, shares and player look-ups to the ISocialAdapter of the asked service, and
 * scores, achievements and leaderboards to every adapter whose featureMatrix offers them. It starts
 * the adapters given to the constructor with Init. The adapters report back through the events
 * below. Without a matching adapter it logs a message and returns a fallback (false or null)
 * instead of throwing.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class SocialManager {
	public Action<eSocialAdapter> OnShared;
	public Action<eSocialAdapter, string> OnShareFailed;
	public Action<eSocialAdapter, eLeaderboard, int, int> OnMyScoreArrived;
	public Action<eSocialAdapter, SocialFriend, int, int> OnRandomPlayerDataArrived;
	public Action<eSocialAdapter, SocialFriend> OnPlayerPictureArrived;

	ISocialAdapter[] socialAdapters;

	public SocialManager(params ISocialAdapter[] socialAdapters) {
		this.socialAdapters = socialAdapters;
		foreach (ISocialAdapter socialAdapter in socialAdapters) {
			socialAdapter.Init();
		}
	}

	/// <summary>
	/// An adapter that has not run Init yet (Facebook waits to be online) is not found.
	/// </summary>
	ISocialAdapter GetAdapter(eSocialAdapter type) {
		foreach (ISocialAdapter socialAdapter in socialAdapters) {
			if (socialAdapter.socialType == type && socialAdapter.featureMatrix != null) return socialAdapter;
		}
		Debug.Log("There is no " + type + " socialAdapter attached!");
		return null;
	}

	public void Login(eSocialAdapter type) {
		ISocialAdapter socialAdapter = GetAdapter(type);
		if (socialAdapter != null) {
			socialAdapter.Login();
		}
	}

	public bool IsLoggedIn(eSocialAdapter type) {
		ISocialAdapter socialAdapter = GetAdapter(type);
		if (socialAdapter != null) {
			return socialAdapter.IsLoggedIn();
		}
		return false;
	}

	public void Share(eSocialAdapter type, Dictionary<string, string> pars) {
		ISocialAdapter socialAdapter = GetAdapter(type);
		if (socialAdapter != null) {
			socialAdapter.Share(pars);
		}
	}

	/// <summary>
	/// The first adapter that knows the local player answers; null when none does.
	/// </summary>
	public SocialFriend GetMe() {
		foreach (ISocialAdapter socialAdapter in socialAdapters) {
			SocialFriend me = socialAdapter.GetMe();
			if (me != null) return me;
		}
		return null;
	}

	public void GetRandomPlayerData(eSocialAdapter type, eLeaderboard leaderboard) {
		ISocialAdapter socialAdapter = GetAdapter(type);
		if (socialAdapter != null) {
			socialAdapter.GetRandomPlayerData(leaderboard);
		}
	}

	public void SubmitScore(eLeaderboard leaderboard, int score) {
		foreach (ISocialAdapter socialAdapter in socialAdapters) {
			if (socialAdapter.featureMatrix != null && socialAdapter.featureMatrix.leaderboards) {
				socialAdapter.SubmitScore(leaderboard, score);
			}
		}
	}

	public void ReportAchievement(eAchievement achievement, float percent) {
		foreach (ISocialAdapter socialAdapter in socialAdapters) {
			if (socialAdapter.featureMatrix != null && socialAdapter.featureMatrix.achievements) {
				socialAdapter.ReportAchievement(achievement, percent);
			}
		}
	}

	public void ShowLeaderboards() {
		foreach (ISocialAdapter socialAdapter in socialAdapters) {
			if (socialAdapter.featureMatrix != null && socialAdapter.featureMatrix.leaderboards) {
				socialAdapter.ShowLeaderboards();
			}
		}
	}

	public void ShowLeaderboards(eLeaderboard leaderboard) {
		foreach (ISocialAdapter socialAdapter in socialAdapters) {
			if (socialAdapter.featureMatrix != null && socialAdapter.featureMatrix.leaderboards) {
				socialAdapter.ShowLeaderboard(leaderboard);
			}
		}
	}
}
