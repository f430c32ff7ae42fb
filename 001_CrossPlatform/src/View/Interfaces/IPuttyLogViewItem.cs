    /*
     * One log entry as shown in the list: numeric message type, category id and name, text,
     * timestamp, status and icon code.
     */
    namespace BLEApp.CrossPlatform.View.Interfaces
    {
        using Mobile.Common.Application.Interfaces;
        using System;

        public interface IPuttyLogViewItem
        {
            int MessageType { get; set; }
            int Category { get; set; }
            string CategoryName { get; set; }
            string Text { get; set; }
            DateTime Time { get; set; }
            int Status { get; set; }
            int Icon { get; set; }
        }
    }
