// Stands in for the Android app's start (LaunchActivity); the start itself is written with the app's launch.
namespace BLEApp.Platform
{
    public static class Program
    {
        static void Main()
        {
        }
    }
}
