/*
 * Authorization outcomes; Authorized is 0 and therefore the enum's default value.
 */
namespace Mobile.Common.Helpers
{
    public enum AuthorizedStatus
    {
        Authorized,
        UnhandledError,
        AuthenticationFailed,
        AuthenticationCanceled,
        Unavailable
    }
}
