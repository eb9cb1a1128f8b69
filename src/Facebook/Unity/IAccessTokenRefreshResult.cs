/*
 * Result of an access token refresh, carrying the refreshed AccessToken.
 */
namespace Facebook.Unity
{
    public interface IAccessTokenRefreshResult : IResult
    {
        AccessToken AccessToken { get; }
    }
}
