/*
 * Byte-based enums for a self-test's result and whether self-testing is enabled.
 */
namespace LORVEVIK.Embedded.Messaging.S1000
{
    public enum SelfTestStatus : byte
    {
        NotTested = 0,
        Passed = 1,
        Failed = 2
    }

    public enum SelfTestBehavior : byte
    {
        Disabled = 0,
        Enabled = 1
    }
}
