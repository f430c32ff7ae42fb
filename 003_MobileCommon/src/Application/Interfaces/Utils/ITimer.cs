/*
 * Timer contract with interval, enabled and auto-reset properties and start, stop and restart
 * calls; the elapsed event carries a DateTime.
 */
using System;

namespace Mobile.Common.Application.Interfaces.Utils
{
    public interface ITimer
    {
        double Interval { get; set; }
        bool Enabled { get; set; }
        bool AutoReset { get; set; }
        event EventHandler<DateTime> OnTimerElapsed;
        void Start();
        void Stop();
        void Restart();
    }
}
