// Stand-in for the Facebook SDK's FB entry point (Facebook.Unity). Nothing reaches a network:
// Init calls back at once, a login answers with a local user id and token, a share answers done.
// Prints one line a call and keeps the shared links.
using System;
using System.Collections.Generic;

namespace Facebook.Unity
{
	public static class FB
	{
		public const string LocalUserId = "local-user";
		public static readonly List<Uri> sharedLinks = new List<Uri>();
		static int lastPostId;

		public static void Init(InitDelegate onInitComplete)
		{
			Console.WriteLine("[Facebook] FB.Init");
			if (onInitComplete != null)
				onInitComplete();
		}

		public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
		{
			Console.WriteLine("[Facebook] FB.LogInWithReadPermissions " + string.Join(",", permissions));
			if (callback != null)
				callback(new LoginResult(new AccessToken(LocalUserId, "local-token")));
		}

		public static void LogOut()
		{
			Console.WriteLine("[Facebook] FB.LogOut");
		}

		public static void ShareLink(Uri contentURL, string contentTitle, string contentDescription, Uri photoURL, FacebookDelegate<IShareResult> callback)
		{
			Console.WriteLine("[Facebook] FB.ShareLink " + contentURL + " \"" + contentTitle + "\"");
			sharedLinks.Add(contentURL);
			if (callback != null)
				callback(new ShareResult("post-" + (++lastPostId)));
		}
	}
}
