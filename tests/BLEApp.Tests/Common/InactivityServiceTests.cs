/*
 * Checks that the inactivity service counts an hour from the last user activity, passing time
 * through the fixture's utilities rather than waiting for it.
 */
using System;
using Mobile.Common.Core;
using Xunit;

namespace BLEApp.Tests.Common
{
    [Collection(AppCoreCollection.Name)]
    public class InactivityServiceTests
    {
        private readonly AppCoreFixture _fixture;

        public InactivityServiceTests(AppCoreFixture fixture)
        {
            _fixture = fixture;
        }

        [Fact]
        public void InactivityIsDetectedAfterAnHourWithoutUserActivity()
        {
            var inactivityService = AppCore.Instance.Services.InactivityService;
            int detected = 0;
            EventHandler onDetected = (sender, e) => detected++;
            inactivityService.OnInactivityDetected += onDetected;

            try
            {
                inactivityService.Start();

                // After 59 minutes, user activity restarts the count, and 59 more minutes leave it
                // one short, so there are 0 detections. The next minute reaches 60 since the
                // activity and gives exactly 1.
                PassTime(TimeSpan.FromMinutes(59));
                _fixture.Application.RaiseOnUserActivityAppeared();
                _fixture.Application.WaitForUIThread();
                PassTime(TimeSpan.FromMinutes(59));
                Assert.Equal(0, detected);

                PassTime(TimeSpan.FromMinutes(1));
                Assert.Equal(1, detected);
            }
            finally
            {
                // The service and its event belong to the whole process, so it is stopped and the
                // handler removed even when an assert fails. Otherwise later tests would keep
                // counting here.
                inactivityService.Stop();
                inactivityService.OnInactivityDetected -= onDetected;
            }
        }

        /// <summary>
        /// AdvanceTime moves every timer of the process, and waiting for the UI thread lets the
        /// handlers the timers queued run before the count is read.
        /// </summary>
        private void PassTime(TimeSpan time)
        {
            _fixture.Utils.AdvanceTime(time);
            _fixture.Application.WaitForUIThread();
        }
    }
}
