/*
 * Starts the Facebook SDK once online and handles login, logout and link sharing. It reports
 * results through the social events. Init must run before Login or Share. A successful login sets
 * the logged-in flag and the id that GetID reads. Logout clears the flags. Friend lists are never
 * filled: GetMe and GetFriends return null and IsFriendsLoaded stays false.
 */
using System.Collections.Generic;
using UnityEngine;
using Facebook;
using Facebook.Unity;

public class SocialAdapterFacebook : ISocialAdapter {

	private bool isLoggedIn = false;
	private SocialFriend me;
	private List<SocialFriend> friends;
	private List<Score> scores;
	private int friendPicCounter;
	private bool initialized = false;
	private bool isFriendsArrived = false;

	public SocialAdapterFacebook() { }

	#region METHODES

	public override void Init() {
		// Once started it does nothing. Offline, it only subscribes itself to the connection event
		// and returns. The first online call unsubscribes and starts the SDK.
		if (initialized) return;
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			PluginManager.OnConnectionOpened += Init;
			return;
		}
		PluginManager.OnConnectionOpened -= Init;
		socialType = eSocialAdapter.Facebook;
		featureMatrix = new FeatureMatrix(false, false, true, false, true);
		FB.Init(OnFacebookInit);
		initialized = true;
	}

	public override void Login() {
		// Only the user_friends read permission is requested. The outcome arrives in
		// OnFacebookLoggedIn.
		FB.LogInWithReadPermissions(new List<string>() { "user_friends" }, OnFacebookLoggedIn);
	}

	public override void Logout() {
		isLoggedIn = false;
		isFriendsArrived = false;
		FB.LogOut();
	}

	public override void LoadFriends() { }

	public override SocialFriend GetMe() {
		return null;
	}

	public override List<SocialFriend> GetFriends() {
		return null;
	}

	public override string GetID() {
		// me is set only by a successful login, so the id is null before that.
		if (me != null) return me.id;
		return null;
	}

	public override bool IsLoggedIn() {
		return isLoggedIn;
	}

	public override void Share(Dictionary<string, string> pars) {
		// A missing URL key passes a null Uri. A missing title or description becomes empty.
		string contentUrl = pars.ContainsKey("contentUrl") ? pars["contentUrl"] : null;
		string contentTitle = pars.ContainsKey("contentTitle") ? pars["contentTitle"] : string.Empty;
		string contentDescription = pars.ContainsKey("contentDescription") ? pars["contentDescription"] : string.Empty;
		string photoUrl = pars.ContainsKey("photoUrl") ? pars["photoUrl"] : null;
		FB.ShareLink(contentUrl != null ? new System.Uri(contentUrl) : null,
					contentTitle, contentDescription, photoUrl != null ? new System.Uri(photoUrl) : null,
					OnFacebookShare);
	}

	public override bool IsFriendsLoaded() {
		return this.isFriendsArrived;
	}

	#endregion

	#region CALLBACKS

	void OnFacebookInit() {
		Debug.Log("Facebook Initied");
	}

	void OnFacebookShare(IShareResult shareResult) {
		// A share counts as successful only when it is not cancelled and its error is null or
		// empty. Otherwise the failure event gets the error text or "error".
		if (shareResult.Cancelled == false && (shareResult.Error == null || shareResult.Error == string.Empty)) {
			if (PluginManager.social.OnShared != null) PluginManager.social.OnShared(eSocialAdapter.Facebook);
		} else {
			if (PluginManager.social.OnShareFailed != null) PluginManager.social.OnShareFailed(eSocialAdapter.Facebook, shareResult.Error != null ? shareResult.Error : "error");
		}
	}

	void OnFacebookLoggedIn(ILoginResult loginResult) {
		if ((loginResult.Error == null || loginResult.Error == string.Empty) && loginResult.Cancelled == false) {
			Debug.Log("Facebook Login Success");
			isLoggedIn = true;
			me = new SocialFriend("name", loginResult.AccessToken.UserId, null);
			OnLoggedIn();
		} else {
			Debug.Log("Facebook Login Failed: " + (loginResult != null && loginResult.Error != null ? loginResult.Error : string.Empty));
			isLoggedIn = false;
			OnLogInFailed("error");
		}
	}

	#endregion
}
