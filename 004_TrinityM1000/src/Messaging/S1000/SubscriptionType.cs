/*
 * Subscription kinds as byte codes, with Unknown (0) as the default.
 */
namespace LORVEVIK.Embedded.Messaging.S1000
{
    public enum SubscriptionType : byte
    {
        Unknown = 0,
        BrireliaSubscription = 1,
        TestPathSubscription  = 2,
        BleSubscription       = 3
    }
}
