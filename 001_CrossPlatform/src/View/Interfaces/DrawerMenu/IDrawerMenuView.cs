/*
 * Drawer menu contract: callers set its items, toggle it open or shut with animation off by
 * default, and subscribe to item selection.
 */
namespace BLEApp.CrossPlatform.View.Interfaces.DrawerMenu
{
    using System;
    using System.Collections.Generic;

    public interface IDrawerMenuView
    {
        bool Visible { get; }
        IList<IDrawerMenuViewItem> MenuItems { get; set; }
        void ToggleMenu(bool animated = false);
        event EventHandler<IDrawerMenuViewItem> OnMenuItemSelected;
    }
}
