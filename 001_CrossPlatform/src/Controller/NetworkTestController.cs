/*
 * Runs a network self-test on the connected S1000 device and shows its results. It keeps two lists
 * of test items, Ethernet and GPRS, whose IDs match the TestId values. Once a view is attached, it
 * subscribes to the S1000Controller singleton's test events and starts a test. Each result event
 * writes pass/fail states into the matching list, pushes the list to the view and recomputes the
 * progress percentages. Each state property writes through to the view whenever one is attached,
 * so setting a property is also how the screen gets refreshed.
 */
using System;
using System.Collections.Generic;
using BLEApp.CrossPlatform.View.Models.NetworkTest;
using Mobile.Common.Application.Models;
using BLEApp.CrossPlatform.Model.Device;
using BLEApp.CrossPlatform.View.Interfaces;
using LORVEVIK.Embedded.Messaging.S1000;
using Mobile.Common.Core.EventHandlers;

namespace BLEApp.CrossPlatform.Controller
{
    public class NetworkTestController : ViewController
    {
        #region TestIds

        /// <summary>
        /// Numbers the individual checks; the callbacks cast each item's ID to this enum, so the
        /// values must stay equal to the IDs given in the constructor (1 to 11 Ethernet, 12 to 23
        /// GPRS).
        /// </summary>
        public enum TestId
        {
            // ethernet
            Ethernet_MacAddressValid = 1,
            Ethernet_Enabled = 2,
            Ethernet_PluggedIn = 3,
            Ethernet_S1000IP = 4,
            Ethernet_GatewayAvailable = 5,
            Ethernet_DNSAvailable = 6,
            Ethernet_BrireliaAddressConfigured = 7,
            Ethernet_BrireliaAddressResolved = 8,
            Ethernet_BrireliaAddressValid = 9,
            Ethernet_BrireliaPortValid = 10,
            Ethernet_BrireliaConnected = 11,
            // Gprs
            GPRS_Enabled = 12,
            GPRS_ModemInitialised = 13,
            GPRS_SimCardValid = 14,
            GPRS_SignalStrength = 15,
            GPRS_NetworkCarrier = 16,
            GPRS_S1000IP = 17,
            GPRS_DataNetworkAvailable = 18,
            GPRS_BrireliaAddressConfigured = 19,
            GPRS_BrireliaAddressResolved = 20,
            GPRS_BrireliaAddressValid = 21,
            GPRS_BrireliaPortValid = 22,
            GPRS_BrireliaConnected = 23
        }

        #endregion

        #region NetworkTestStatus
        /// <summary>
        /// Overall test state: NotStarted after construction, InProgress when the device reports a
        /// start, and Completed or Aborted from the completion event or from CalcTestPercents.
        /// </summary>
        public enum NetworkTestStatus
        {
            NotStarted = 0,
            InProgress = 1,
            Completed = 2,
            Aborted = 3
        }
        #endregion

        /// <summary>
        /// Backing field; the private setter below is the only path that mirrors a change to the
        /// view.
        /// </summary>
        private NetworkTestStatus status;
        /// <summary>
        /// Read publicly but changed only inside the controller; assigning it while a view is
        /// attached updates the view's status at once.
        /// </summary>
        public NetworkTestStatus Status
        {
            get { return status; }
            private set
            {
                status = value;
                if (_view != null)
                {
                    _view.Status = status;
                }
            }
        }

        private int testPassedPercents;
        /// <summary>
        /// Share of all test items that passed, as a whole number from 0 to 100; CalcTestPercents
        /// sets it after each result event.
        /// </summary>
        public int TestPassedPercents
        {
            get { return testPassedPercents; }
            set
            {
                testPassedPercents = value;
                if (_view != null)
                {
                    _view.TestPassedPercents = TestPassedPercents;
                }
            }
        }

        private int testFailedPercents;
        /// <summary>
        /// Share of all test items that failed, as a whole number from 0 to 100; set the same way
        /// as the passed share.
        /// </summary>
        public int TestFailedPercents
        {
            get { return testFailedPercents; }
            set
            {
                testFailedPercents = value;
                if (_view != null)
                {
                    _view.TestFailedPercents = testFailedPercents;
                }
            }
        }

        private int completedPercents;
        /// <summary>
        /// Share of items that have either passed or failed; CalcTestPercents marks the test
        /// Completed when this reaches 100.
        /// </summary>
        public int CompletedPercents
        {
            get { return completedPercents; }
            set
            {
                completedPercents = value;
                if (_view != null)
                {
                    _view.CompletedPercents = completedPercents;
                }
            }
        }


        /// <summary>
        /// Null until OnViewAttached runs, which is why every setter checks it before writing
        /// through.
        /// </summary>
        protected INetworkTestView _view;
        /// <summary>
        /// Holds S1000Controller.Instance once a view has been attached; the result events are
        /// subscribed through it.
        /// </summary>
        protected S1000Controller _controller;

        protected List<NetworkTestViewItem> _ethernetTests;
        /// <summary>
        /// Reassigning this property, even with the same list, is how the controller tells the view
        /// to redraw the Ethernet results.
        /// </summary>
        public List<NetworkTestViewItem> EthernetTests
        {
            get
            {
                return _ethernetTests;
            }
            private set
            {
                _ethernetTests = value;
                if (_view != null)
                {
                    _view.EthernetTests = _ethernetTests;
                }
            }
        }

        protected List<NetworkTestViewItem> _gprsTests;
        /// <summary>
        /// Same write-through pattern as EthernetTests, for the GPRS results.
        /// </summary>
        public List<NetworkTestViewItem> GprsTests
        {
            get
            {
                return _gprsTests;
            }
            private set
            {
                _gprsTests = value;
                if (_view != null)
                {
                    _view.GprsTests = _gprsTests;
                }
            }
        }

        /// <summary>
        /// Builds both result lists before any view exists, so the setters store state without
        /// pushing it; BindView pushes it later. CompletedPercents is left at its default of 0.
        /// </summary>
        public NetworkTestController() : base()
        {
        	{
		        // Capacity 11 matches the eleven Ethernet checks; each ID must equal the TestId
		        // member for the same check.
		        var list_1 = new List<NetworkTestViewItem>(11);
		        // The MAC item starts with only the failure postfix as its description; the
		        // Ethernet result handler later puts the reported MAC address in front of it.
		        list_1.Add(new NetworkTestViewItem{ID = 1, Text = _utils.GetLocalizedString(LocalizedStringKey.Ethernet_MacAdressValid),
						Description = _utils.GetLocalizedString(LocalizedStringKey.MAC_FailurePostfix)});
		        list_1.Add(new NetworkTestViewItem{ID = 2, Text = _utils.GetLocalizedString(LocalizedStringKey.Ethernet_Enabled),
						Description = _utils.GetLocalizedString(LocalizedStringKey.Ethernet_EnabledDescription)});
		        list_1.Add(new NetworkTestViewItem{ID = 3, Text = _utils.GetLocalizedString(LocalizedStringKey.Ethernet_PluggedIn),
						Description = _utils.GetLocalizedString(LocalizedStringKey.Ethernet_PluggedInDescription)});
		        list_1.Add(new NetworkTestViewItem{ID = 4, Text = _utils.GetLocalizedString(LocalizedStringKey.Ethernet_S1000IPAddressValid),
						Description = _utils.GetLocalizedString(LocalizedStringKey.Ethernet_S1000IPAddressValidDescription)});
		        list_1.Add(new NetworkTestViewItem{ID = 5, Text = _utils.GetLocalizedString(LocalizedStringKey.Ethernet_GatewayAvailable),
						Description = _utils.GetLocalizedString(LocalizedStringKey.Ethernet_GatewayAvailableDescription)});
		        list_1.Add(new NetworkTestViewItem{ID = 6, Text = _utils.GetLocalizedString(LocalizedStringKey.Ethernet_DNSAvailable),
						Description = _utils.GetLocalizedString(LocalizedStringKey.Ethernet_DNSAvailableDescription)});
		        list_1.Add(new NetworkTestViewItem{ID = 7, Text = _utils.GetLocalizedString(LocalizedStringKey.Ethernet_BrireliaAddressConfigured),
						Description = _utils.GetLocalizedString(LocalizedStringKey.Ethernet_BrireliaAddressConfiguredDescription)});
		        list_1.Add(new NetworkTestViewItem{ID = 8, Text = _utils.GetLocalizedString(LocalizedStringKey.Ethernet_BrireliaAddressResolved),
						Description = _utils.GetLocalizedString(LocalizedStringKey.Ethernet_BrireliaAddressResolvedDescription)});
		        list_1.Add(new NetworkTestViewItem{ID = 9, Text = _utils.GetLocalizedString(LocalizedStringKey.Ethernet_BrireliaAddressValid),
						Description = _utils.GetLocalizedString(LocalizedStringKey.Ethernet_BrireliaAddressValidDescription)});
		        list_1.Add(new NetworkTestViewItem{ID = 10, Text = _utils.GetLocalizedString(LocalizedStringKey.Ethernet_BrireliaPortValid),
						Description = _utils.GetLocalizedString(LocalizedStringKey.Ethernet_BrireliaPortValidDescription)});
		        list_1.Add(new NetworkTestViewItem{ID = 11, Text = _utils.GetLocalizedString(LocalizedStringKey.Ethernet_BrireliaConnected),
						Description = _utils.GetLocalizedString(LocalizedStringKey.Ethernet_BrireliaConnectedDescription)});
		        EthernetTests = list_1;
	        }

            {
                // Capacity 12 matches the twelve GPRS checks, IDs 12 to 23.
                var list_2 = new List<NetworkTestViewItem>(12);
                list_2.Add(new NetworkTestViewItem { ID = 12, Text = _utils.GetLocalizedString(LocalizedStringKey.GPRS_Enabled),
                    Description = _utils.GetLocalizedString(LocalizedStringKey.GPRS_EnabledDescription) });
                // The modem item has no fixed description; it is filled in from the modem error
                // code when GPRS results arrive.
                list_2.Add(new NetworkTestViewItem { ID = 13, Text = _utils.GetLocalizedString(LocalizedStringKey.GPRS_ModemInitialized),
                    Description = "" });
                list_2.Add(new NetworkTestViewItem { ID = 14, Text = _utils.GetLocalizedString(LocalizedStringKey.GPRS_SIMCardValid),
                    Description = _utils.GetLocalizedString(LocalizedStringKey.GPRS_SIMCardValidDescription) });
                list_2.Add(new NetworkTestViewItem { ID = 15, Text = _utils.GetLocalizedString(LocalizedStringKey.GPRS_SignalStrengthOK),
                    Description = _utils.GetLocalizedString(LocalizedStringKey.GPRS_SignalStrengthOkDescription) });
                list_2.Add(new NetworkTestViewItem { ID = 16, Text = _utils.GetLocalizedString(LocalizedStringKey.GPRS_NetworkCarrierRegistered),
                    Description = _utils.GetLocalizedString(LocalizedStringKey.GPRS_NetworkCarrierRegisteredDescription) });
                list_2.Add(new NetworkTestViewItem { ID = 17, Text = _utils.GetLocalizedString(LocalizedStringKey.GPRS_S1000IPAddressValid),
                    Description = _utils.GetLocalizedString(LocalizedStringKey.GPRS_S1000IPAddressValidDescription) });
                list_2.Add(new NetworkTestViewItem { ID = 18, Text = _utils.GetLocalizedString(LocalizedStringKey.GPRS_DataNetworkAvailable),
                    Description = _utils.GetLocalizedString(LocalizedStringKey.GPRS_DataNetworkAvailableDescription) });
                list_2.Add(new NetworkTestViewItem { ID = 19, Text = _utils.GetLocalizedString(LocalizedStringKey.GPRS_BrireliaAddressConfigured),
                    Description = _utils.GetLocalizedString(LocalizedStringKey.GPRS_BrireliaAddressConfiguredDescription) });
                list_2.Add(new NetworkTestViewItem { ID = 20, Text = _utils.GetLocalizedString(LocalizedStringKey.GPRS_BrireliaAddressResolved),
                    Description = _utils.GetLocalizedString(LocalizedStringKey.GPRS_BrireliaAddressResolvedDescription) });
                list_2.Add(new NetworkTestViewItem { ID = 21, Text = _utils.GetLocalizedString(LocalizedStringKey.GPRS_BrireliaAddressValid),
                    Description = _utils.GetLocalizedString(LocalizedStringKey.GPRS_BrireliaAddressValidDescription) });
                list_2.Add(new NetworkTestViewItem { ID = 22, Text = _utils.GetLocalizedString(LocalizedStringKey.GPRS_BrireliaPortValid),
                    Description = _utils.GetLocalizedString(LocalizedStringKey.GPRS_BrireliaPortValidDescription) });
                list_2.Add(new NetworkTestViewItem { ID = 23, Text = _utils.GetLocalizedString(LocalizedStringKey.GPRS_BrireliaConnected),
                    Description = _utils.GetLocalizedString(LocalizedStringKey.GPRS_BrireliaConnectedDescription) });

                GprsTests = list_2;
            }

            // These assignments reset the initial state; no view is attached yet, so nothing is
            // pushed.
            Status = NetworkTestStatus.NotStarted;

            TestPassedPercents = 0;
            TestFailedPercents = 0;
        }

        #region Controller callbacks

        /// <summary>
        /// Raised when the device ends the test run; a false flag is shown as Aborted rather than
        /// Completed.
        /// </summary>
        private async void _controller_OnNetTestCompleted(bool completedOk)
        {
			Status = completedOk ? NetworkTestStatus.Completed : NetworkTestStatus.Aborted;
        }

        /// <summary>
        /// Clears the previous run's percentages before the new results arrive, so a retest starts
        /// from zero on screen.
        /// </summary>
        async void _controller_OnNetTestStarted()
        {
			TestPassedPercents = 0;
			TestFailedPercents = 0;
			CompletedPercents = 0;
            Status = NetworkTestStatus.InProgress;
        }

        /// <summary>
        /// Copies each GPRS check result onto the item whose ID maps to it; items whose ID matches
        /// no case are left as they were.
        /// </summary>
        void _controller_OnMobileNetTestingComplete(MobilenetTestResult e)
        {
            foreach (NetworkTestViewItem cur in _gprsTests)
            {
                // The cast depends on item IDs lining up with TestId, as set in the constructor.
                switch ((TestId)cur.ID)
                {
                    case TestId.GPRS_Enabled:
                        cur.Status = e.GPRSEnabled;
                        break;

                    case TestId.GPRS_ModemInitialised:
                        cur.Status = e.ModemInitialisedOk;
                        // Runs on every GPRS result, not only on failure, so the description
                        // always shows the text for the reported error code.
                        cur.Description = MakeGprsErrorDescription(e.ModemInitialisationErrorCode);
                        break;

                    case TestId.GPRS_SimCardValid:
                        cur.Status = e.SIMCardValid;
                        break;

                    case TestId.GPRS_SignalStrength:
                        cur.Status = e.SignalStrengthOk;
                        break;

                    case TestId.GPRS_NetworkCarrier:
                        cur.Status = e.NetworkCarrierOk;
                        break;

                    case TestId.GPRS_S1000IP:
                        cur.Status = e.S1000IPAddressValid;
                        break;

                    case TestId.GPRS_DataNetworkAvailable:
                        cur.Status = e.GPRSDataNetworkAvailable;
                        break;

                    case TestId.GPRS_BrireliaAddressConfigured:
                        cur.Status = e.BrireliaAddressConfigured;
                        break;

                    case TestId.GPRS_BrireliaAddressResolved:
                        cur.Status = e.BrireliaAddressResolved;
                        break;

                    case TestId.GPRS_BrireliaAddressValid:
                        cur.Status = e.BrireliaAddressValid;
                        break;

                    case TestId.GPRS_BrireliaPortValid:
                        cur.Status = e.BrireliaPortValid;
                        break;

                    case TestId.GPRS_BrireliaConnected:
                        cur.Status = e.BrireliaConnectedOK;
                        break;

                    default:
                        break;
                }
            }

            // Self-assignment on purpose: the setter pushes the updated list to the attached view.
            GprsTests = _gprsTests;

            // The percentages count both lists, so Ethernet items that have no result yet count
            // toward the total but not toward passed or failed.
            CalcTestPercents();
        }

        /// <summary>
        /// Ethernet counterpart of the GPRS handler: it copies each check result onto the item with
        /// the matching ID.
        /// </summary>
        void _controller_OnEthernetTestingComplete(EthernetTestResult e)
        {
            foreach (NetworkTestViewItem cur in _ethernetTests)
            {
                switch ((TestId)cur.ID)
                {
                    case TestId.Ethernet_MacAddressValid:
                        cur.Status = e.MacAddressValid;
                        // The description is the reported MAC address followed by the localized
                        // postfix, which replaces the postfix-only text from the constructor.
                        cur.Description = e.FailedMACAddress + _utils.GetLocalizedString(LocalizedStringKey.MAC_FailurePostfix);
                        break;

                    case TestId.Ethernet_Enabled:
                        cur.Status = e.EthernetEnabled;
                        break;

                    case TestId.Ethernet_PluggedIn:
                        cur.Status = e.EthernetPluggedIn;
                        break;

                    case TestId.Ethernet_S1000IP:
                        cur.Status = e.S1000IPAddressValid;
                        break;

                    case TestId.Ethernet_GatewayAvailable:
                        cur.Status = e.GatewayAvailable;
                        break;

                    case TestId.Ethernet_DNSAvailable:
                        cur.Status = e.DNSAvailable;
                        break;

                    case TestId.Ethernet_BrireliaAddressConfigured:
                        cur.Status = e.BrireliaAddressConfigured;
                        break;

                    case TestId.Ethernet_BrireliaAddressResolved:
                        cur.Status = e.BrireliaAddressResolved;
                        break;

                    case TestId.Ethernet_BrireliaAddressValid:
                        cur.Status = e.BrireliaAddressValid;
                        break;

                    case TestId.Ethernet_BrireliaPortValid:
                        cur.Status = e.BrireliaPortValid;
                        break;

                    case TestId.Ethernet_BrireliaConnected:
                        cur.Status = e.BrireliaConnectedOK;
                        break;

                    default:
                        break;
                }
            }

            // Self-assignment pushes the updated Ethernet list to the view.
            EthernetTests = _ethernetTests;

            CalcTestPercents();
        }

        #endregion

        /// <summary>
        /// Counts passed and failed items across both lists and turns them into whole-number
        /// percentages of all items. Items that are neither Passed nor Failed count only toward the
        /// total.
        /// </summary>
        protected void CalcTestPercents()
        {
            int total = 0;
            int failed = 0;
            int passed = 0;

            // GPRS and Ethernet are counted together, so each percentage covers all 23 items the
            // constructor creates.
            foreach (var test in _gprsTests)
            {
                if (test.Status == TestStatus.Failed)
                {
                    ++failed;
                }
                else if (test.Status == TestStatus.Passed)
                {
                    ++passed;
                }
                ++total;
            }

            foreach (var test in _ethernetTests)
            {
                if (test.Status == TestStatus.Failed)
                {
                    ++failed;
                }
                else if (test.Status == TestStatus.Passed)
                {
                    ++passed;
                }
                ++total;
            }

            // Integer division truncates. For example, 12 passed and 11 failed out of 23 gives
            // 1100/23 = 47 failed and 1200/23 = 52 passed.
            TestFailedPercents = (failed * 100) / total;
            TestPassedPercents = (passed * 100) / total;
            // (12 + 11) * 100 / 23 = 100 in that example, though the passed and failed shares only
            // add up to 99.
            CompletedPercents = ((failed + passed) * 100) / total;

            // Makes up for the truncation when the shares sum to exactly 99: the larger share gets
            // the extra point, so 52 passed and 47 failed become 53 and 47. On a tie the failed
            // share gets it. Other sums, such as 64 from 10 passed and 5 failed, are left
            // unchanged.
            if (testFailedPercents + testPassedPercents == 99)
            {
                if (testPassedPercents > testFailedPercents)
                {
                    TestPassedPercents = testPassedPercents + 1;
                }
                else
                {
                    TestFailedPercents = testFailedPercents + 1;
                }
            }

            // Once every item has a pass or fail result, the run is marked Completed, even if no
            // completion event has arrived.
            if (CompletedPercents == 100)
            {
                Status = NetworkTestStatus.Completed;
            }
        }

		/// <summary>
		/// Set while a cancel request is being awaited, so repeated done/cancel clicks do not send
		/// overlapping cancels.
		/// </summary>
		bool _cancelingTests = false;
        /// <summary>
        /// Wires the view's buttons and the device's test events, syncs the view with the current
        /// state, then starts a test. The subscriptions come before InitiateNetworkTest so that
        /// events from the new run reach the handlers here.
        /// </summary>
        public override void OnViewAttached(Mobile.Common.Application.Interfaces.IView view)
        {
            base.OnViewAttached(view);

            // A view that is not an INetworkTestView leaves _view null; the setters' null checks
            // then skip updating the view.
            _view = view as INetworkTestView;

            AddHandler(new CoreEventHandler(
                add => _view.OnBackButtonClicked += add,
                () =>
                {
                    PushOnCloseButtonPressed();
                }));
            AddHandler(new CoreEventHandler(
                add => _view.OnRetestRequested += add,
                () =>
                {
                    // Retest only asks the device to start again; the start event handler then
                    // resets the percentages and status.
                    S1000Controller.Instance.InitiateNetworkTest();
                }));
            AddHandler(new CoreEventHandler(
                add => _view.OnTestDoneOrCancelled += add,
                async () =>
                {
                    // A second click while a cancel is pending is ignored.
                    if (_cancelingTests)
                    {
                        return;
                    }
                    _cancelingTests = true;
                    // The loading view covers the screen until the cancel has finished and the
                    // close has been pushed.
                    ShowLoadingView("");
                    await S1000Controller.Instance.CancelNetworkTest();
                    PushOnCloseButtonPressed();
                    _cancelingTests = false;
                    HideLoadingView();
                }));

            // Pushes the state built in the constructor to the new view before the controller
            // subscribes to results.
            BindView();

            _controller = S1000Controller.Instance;

            // Each AddHandler pairs an event with the handler that updates the matching list or
            // status.
            AddHandler(new CoreEventHandler<EthernetTestResult>
                (add => _controller.OnEthernetTestingComplete += add,
                _controller_OnEthernetTestingComplete));

            AddHandler(new CoreEventHandler<MobilenetTestResult>
                (add => _controller.OnMobileNetTestingComplete += add,
                _controller_OnMobileNetTestingComplete));

            AddHandler(new CoreEventHandler
                (add => _controller.OnNetTestStarted += add,
                _controller_OnNetTestStarted));

            AddHandler(new CoreEventHandler<bool>
                (add => _controller.OnNetTestCompleted += add,
                _controller_OnNetTestCompleted));

            // Every attach starts a new test run on the device.
            S1000Controller.Instance.InitiateNetworkTest();
        }

        /// <summary>
        /// On restore, a view of another type does not replace the current _view; BindView then
        /// syncs whichever view is held.
        /// </summary>
        public override void OnViewRestored(Mobile.Common.Application.Interfaces.IView view)
        {
            base.OnViewRestored(view);

            if (view is INetworkTestView)
            {
                _view = view as INetworkTestView;
            }

            BindView();
        }

        /// <summary>
        /// Pushes the lists, status and completed share to the view; the passed and failed shares
        /// are not included and stay as last set through their setters.
        /// </summary>
        private void BindView()
        {
            if (_view != null)
            {
                _view.EthernetTests = EthernetTests;
                _view.GprsTests = GprsTests;
                _view.Status = Status;
                _view.CompletedPercents = CompletedPercents;
            }
        }

		/// <summary>
		/// Turns a modem initialisation error byte into user text. Known failure codes map to
		/// localized messages; any other code keeps the fallback, for example 200 gives "Failure.
		/// code=200".
		/// </summary>
		string MakeGprsErrorDescription(byte errorCode)
		{
			string msg = string.Format("Failure. code={0}", errorCode);

			// Each case casts a GprsPortKnownFailureCode member to byte so it can be compared with
			// the raw code; there is no default case because msg already holds the fallback.
			switch (errorCode)
			{
				case (byte)GprsPortKnownFailureCode.ModemFileIOError:
					msg = _utils.GetLocalizedString(LocalizedStringKey.GPRS_ModemFileIOError);
					break;

				case (byte)GprsPortKnownFailureCode.ModemInterfaceAcquisitionFailed:
					msg = _utils.GetLocalizedString(LocalizedStringKey.GPRS_ModemInterfaceAcquisitionFailed);
					break;

				case (byte)GprsPortKnownFailureCode.ModemInterfaceConfigurationFailed:
                    msg = _utils.GetLocalizedString(LocalizedStringKey.GPRS_ModemInterfaceConfigurationFailed);
					break;

				case (byte)GprsPortKnownFailureCode.ModemStatusMonitorAcquisitionFailed:
                    msg = _utils.GetLocalizedString(LocalizedStringKey.GPRS_ModemStatusMonitorAcquisitionFailed);
					break;

				case (byte)GprsPortKnownFailureCode.NoSignal:
                    msg = _utils.GetLocalizedString(LocalizedStringKey.GPRS_NoSignal);
					break;

				case (byte)GprsPortKnownFailureCode.ModemInvalidSIM:
                    msg = _utils.GetLocalizedString(LocalizedStringKey.GPRS_NoSIM);
					break;

				case (byte)GprsPortKnownFailureCode.ServiceNotConfigured:
                    msg = _utils.GetLocalizedString(LocalizedStringKey.GPRS_NotConfigured);
					break;

				case (byte)GprsPortKnownFailureCode.ModemNetworkOperatorSelectionFailure:
					msg = _utils.GetLocalizedString(LocalizedStringKey.GPRS_NetworkUnavailable);
					break;

				case (byte)GprsPortKnownFailureCode.ModemInitializationFailure:
                    msg = _utils.GetLocalizedString(LocalizedStringKey.GPRS_ModemInitialisationTimeout);
					break;

				case (byte)GprsPortKnownFailureCode.ModemContextActivationFailure:
                    msg = _utils.GetLocalizedString(LocalizedStringKey.GPRS_NetworkOpenFailed);
					break;

				case (byte)GprsPortKnownFailureCode.TcpConnectionFailure:
                    msg = _utils.GetLocalizedString(LocalizedStringKey.GPRS_TcpConnectionFailure);
					break;

				case (byte)GprsPortKnownFailureCode.DnsResolutionFailure:
                    msg = _utils.GetLocalizedString(LocalizedStringKey.GPRS_DnsResolutionFailure);
					break;

				case (byte)GprsPortKnownFailureCode.TcpSendFailure:
                    msg = _utils.GetLocalizedString(LocalizedStringKey.GPRS_TcpSendFailure);
					break;

				case (byte)GprsPortKnownFailureCode.TcpReceiveFailure:
                    msg = _utils.GetLocalizedString(LocalizedStringKey.GPRS_TcpReceiveFailure);
					break;

				case (byte)GprsPortKnownFailureCode.UnknownNeworkInterfaceError:
					msg = _utils.GetLocalizedString(LocalizedStringKey.GPRS_UnknownNeworkInterfaceError);
					break;
			}

			return msg;
		}
    }
}
