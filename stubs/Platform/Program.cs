// Stands in for the Android app's start (LaunchActivity): starts the app on the platform stand-ins with its files in
// a folder under the system temp folder, prints each view as it is pushed or popped, and ends on Enter or at the end
// of input.
using System;
using System.IO;

namespace BLEApp.Platform
{
    public static class Program
    {
        static void Main()
        {
            string rootFolder = Path.Combine(Path.GetTempPath(), "BLEApp.Platform");

            Console.WriteLine("BLEApp on the platform stand-in, files in " + rootFolder);
            var host = PlatformHost.Start(rootFolder, Console.Out);
            Console.WriteLine("Top: " + host.Top + ". Press Enter to end.");

            Console.ReadLine();
            host.Stop();
        }
    }
}
