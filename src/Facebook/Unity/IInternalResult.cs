/*
 * Internal result type that adds a CallbackId string to the common IResult members.
 */
namespace Facebook.Unity
{
    internal interface IInternalResult : IResult
    {
        string CallbackId { get; }
    }
}
