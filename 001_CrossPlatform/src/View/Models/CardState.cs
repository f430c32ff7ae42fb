/*
 * Card state with a single member, Empty, which is also the default.
 */
namespace BLEApp.CrossPlatform.View.Models
{
    public enum CardState
    {
        Empty = 0
    }
}
