/*
 * Network test results screen with separate Ethernet and GPRS test lists, an overall
 * NetworkTestController status, and passed, failed and completed percentages. It raises events to
 * rerun the tests or to finish or cancel them.
 */
namespace BLEApp.CrossPlatform.View.Interfaces
{
    using BLEApp.CrossPlatform.Controller;
    using BLEApp.CrossPlatform.View.Models.NetworkTest;
    using Mobile.Common.Application.Interfaces;
    using System;
    using System.Collections.Generic;

    public interface INetworkTestView : IView
    {
        List<NetworkTestViewItem> EthernetTests { get; set; }
        List<NetworkTestViewItem> GprsTests { get; set; }
        NetworkTestController.NetworkTestStatus Status { get; set; }

        int TestPassedPercents { get; set; }
        int TestFailedPercents { get; set; }
        int CompletedPercents { get; set; }

        event EventHandler OnRetestRequested;
        event EventHandler OnTestDoneOrCancelled;
    }
}
