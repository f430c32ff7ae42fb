/*
 * Time zone picker that holds the current zone and reports the chosen one through
 * OnTimeZoneSelected.
 */
namespace BLEApp.CrossPlatform.View.Interfaces
{
    using BLEApp.CrossPlatform.View.Models;
    using Mobile.Common.Application.Interfaces;
    using System;

    public interface ITimeZoneSelectionView : IView
    {
        TimeZoneItem TimeZone { get; set; }

        event EventHandler<TimeZoneItem> OnTimeZoneSelected;
    }
}
