// Stands in for the Android SystemProvider (ISystem): instead of opening the phone's dialer or browser it records
// the numbers and links it is asked to open.
using System.Collections.Generic;
using Mobile.Common.Application.Interfaces;

namespace BLEApp.Platform
{
    public class PlatformSystem : ISystem
    {
        public List<string> CalledNumbers { get; } = new List<string>();
        public List<string> OpenedLinks { get; } = new List<string>();

        public void CallPhone(string phoneNumber)
        {
            CalledNumbers.Add(phoneNumber);
        }

        public void OpenLink(string url)
        {
            OpenedLinks.Add(url);
        }
    }
}
