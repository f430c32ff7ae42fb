/*
 * Two tamper states; Active is zero, so an unassigned value reads Active.
 */
namespace BLEApp.CrossPlatform.View.Models
{
    public enum TamperState
    {
        Active,
        Secure
    }
}
