    /*
     * Location picker that shows a GPSLocation and reports the user's chosen location through
     * OnGPSLocationSelected.
     */
    namespace BLEApp.CrossPlatform.View.Interfaces
    {
        using BLEApp.CrossPlatform.View.Models;
        using Mobile.Common.Application.Interfaces;
        using System;

        public interface IGPSLocationView : IView
        {
            GPSLocation Location { get; set; }

            event EventHandler<GPSLocation> OnGPSLocationSelected;
        }
    }
