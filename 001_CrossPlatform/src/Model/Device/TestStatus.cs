/*
 * Test result states; the default value 0 is TestInProgress.
 */
namespace BLEApp.CrossPlatform.Model.Device
{
    public enum TestStatus
    {
        TestInProgress = 0,
        Passed,
        Failed
    }
}
