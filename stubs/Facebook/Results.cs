// Stand-in for the Facebook SDK's (Facebook.Unity) access token, result classes and the
// callback/result handler types that the game's Facebook.Unity files extend.
using System.Collections.Generic;

namespace Facebook.Unity
{
	internal interface IFacebookCallbackHandler
	{
	}

	internal interface IFacebookResultHandler
	{
	}

	internal class ResultContainer
	{
	}

	public class AccessToken
	{
		public string UserId { get; private set; }
		public string TokenString { get; private set; }

		public AccessToken(string userId, string tokenString)
		{
			UserId = userId;
			TokenString = tokenString;
		}
	}

	internal class ResultBase : IResult
	{
		/// <summary>
		/// Always null here, and Cancelled is always false, unlike the Facebook SDK, where both are
		/// read from the callback's result.
		/// </summary>
		public string Error { get { return null; } }
		public IDictionary<string, object> ResultDictionary { get; protected set; }
		public string RawResult { get { return MiniJSON.JsonEncode(ResultDictionary); } }
		public bool Cancelled { get { return false; } }
	}

	internal class LoginResult : ResultBase, ILoginResult
	{
		public AccessToken AccessToken { get; private set; }

		public LoginResult(AccessToken token)
		{
			AccessToken = token;
			ResultDictionary = new Dictionary<string, object> { { "user_id", token.UserId }, { "access_token", token.TokenString } };
		}
	}

	internal class ShareResult : ResultBase, IShareResult
	{
		public string PostId { get; private set; }

		public ShareResult(string postId)
		{
			PostId = postId;
			ResultDictionary = new Dictionary<string, object> { { "id", postId } };
		}
	}
}
