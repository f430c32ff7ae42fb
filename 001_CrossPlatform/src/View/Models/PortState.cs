/*
 * Two port states; Connected is zero, so an unassigned value reads Connected.
 */
namespace BLEApp.CrossPlatform.View.Models
{
    public enum PortState
    {
        Connected,
        Fail
    }
}
