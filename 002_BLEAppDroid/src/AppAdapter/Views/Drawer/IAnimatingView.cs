/*
 * Declares a read-write flag for whether a view is animating.
 */
namespace BLEApp.Droid.AppAdapter.Views.Drawer
{
    public interface IAnimatingView
    {
        bool IsAnimating { get; set; }
    }
}
