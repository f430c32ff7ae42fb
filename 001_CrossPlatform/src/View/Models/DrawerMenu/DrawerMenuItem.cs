/*
 * Drawer menu entries; Settings is the only member, so it is also the default.
 */
namespace BLEApp.CrossPlatform.View.Models.DrawerMenu
{
    public enum DrawerMenuItem
    {
        Settings
    }
}
