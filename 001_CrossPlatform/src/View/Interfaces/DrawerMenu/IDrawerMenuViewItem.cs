/*
 * One drawer menu entry with a read-only id and title, a settable enabled flag, and an
 * EnabledChanged event that carries a bool.
 */
namespace BLEApp.CrossPlatform.View.Interfaces.DrawerMenu
{
    using BLEApp.CrossPlatform.View.Models.DrawerMenu;
    using System;

    public interface IDrawerMenuViewItem
    {
        DrawerMenuItem Id { get; }
        string Title { get; }

        bool Enabled { get; set; }

        event EventHandler<bool> EnabledChanged;
    }
}
