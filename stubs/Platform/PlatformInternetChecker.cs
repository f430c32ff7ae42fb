// Stands in for the Android internet checker (IInternetChecker): answers as the caller sets and records the hosts
// it is asked about.
using System.Collections.Generic;
using Mobile.Common.Services;

namespace BLEApp.Platform
{
    public class PlatformInternetChecker : IInternetChecker
    {
        public bool InternetReachable { get; set; } = true;
        public List<string> CheckedHosts { get; } = new List<string>();

        public bool IsInternetReachable()
        {
            return InternetReachable;
        }

        public bool IsHostReachable(string host)
        {
            CheckedHosts.Add(host);

            return InternetReachable;
        }
    }
}
