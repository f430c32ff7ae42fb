/*
 * Contract for the main device screen, with dashboard, events, controls and settings fragments.
 * The code behind it pushes in device identity, signal and connection indicators, and the node,
 * control and event collections. It then calls the Update and Set methods to redraw. The view
 * answers with events for drawer menu actions, fragment display, node updates, diagnostics and
 * control or card interaction.
 */
namespace BLEApp.CrossPlatform.View.Interfaces
{
    using BLEApp.CrossPlatform.Services;
    using BLEApp.CrossPlatform.View.Interfaces.Controls;
    using BLEApp.CrossPlatform.Model;
    using BLEApp.CrossPlatform.Model.Device;
    using BLEApp.CrossPlatform.Resources;
    using BLEApp.CrossPlatform.View.Interfaces.Settings;
    using BLEApp.CrossPlatform.View.Models;
    using BLEApp.CrossPlatform.View.Models.Boards;
    using Mobile.Common.Application.Interfaces;
    using System;
    using System.Collections;
    using System.Collections.Generic;

    public interface IHomeView : IView
    {
        // Devices info
        string DeviceSignal { get; set; }
        DeviceSignalLevel SignalLevel { get; set; }

        // Device 
        string DeviceName { get; set; }
        string DeviceId { get; set; }

        /// <summary>
        /// All three dictionaries are keyed by int; controls are held in separate left and right
        /// sets, which match the item's Position.
        /// </summary>
        Dictionary<int, IDeviceNodeViewItem> DeviceNodes { get; set; }        
        Dictionary<int, IDeviceControlViewItem> DeviceLeftControls { get; set; }
        Dictionary<int, IDeviceControlViewItem> DeviceRightControls { get; set; }

        IList<DeviceNodeEventViewItem> DeviceNodeEvents { get; set; }

        /// <summary>
        /// The settings fragment reads this ISettings object, whose own events request reboots,
        /// firmware checks, and network or system configuration.
        /// </summary>
        ISettings Settings { get; set; }
        // Putty 
        bool PuttyLogOn { get; set; }

        // DrawMenu
        event EventHandler OnDisconnectRequested;
        event EventHandler OnCloseRequested;
        event EventHandler OnFrequentlyAskedQuestionsRequested;
        event EventHandler OnSyncDataRequested;
        event EventHandler OnQRGRequested;
        event EventHandler OnConnectToBrireliaRequested;
        event EventHandler OnDevelopmentSettingsUpdated;
        event EventHandler OnMenuPanicAlarmRequested;
        event EventHandler OnAppSettingsRequested;
        /// <summary>
        /// Carries a uint, the same type as ISettings.LogCategoriesFlags.
        /// </summary>
        event EventHandler<uint> OnPuttyLogsRequested;
        event EventHandler OnActivityResumed;

        DevelopmentSettings DevelopmentSettings { get; set; }

        //Connections state
        BrireliaSiteStatus BrireliaStatus { get; set; }
            BrireliaSiteStatusExt BrireliaDeviceStatus { get; set; }
            EthernetPortState EthernetStatus { get; set; }
            WifiSignalLevelState WifiStatus { get; set; }
            CellularNetworkStatus CellularStatus { get; set; }
            int BrireliaProgress { get; set; }

        // Events tab event events
        event EventHandler<DeviceNodeSelection> OnDeviceNodeUpdated;
        event EventHandler OnEventsTabDateTimeHeaderClicked;
        event EventHandler OnEventsTabEventsListUpdateRequested;
        event EventHandler<DeviceNode> OnDiagnosticViewRequested;

        //Fragment Shown events
        event EventHandler OnDashboardFragmentShown;
        event EventHandler OnEventsFragmentShown;
        event EventHandler OnControlsFragmentShown;
        event EventHandler OnSettingsFragmentShown;

        //Control event events
        event EventHandler<int> OnDeviceControlViewItemClicked;
        event EventHandler<int> OnCardFocusReceived;
        event EventHandler<int> OnNextBoardRequested;

        void UpdateCards();
        /// <summary>
        /// Two overloads: one redraws the events of all nodes, the other only those of the given
        /// node. Both take the sort direction.
        /// </summary>
        void UpdateDeviceNodeEvents(bool orderAscending);
        void UpdateDeviceNodeEvents(DeviceNode node, bool orderAscending);
        /// <summary>
        /// Descriptors are keyed by int, like DeviceNodes.
        /// </summary>
        void SetDeviceNodeDescriptors(Dictionary<int, DeviceNodeDescriptor> descriptors);
        void UpdateControls();
        void ResetDashboard();

        /// <summary>
        /// Boards can be refreshed one at a time through UpdateCurrentBoard, or all together from a
        /// list.
        /// </summary>
        void UpdateCurrentBoard(BoardParams parameters);
        void UpdateAllBoards(List<BoardParams> boards);

        // Progress
        bool IsLoadingEvents { get; set; }
    }
}
