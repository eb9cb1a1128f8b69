/*
 * Callback signatures: initialisation, typed result handler limited to IResult, and Unity
 * visibility change.
 */
namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public delegate void HideUnityDelegate(bool isUnityShown);
}
