/*
 * Two operator access states; Login is zero, so it is the default value.
 */
namespace BLEApp.CrossPlatform.View.Models
{
    public enum OperatorAccessState
    {
        Login,
        Logoff
    }
}
