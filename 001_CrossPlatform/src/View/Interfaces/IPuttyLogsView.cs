/*
 * Log viewer that the code behind it fills with SetLog or extends one entry at a time with
 * AddLogEvent. The view raises events to start or stop a run, to email or search the log with a
 * string, and to go back.
 */
namespace BLEApp.CrossPlatform.View.Interfaces
{
    using BLEApp.CrossPlatform.Controller;
    using Mobile.Common.Application.Interfaces;
    using System;
    using System.Collections.Generic;

    public interface IPuttyLogsView : IView
    {
        IList<IPuttyLogViewItem> TheLog { get; set; }

        /// <summary>
        /// Write-only flag telling the view whether a log run is active.
        /// </summary>
        bool LogIsRuned { set; }

        bool PuttyTimerEditTextEnabled { get; set; }
        int PuttyTimerValue { get; set; }

        void AddLogEvent(IPuttyLogViewItem newEvent);
        void SetLog(IEnumerable<IPuttyLogViewItem> events);

        event EventHandler<IPuttyLogRunArgs> OnRunPutty;
        event EventHandler<string> OnEmailLog;
        event EventHandler<string> OnSearch;
        event EventHandler OnLogsViewBack;
    }
}
