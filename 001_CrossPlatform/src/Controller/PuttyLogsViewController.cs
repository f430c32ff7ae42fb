/*
 * Drives a log screen that mirrors trace events held by the shared S1000Controller instance. When
 * a view attaches, stored events are copied into view items, filtered by a lowercase substring and
 * pushed to the view, and then the controller is asked to start logging for a saved duration. Live
 * events arrive through controller events and are appended, but shown only if they pass the
 * current filter. View events request start or stop, searching, and mailing the full unfiltered
 * log. Controller subscriptions are made in the constructors and removed only in OnStop.
 */
using System.Collections.Generic;
using BLEApp.CrossPlatform.Model.Device;
using BLEApp.CrossPlatform.View.Interfaces;
using BLEApp.CrossPlatform.View.Models.Log;
using LORVEVIK.Embedded.Messaging.S1000.Events;
using System.Threading.Tasks;
using Mobile.Common.Application.Interfaces;
using Mobile.Common.Core;
using System;
using Mobile.Common.Core.EventHandlers;
using Mobile.Common.Services;
using Mobile.Common.Settings;

namespace BLEApp.CrossPlatform.Controller
{
    public class PuttyLogsViewController : ViewController
    {
        private IPuttyLogsView _logsView;

        private S1000Controller _controller;

        private List<PuttyLogViewItem> _puttyLog;

        private List<IPuttyLogViewItem> _puttyLogFiltered;

        private string _logFilterString = "";

        /// <summary>
        /// Category bit flags passed unchanged to TurnPuttyLog; the parameterless constructor
        /// leaves them at zero.
        /// </summary>
        uint _logCategoriesFlags = 0;
        /// <summary>
        /// Local copy of whether logging runs: seeded from IsPuttyLogOn, then set after a
        /// successful TurnPuttyLog or by the OnPuttyLogTurned event.
        /// </summary>
        private bool _loggingIsActive;

        /// <summary>
        /// Logging duration in minutes, loaded by ReadConfig and converted to seconds only when
        /// sent to the controller.
        /// </summary>
        private uint duration;

        public PuttyLogsViewController()
        {
            _logCategoriesFlags = 0;
            _controller = S1000Controller.Instance;
            _loggingIsActive = _controller.IsPuttyLogOn;
            _controller.OnNewPuttyLogEvent += Controller_OnNewPuttyLogEvent;
            _controller.OnPuttyLogTurned += Controller_OnPuttyLogStarted;

        }
               
        public PuttyLogsViewController(uint flags)
        {
            _logCategoriesFlags = flags;
            _controller = S1000Controller.Instance;
            _loggingIsActive = _controller.IsPuttyLogOn;
            _controller.OnNewPuttyLogEvent += Controller_OnNewPuttyLogEvent;
            _controller.OnPuttyLogTurned += Controller_OnPuttyLogStarted;
        }

        /// <summary>
        /// Order matters: ReadConfig must set duration before BindView copies it into the timer
        /// field and before RunPuttyLogs uses it, and UpdateLog runs first so stored events are
        /// listed before the start request.
        /// </summary>
        public override async void OnViewAttached(IView view)
        {
            base.OnViewAttached(view);

            _logsView = view as IPuttyLogsView;

            ReadConfig();
            BindView();
            
            UpdateLog();

            await ShowLoadingView("");
            // Always requests a start; if logging is already on, RunPuttyLogs makes no controller
            // call and only syncs the view.
            await RunPuttyLogs(true, duration);
            await HideLoadingView();
        }

        public override void OnStop()
        {
            _controller.OnNewPuttyLogEvent -= Controller_OnNewPuttyLogEvent;
            _controller.OnPuttyLogTurned -= Controller_OnPuttyLogStarted;
            base.OnStop();
        }

        private void BindView()
        {
            if (_logsView != null)
            {
                AddHandler(new CoreEventHandler<IPuttyLogRunArgs>(handler => _logsView.OnRunPutty += handler, OnRunPuttyRequested));
                AddHandler(new CoreEventHandler<string>(handler => _logsView.OnSearch += handler, OnSearchRequested));
                AddHandler(new CoreEventHandler<string>(handler => _logsView.OnEmailLog += handler, OnEmailLogRequested));

                AddHandler(new CoreEventHandler(handler => _logsView.OnLogsViewBack += handler, () => { PushOnCloseButtonPressed(); }));

                // The view timer shows minutes, matching the stored duration unit.
                _logsView.PuttyTimerValue = (int)duration;
                _logsView.PuttyTimerEditTextEnabled = !_loggingIsActive;
            }
        }

        private void UpdateLog()
        {
            if(_controller != null)
            {
                List<PuttyLogTraceEvent> evs = _controller.GetPuttyLogs();

                // The list instance is kept across reloads; clearing it stops a second UpdateLog
                // from duplicating entries.
                if (_puttyLog == null)
                {
                    _puttyLog = new List<PuttyLogViewItem>();
                }
                else
                {
                    _puttyLog.Clear();
                }

                if (_puttyLog != null)
                {
                    foreach (var item in evs)
                    {
                        PuttyLogViewItem logVI = new PuttyLogViewItem() { Category = (int)item.Source, MessageType = (int)item.MessageType, Text = item.MessageText, Time = item.Timestamp };
                        _puttyLog.Add(logVI);
                    }
                }

                // FilterLogs rebuilds _puttyLogFiltered from the reloaded items with the last
                // filter string, so a prior search survives the reload.
                FilterLogs(_logFilterString);
            }

            if(_logsView != null)
            {
                _logsView.SetLog(_puttyLogFiltered);
            }
        }

        private async void OnRunPuttyRequested(IPuttyLogRunArgs runLogArgs)
        {
            if(runLogArgs != null)
            {
                // Only a start request with a changed duration is persisted. Example: stored 5,
                // start with 10 gives duration 10, saved, and TurnPuttyLog receives 600 seconds.
                if(runLogArgs.Start && runLogArgs.DurationMinutes != (int)duration)
                {
                    duration = (uint)runLogArgs.DurationMinutes;
                    SaveConfig();
                }

                await ShowLoadingView("");
                await RunPuttyLogs(runLogArgs.Start, (uint)runLogArgs.DurationMinutes);
                await HideLoadingView();
            }
        }

        private async Task RunPuttyLogs(bool start, uint durationMinutes)
        {
            // A request equal to the current state skips the controller and just refreshes the run
            // flag and timer field.
            if(start != _loggingIsActive)
            {
                if (_controller != null)
                {
                    // Minutes are multiplied by 60 here, so the controller receives seconds.
                    bool res = await _controller.TurnPuttyLog(start, _logCategoriesFlags, durationMinutes * 60);

                    // On failure the run flag keeps its old value, yet the clearing and timer
                    // field below still follow the requested state.
                    if (res)
                    {
                        _loggingIsActive = start;
                        if (_logsView != null)
                        {
                            _logsView.LogIsRuned = start;
                        }
                    }

                    if (!start)
                    {
                        // Stopping also clears the log kept by the controller.
                        _controller.ClearPuttyLog();
                        _logsView.PuttyTimerEditTextEnabled = true;
                    }
                    else
                    {
                        _logsView.PuttyTimerEditTextEnabled = false;
                    }
                }
            }
            else
            {
                if (_logsView != null)
                {
                    _logsView.LogIsRuned = _loggingIsActive;
                    _logsView.PuttyTimerEditTextEnabled = !_loggingIsActive;
                }
            }
        }

        private async void OnEmailLogRequested(string emailAddress)
        {
            SendEmailTo(emailAddress);
        }

        private async void OnSearchRequested(string searchRequest)
        {
            FilterLogs(searchRequest);
        }

        private void Controller_OnNewPuttyLogEvent(object sender, PuttyLogTraceEvent e)
        {
            // Items go into the full list regardless of filter so a later search can find them;
            // events arriving before UpdateLog creates the list are dropped.
            if(_puttyLog != null && e != null)
            {
                PuttyLogViewItem logVI = new PuttyLogViewItem() { Category = (int)e.Source, MessageType = (int)e.MessageType, Text = e.MessageText, Time = e.Timestamp };
                _puttyLog.Add(logVI);
                if(_logsView != null)
                {
                    if (LogPassesFilter(logVI))
                    {
                        _logsView.AddLogEvent(logVI);
                    }
                }
            }
        }


        /// <summary>
        /// Follows state changes the controller reports, including ones not started from this
        /// screen, keeping the timer field editable only while logging is off.
        /// </summary>
        private void Controller_OnPuttyLogStarted(object sender, bool started)
        {
            _loggingIsActive = started;
            if (_logsView != null)
            {
                _logsView.LogIsRuned = _loggingIsActive;
                _logsView.PuttyTimerEditTextEnabled = !_loggingIsActive;
            }
        }

        private void FilterLogs(string filterStr)
        {
            // The filtered list is reused, so the view receives the same instance on every SetLog.
            if(_puttyLogFiltered == null)
            {
                _puttyLogFiltered = new List<IPuttyLogViewItem>();
            }
            else
            {
                _puttyLogFiltered.Clear();
            }

            // Stored lowercase to match the lowercased item text; a null or empty filter clears it
            // and every item passes.
            if (!String.IsNullOrEmpty(filterStr))
            {
                _logFilterString = filterStr.ToLower();
            }
            else
            {
                _logFilterString = "";
            }

            foreach (var item in _puttyLog)
            {
                if (LogPassesFilter(item))
                {
                    _puttyLogFiltered.Add(item);
                }
            }

            _logsView.SetLog(_puttyLogFiltered);
        }

        /// <summary>
        /// Matches case-insensitively on the item's ToString text. Example: filter "Err" is stored
        /// as "err" and matches an item whose text holds "ERROR". A null item becomes an empty
        /// string and passes only when the filter is empty.
        /// </summary>
        private bool LogPassesFilter(IPuttyLogViewItem logItem)
        {
            string logIt;

            if (logItem != null)
            {
                logIt = logItem.ToString().ToLower();
            }
            else
            {
                logIt = "";
            }

            if (String.IsNullOrEmpty(_logFilterString) || logIt.Contains(_logFilterString))
            {
                return true;
            }
            return false;
        }

        private void SendEmailTo(string email)
        {
            // Subject carries the device Bluetooth name and the local time at send.
            string emailSubject = "LORVEVIK Logs for device [" + _controller.BluetoothName + "] per " + System.DateTime.Now.ToString("dd MMM yyyy HH:mm:ss");
            string emailBody = MakeLogText();
            IEMailSender mailSender = AppCore.Instance.NativeComponents.EMailSender;
            // With no native mail sender the request is silently dropped.
            if(mailSender != null)
            {
                mailSender.SendEMail(email, emailBody, emailSubject, null);
            }
        }

        /// <summary>
        /// Uses the unfiltered list, one item per line each ending in a newline; a null list yields
        /// an empty string.
        /// </summary>
        private string MakeLogText()
        {
            if(_puttyLog == null) { return ""; }

            string logText = "";
            foreach (var item in _puttyLog)
            {
                logText += item.ToString() + "\n";
            }
            return logText;
        }

        private void ReadConfig()
        {
            // Settings hold the duration in minutes, as entered in the view.
            duration = MobileSettings.Instance.PuttyLogDuration;
        }

        private void SaveConfig()
        {
            // Called only when a start request changes the duration.
            MobileSettings.Instance.PuttyLogDuration = duration;
        }
    }
}
