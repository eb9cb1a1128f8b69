/*
 * Payment result that adds a numeric ErrorCode beside the common error string.
 */
namespace Facebook.Unity
{
    public interface IPayResult : IResult
    {
        long ErrorCode { get; }
    }
}
