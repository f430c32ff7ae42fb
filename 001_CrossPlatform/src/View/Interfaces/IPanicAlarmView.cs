/*
 * Panic alarm screen where the user picks one of the listed outputs and switches panic on or off.
 * The on, off and back events have no payload, while a selection change passes an int.
 */
namespace BLEApp.CrossPlatform.View.Interfaces
{
    using BLEApp.CrossPlatform.Controller;
    using BLEApp.CrossPlatform.View.Models.Controls;
    using Mobile.Common.Application.Interfaces;
    using System;
    using System.Collections.Generic;

    public interface IPanicAlarmView : IView
    {
        // Panic output
        List<TempOutputViewItem> Outputs { get; set; }
        TempOutputViewItem SelectedOutput { get; set; }
        bool PanicIsOn { get; set; }

        event EventHandler OnPanicOnButtonClicked;
        event EventHandler OnPanicOffButtonClicked;
        event EventHandler<int> OnPanicOutputSelectionChanged;
        event EventHandler OnPanicAlarmBack;
    }
}
