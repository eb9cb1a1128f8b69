/*
 * Enumerates the three action kinds SEND, ASKFOR and TURN for Facebook calls.
 */
namespace Facebook.Unity
{
    public enum OGActionType
    {
        SEND,
        ASKFOR,
        TURN
    }
}
