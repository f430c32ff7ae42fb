// Stands in for the Android timer (DroidTimer) that UtilsProvider.CreateTimer made: it elapses in real time, and
// PlatformUtils.AdvanceTime lets time pass for it at once.
using System;
using System.Threading;

namespace BLEApp.Platform
{
    public class PlatformTimer : Mobile.Common.Application.Interfaces.Utils.ITimer
    {
        private readonly object _lock = new object();
        private readonly Timer _timer;
        private double _interval;
        private bool _enabled;
        private double _elapsedMilliseconds;

        public PlatformTimer(double intervalMilliseconds)
        {
            _interval = intervalMilliseconds;
            _timer = new Timer(state => Elapse());
        }

        public double Interval
        {
            get { return _interval; }
            set
            {
                lock (_lock)
                {
                    _interval = value;
                    if (_enabled)
                    {
                        Schedule();
                    }
                }
            }
        }

        public bool Enabled
        {
            get { return _enabled; }
            set
            {
                if (value)
                {
                    Start();
                }
                else
                {
                    Stop();
                }
            }
        }

        public bool AutoReset { get; set; } = true;

        public event EventHandler<DateTime> OnTimerElapsed;

        public void Start()
        {
            lock (_lock)
            {
                _enabled = true;
                Schedule();
            }
        }

        public void Stop()
        {
            lock (_lock)
            {
                _enabled = false;
                _timer.Change(Timeout.Infinite, Timeout.Infinite);
            }
        }

        public void Restart()
        {
            Stop();
            Start();
        }

        // Time passes for the running timer; it elapses when its interval is full
        public void Advance(TimeSpan time)
        {
            lock (_lock)
            {
                if (!_enabled || _interval <= 0)
                {
                    return;
                }

                _elapsedMilliseconds += time.TotalMilliseconds;
                if (_elapsedMilliseconds < _interval)
                {
                    return;
                }
            }

            // Only Advance adds to the count: a 500 ms timer advanced by 300 ms twice fires at the
            // second call, and the spare 100 ms are dropped because Schedule zeroes the count. The
            // real Timer still fires on its own at the full interval.
            Elapse();
        }

        private void Elapse()
        {
            lock (_lock)
            {
                if (!_enabled)
                {
                    return;
                }

                if (AutoReset)
                {
                    Schedule();
                }
                else
                {
                    _enabled = false;
                    _timer.Change(Timeout.Infinite, Timeout.Infinite);
                }
            }

            OnTimerElapsed?.Invoke(this, DateTime.Now);
        }

        // A new interval starts now
        private void Schedule()
        {
            _elapsedMilliseconds = 0;

            if (_interval > 0)
            {
                _timer.Change(TimeSpan.FromMilliseconds(_interval), Timeout.InfiniteTimeSpan);
            }
        }
    }
}
