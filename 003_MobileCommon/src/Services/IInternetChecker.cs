/*
 * Checks general internet reachability or the reachability of one named host.
 */
namespace Mobile.Common.Services
{
    public interface IInternetChecker
    {
        bool IsInternetReachable();

        bool IsHostReachable(string host);
    }

}
