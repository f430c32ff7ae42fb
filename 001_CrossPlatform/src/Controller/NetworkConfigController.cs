/*
 * Runs the network settings screen for the S1000 main controller. It copies the controller's
 * cached Ethernet, second Ethernet, cellular, WiFi and Brirelia path settings into the view's
 * NetworkConfigurations model, and sends edits back through S1000Controller.Instance when the view
 * raises save or enable events. OnViewAttached wires the model and controller events, then fills
 * the model once from whatever is already cached. Selecting a tab starts a loop on the UI thread
 * that fetches that tab's missing configuration, retrying every 3 seconds until it succeeds or is
 * cancelled, and keeps a loading overlay in step. Save handlers share the _savingConfig flag so a
 * new save request is ignored while another is in progress.
 */
using System;
using System.Threading;
using BLEApp.CrossPlatform.Model.Device;
using BLEApp.CrossPlatform.View.Interfaces;
using BLEApp.CrossPlatform.View.Models;
using Mobile.Common.Application.Interfaces;
using Mobile.Common.Application.Models;
using Mobile.Common.Core;
using Mobile.Common.Core.EventHandlers;
using Mobile.Common.Services.Sockets;
using LORVEVIK.Embedded.Messaging.S1000;
using LORVEVIK.Embedded.Messaging.S1000.Configuration;
using LORVEVIK.Embedded.Messaging.S1000.Status;
using LocalizedStringKey = Mobile.Common.Application.Models.LocalizedStringKey;

namespace BLEApp.CrossPlatform.Controller
{
    public class NetworkConfigController : ViewController
    {
        /// <summary>
        /// The attached view, cast from IView; every handler reads the user's current values from
        /// its NetworkConfigurations.
        /// </summary>
        protected INetworkConfigView _view;
        /// <summary>
        /// Set by each save handler before its confirmation dialog and cleared on every exit path,
        /// including Cancel and validation failures; while it is set, further save requests return
        /// at once.
        /// </summary>
        private bool _savingConfig;
        /// <summary>
        /// The model instance the save and enable events were subscribed on. OnViewRestored hands
        /// this same object to a new view so the entered values and subscriptions carry over.
        /// </summary>
        private View.Interfaces.Settings.INetworkConfigurations _config;

        /// <summary>
        /// Task from the most recent tab selection; a non-null value means an earlier fetch loop
        /// may still be running and must be cancelled first.
        /// </summary>
        private System.Threading.Tasks.Task _fetchingTask;
        /// <summary>
        /// Cancellation source for the current fetch loop, replaced on each tab selection and
        /// cancelled by OnStop or by the next tab selection.
        /// </summary>
        private CancellationTokenSource _cancelToken;

        public NetworkConfigController()
        {
        }

        /// <summary>
        /// Creates an empty model if the view has none, so the subscriptions below always have
        /// targets. It then subscribes to the model's save and enable events, the view's tab and
        /// back events, and the controller's WiFi events, and finally fills the model from the
        /// cached configuration.
        /// </summary>
        public override void OnViewAttached(IView view)
        {
            base.OnViewAttached(view);
            _view = (view as INetworkConfigView);
            if (_view.NetworkConfigurations == null)
            {
                _view.NetworkConfigurations = new View.Models.NetworkConfigurations();
            }
            _config = _view.NetworkConfigurations;
            // Each section of _config raises its own save event; the lambdas capture _config, so
            // the subscriptions stay on this model object rather than on whatever the view holds
            // later.
            AddHandler(new CoreEventHandler(handler => _config.EthernetConfiguration.OnSaveNetworkConfiguratonRequested += handler, OnSaveEthernetConfiguratonRequested));
            AddHandler(new CoreEventHandler(handler => _config.CellularConfiguration.OnSaveNetworkConfiguratonRequested += handler, OnSaveCellularConfiguratonRequested));
            AddHandler(new CoreEventHandler<bool>(handler => _config.CellularConfiguration.OnInterfaceEnabled += handler, OnEnableCellularInterface));
            AddHandler(new CoreEventHandler(handler => _config.WiFiConfiguration.OnSaveNetworkConfiguratonRequested += handler, OnSaveWiFiConfiguratonRequested));
            AddHandler(new CoreEventHandler<bool>(handler => _config.WiFiConfiguration.OnInterfaceEnabled += handler, OnEnableWifiInterface));
            AddHandler(new CoreEventHandler<int>(handler => _config.BrireliaConfiguration.OnSavePrimaryBrireliaPathRequested += handler, OnSavePrimaryBrireliaPathRequested));
            AddHandler(new CoreEventHandler(handler => _config.BrireliaConfiguration.OnSaveSecondaryBrireliaPathRequested += handler, OnSaveSecondaryBrireliaPathRequested));
            AddHandler(new CoreEventHandler<SettingsTab>(handler =>
                _view.OnSettingsTabSelected += handler, OnSettingsTabSelected));
            AddHandler(new CoreEventHandler(handler => _view.OnBackButtonClicked += handler, () => PushOnCloseButtonPressed()));
            S1000Controller instance = S1000Controller.Instance;
            // Pushes WiFi settings reported by the controller into the open view. A null view,
            // null payload or missing WiFi section makes the update a no-op.
            AddHandler(new CoreEventHandler<ControllerWiFiPortConfiguration>(handler => instance.OnWifiCfgUpdated += handler, delegate (ControllerWiFiPortConfiguration newCfg)
            {
                NetLogger.LogMessage("NetworkConfigController::_OnWifiCfgUpdated_handler( " + newCfg);
                if (_view != null && newCfg != null)
                {
                    View.Interfaces.Settings.IWiFiConfiguration wifiConfiguration = _view.NetworkConfigurations?.WiFiConfiguration;
                    if (wifiConfiguration != null)
                    {
                        wifiConfiguration.FunctionType = newCfg.Function;
                        wifiConfiguration.SSID = newCfg.SSIDName;
                        wifiConfiguration.Password = newCfg.Password;
                        wifiConfiguration.Security = newCfg.Security;
                        wifiConfiguration.Region = newCfg.Region;
                        wifiConfiguration.Hidden = newCfg.Hidden;
                        // Assigning the model back to the same property makes the view's setter
                        // run again after the fields changed; UpdateConfiguration ends the same
                        // way.
                        _view.NetworkConfigurations = _view.NetworkConfigurations;
                    }
                }
            }));
            // Only the enabled flag is updated here, with no reassignment of
            // NetworkConfigurations, unlike the WiFi configuration handler above.
            AddHandler(new CoreEventHandler<bool>(handler => instance.OnWifiEnabled += handler, delegate (bool wifiEnabled)
            {
                if (_view != null)
                {
                    View.Interfaces.Settings.IWiFiConfiguration wifiConfiguration = _view.NetworkConfigurations?.WiFiConfiguration;
                    if (wifiConfiguration != null)
                    {
                        wifiConfiguration.WiFiEnabled = wifiEnabled;
                    }
                }
            }));
            // Runs before any tab fetch, so the view first shows only the configuration the
            // controller already holds. Sections not yet fetched keep their model defaults, and
            // ARC paths are reset to defaults.
            UpdateConfiguration();
        }

        public override void OnResume()
        {

        }

        public override void OnStop()
        {
            // Cancelling stops the tab fetch loop at its next check of the token; the 3 second
            // delay itself is not tied to the token and runs to its end.
            _cancelToken?.Cancel();
            base.OnStop();
        }

        /// <summary>
        /// Saves both Ethernet ports after confirmation. Each port is validated and saved in turn:
        /// port 1 first, then port 2. A success message is shown only if both saves return true.
        /// </summary>
        private async void OnSaveEthernetConfiguratonRequested()
        {
            if (_savingConfig)
            {
                return;
            }
            // Set before the dialog, so a second click while the dialog is open is ignored.
            _savingConfig = true;
            if (await ShowCancelOkDialog(_utils.GetLocalizedString(LocalizedStringKey.ETHERNET_1), _utils.GetLocalizedString(LocalizedStringKey.ETHERNET_2)) == DialogResult.Cancel)
            {
                _savingConfig = false;
                return;
            }
            S1000Controller controller = S1000Controller.Instance;
            View.Interfaces.Settings.IEthernetConfiguration ethernetCfg = _view.NetworkConfigurations.EthernetConfiguration;
            // With DHCP, gateway and DNS must be non-blank. Without DHCP, IP address and subnet
            // mask must be non-blank. Strings that are null, empty or only whitespace fail the
            // check.
            if (ethernetCfg.DHCP)
            {
                if (string.IsNullOrEmpty(ethernetCfg.ControllerGatewayIPAddress) || string.IsNullOrWhiteSpace(ethernetCfg.ControllerGatewayIPAddress) ||
                    string.IsNullOrEmpty(ethernetCfg.DNSServerIPAddress) || string.IsNullOrWhiteSpace(ethernetCfg.DNSServerIPAddress))
                {
                    await ShowInfo(_utils.GetLocalizedString(LocalizedStringKey.ETHERNET_6_DHCP));
                    _savingConfig = false;
                    return;
                }
            }
            else
            {
                if (string.IsNullOrEmpty(ethernetCfg.ControllerIPAddress) || string.IsNullOrWhiteSpace(ethernetCfg.ControllerIPAddress) ||
                    string.IsNullOrEmpty(ethernetCfg.ControllerSubnetMask) || string.IsNullOrWhiteSpace(ethernetCfg.ControllerSubnetMask))
                {
                    await ShowInfo(_utils.GetLocalizedString(LocalizedStringKey.ETHERNET_6_NONE_DHCP));
                    _savingConfig = false;
                    return;
                }
            }
            // The DHCP choice is sent as the UseDhcpSrver flag, or 0 when DHCP is off. All four
            // address strings are sent even when DHCP makes some of them unused.
            bool bEthernetResult = await controller.SaveEthernetConfig(ethernetCfg.ControllerIPAddress, ethernetCfg.ControllerSubnetMask,
                                    ethernetCfg.ControllerGatewayIPAddress, ethernetCfg.DNSServerIPAddress,
                                    ethernetCfg.DHCP ? EthernetPortFlags.UseDhcpSrver : 0);

            // Reuses the ethernetCfg variable for the second port. Its validation runs after port
            // 1 has already been sent, so a failure here leaves port 1's save in place and shows
            // the validation message instead of a save result.
            ethernetCfg = _view.NetworkConfigurations.DualEthernetConfiguration;
            if (ethernetCfg.DHCP)
            {
                if (string.IsNullOrEmpty(ethernetCfg.ControllerGatewayIPAddress) || string.IsNullOrWhiteSpace(ethernetCfg.ControllerGatewayIPAddress) ||
                    string.IsNullOrEmpty(ethernetCfg.DNSServerIPAddress) || string.IsNullOrWhiteSpace(ethernetCfg.DNSServerIPAddress))
                {
                    await ShowInfo(_utils.GetLocalizedString(LocalizedStringKey.ETHERNET_6_DHCP));
                    _savingConfig = false;
                    return;
                }
            }
            else
            {
                if (string.IsNullOrEmpty(ethernetCfg.ControllerIPAddress) || string.IsNullOrWhiteSpace(ethernetCfg.ControllerIPAddress) ||
                    string.IsNullOrEmpty(ethernetCfg.ControllerSubnetMask) || string.IsNullOrWhiteSpace(ethernetCfg.ControllerSubnetMask))
                {
                    await ShowInfo(_utils.GetLocalizedString(LocalizedStringKey.ETHERNET_6_NONE_DHCP));
                    _savingConfig = false;
                    return;
                }
            }
            bool bEthernet2Result = await controller.SaveEthernet2Config(ethernetCfg.ControllerIPAddress, ethernetCfg.ControllerSubnetMask,
                                        ethernetCfg.ControllerGatewayIPAddress, ethernetCfg.DNSServerIPAddress,
                                        ethernetCfg.DHCP ? EthernetPortFlags.UseDhcpSrver : 0);


            // Both results are already computed, so the non-short-circuit & only combines them.
            // For example, true and false gives false and shows SAVE_NOT_OK.
            if (bEthernetResult & bEthernet2Result)
            {
                await ShowInfo(_utils.GetLocalizedString(LocalizedStringKey.SAVE_OK));
            }
            else
            {
                await ShowInfo(_utils.GetLocalizedString(LocalizedStringKey.SAVE_NOT_OK));
            }
            _savingConfig = false;
        }

        /// <summary>
        /// Flips the GPRS enable flag on the controller's shared ControllerConfiguration object and
        /// saves the whole controller configuration. There is no confirmation dialog and no
        /// _savingConfig check, and the returned value is not inspected.
        /// </summary>
        private async void OnEnableCellularInterface(bool enable)
        {
            S1000Controller controller = S1000Controller.Instance;
            controller.ControllerConfiguration.EnableGprs = enable;
            await controller.SaveControllerConfig();
        }

        /// <summary>
        /// Same pattern as the cellular toggle, for the WiFi enable flag.
        /// </summary>
        private async void OnEnableWifiInterface(bool enableWifi)
        {
            S1000Controller controller = S1000Controller.Instance;
            controller.ControllerConfiguration.EnableWiFi = enableWifi;
            await controller.SaveControllerConfig();
        }

        /// <summary>
        /// Saves primary and backup SIM settings in a single SaveGprsConfig call after
        /// confirmation. The boolean result picks between the CELLULAR_6 and CELLULAR_7 messages.
        /// </summary>
        private async void OnSaveCellularConfiguratonRequested()
        {
            if (_savingConfig)
            {
                return;
            }
            _savingConfig = true;

            if (await ShowCancelOkDialog(_utils.GetLocalizedString(LocalizedStringKey.CELLULAR_1), _utils.GetLocalizedString(LocalizedStringKey.CELLULAR_2)) == DialogResult.Cancel)
            {
                _savingConfig = false;
                return;
            }
            S1000Controller controller = S1000Controller.Instance;
            View.Interfaces.Settings.ICellularConfiguration cellularConfiguration = _view.NetworkConfigurations.CellularConfiguration;
            // Argument order matters: primary APN, username, password and PIN; then the backup
            // set; then the backup enable flag; then primary and backup authentication types.
            if (await controller.SaveGprsConfig(cellularConfiguration.AccessPointName, cellularConfiguration.Username, cellularConfiguration.Password, cellularConfiguration.SimPin,
                                               cellularConfiguration.BackupAccessPointName, cellularConfiguration.BackupUsername, cellularConfiguration.BackupPassword, cellularConfiguration.BackupSimPin,
                                               cellularConfiguration.BackupSimEnabled,
                                               cellularConfiguration.AuthType, cellularConfiguration.BackupAuthType))
            {
                await ShowInfo(_utils.GetLocalizedString(LocalizedStringKey.CELLULAR_6));
            }
            else
            {
                await ShowInfo(_utils.GetLocalizedString(LocalizedStringKey.CELLULAR_7));
            }
            _savingConfig = false;
        }


        /// <summary>
        /// Saves the WiFi function, SSID, password, security, region and hidden flag in one call
        /// after confirmation. The result picks the WIFI_6 or WIFI_7 message.
        /// </summary>
        private async void OnSaveWiFiConfiguratonRequested()
        {
            if (_savingConfig)
            {
                return;
            }
            _savingConfig = true;
            if (await ShowCancelOkDialog(_utils.GetLocalizedString(LocalizedStringKey.WIFI_1), _utils.GetLocalizedString(LocalizedStringKey.WIFI_2)) == DialogResult.Cancel)
            {
                _savingConfig = false;
                return;
            }
            S1000Controller controller = S1000Controller.Instance;
            View.Interfaces.Settings.IWiFiConfiguration wifiConfiguration = _view.NetworkConfigurations.WiFiConfiguration;
            if (await controller.SaveWiFiConfig(wifiConfiguration.FunctionType, wifiConfiguration.SSID, wifiConfiguration.Password, wifiConfiguration.Security, wifiConfiguration.Region, wifiConfiguration.Hidden))
            {
                await ShowInfo(_utils.GetLocalizedString(LocalizedStringKey.WIFI_6));
            }
            else
            {
                await ShowInfo(_utils.GetLocalizedString(LocalizedStringKey.WIFI_7));
            }
            _savingConfig = false;
        }

        /// <summary>
        /// Routes by site number. 2 saves the dual path through OnSaveDualBrireliaPathRequested, 1
        /// saves the primary path into table First, and any other value does nothing.
        /// </summary>
        private async void OnSavePrimaryBrireliaPathRequested(int primarySiteNum)
        {
            if (_savingConfig)
            {
                return;
            }
            // The flag is not set before this branch because OnSaveDualBrireliaPathRequested
            // checks and sets it itself.
            if (primarySiteNum == 2)
            {
                await OnSaveDualBrireliaPathRequested();
                return;
            }
            if (primarySiteNum != 1)
            {
                return;
            }
            _savingConfig = true;
            if (await ShowCancelOkDialog(_utils.GetLocalizedString(LocalizedStringKey.BRIRELIA_SETTINGS_ALERT_1), _utils.GetLocalizedString(LocalizedStringKey.BRIRELIA_SETTINGS_ALERT_2)) == DialogResult.Cancel)
            {
                _savingConfig = false;
                return;
            }
            S1000Controller controller = S1000Controller.Instance;
            View.Interfaces.Settings.IBrireliaConfiguration brireliaConfiguration = _view.NetworkConfigurations.BrireliaConfiguration;
            View.Interfaces.Settings.IBrireliaPath brireliaPath = brireliaConfiguration.PrimaryPath;

            // Index selection: an existing primary entry is reused, otherwise the first unassigned
            // index. An index of 0 is treated as not found.
            ushort primaryCfgIdx = controller.FindArcPathPrimaryCfgIndex();
            bool bResult = true;
            if (primaryCfgIdx == 0)
            {
                primaryCfgIdx = controller.FindArcPathUnassignedIndex();
                if (primaryCfgIdx == 0)
                {
                    // Fallback when no entry is free: index 10. If the dual path already occupies
                    // 10, 9 is used instead. For example, primary2 at 10 gives primaryCfgIdx 9.
                    primaryCfgIdx = 10;
                    if (controller.FindArcPathPrimary2CfgIndex() == primaryCfgIdx)
                    {
                        primaryCfgIdx--;
                    }
                }
            }
            // A port outside 0 to 65535 shows an error and skips the save. Convert.ToUInt16 would
            // throw on such a value, so validation must come first. The flag is still cleared
            // below.
            if (await ValidatePort(brireliaPath.PortNumber))
            {
                ArcTable arcTable = ArcTable.First;
                if (bResult)
                {
                    // The final argument is true for primary and dual entries and false for the
                    // secondary entry.
                    bResult = await controller.SaveArcConfig(primaryCfgIdx, Convert.ToUInt16(brireliaPath.PortNumber), brireliaPath.Hostname,
                                             arcTable, brireliaPath.Protocol, brireliaPath.TransportLayer, brireliaPath.TypeIdentifier, true);
                }

                if (bResult)
                {
                    await ShowInfo(_utils.GetLocalizedString(LocalizedStringKey.SAVE_OK));
                }
                else
                {
                    await ShowInfo(_utils.GetLocalizedString(LocalizedStringKey.SAVE_NOT_OK));
                }
            }
            _savingConfig = false;
        }

        /// <summary>
        /// Saves the secondary path, which always goes into table First with a final argument of
        /// false. When a new index has to be chosen, the entries may be rearranged so that the
        /// primary entry sits at a lower index than the secondary.
        /// </summary>
        private async void OnSaveSecondaryBrireliaPathRequested()
        {

            if (_savingConfig)
            {
                return;
            }
            _savingConfig = true;
            if (await ShowCancelOkDialog(_utils.GetLocalizedString(LocalizedStringKey.BRIRELIA_SETTINGS_ALERT_1), _utils.GetLocalizedString(LocalizedStringKey.BRIRELIA_SETTINGS_ALERT_2)) == DialogResult.Cancel)
            {
                _savingConfig = false;
                return;
            }

            S1000Controller controller = S1000Controller.Instance;
            View.Interfaces.Settings.IBrireliaConfiguration brireliaConfiguration = _view.NetworkConfigurations.BrireliaConfiguration;
            int port = brireliaConfiguration.SecondaryPath.PortNumber;
            if (await ValidatePort(port))
            {
                bool bResult = true;
                // An existing secondary index is reused as is, and the rearranging below applies
                // only when there is none.
                ushort secondaryCfgIdx = controller.FindArcPathSecondaryCfgIndex();
                if (secondaryCfgIdx == 0)
                {
                    ushort primaryCfgIdx = controller.FindArcPathPrimaryCfgIndex();
                    secondaryCfgIdx = controller.FindArcPathUnassignedIndex();
                    if (secondaryCfgIdx == 0)
                    {
                        secondaryCfgIdx = 10;
                        if (primaryCfgIdx == 10)
                        {
                            secondaryCfgIdx--;
                        }
                    }
                    // If the free index is below the primary's, the existing primary entry is
                    // copied into it with IsPrimary set, and the secondary takes the primary's old
                    // index. For example, primary at 10 with nothing free gives secondary 9, and
                    // since 9 < 10, primary moves to 9 and secondary is written at 10.
                    if (secondaryCfgIdx < primaryCfgIdx && primaryCfgIdx != 0)
                    {
                        ArcConfiguration arcCfg = controller.GetArcConfiguration(primaryCfgIdx);
                        if (arcCfg != null)
                        {
                            ushort usTmp = secondaryCfgIdx;
                            secondaryCfgIdx = primaryCfgIdx;
                            primaryCfgIdx = usTmp;
                            arcCfg.IsPrimary = true;
                            // If copying the primary fails, bResult is false and the secondary
                            // save below is skipped, giving SAVE_NOT_OK.
                            bResult = await controller.SaveArcConfigToNewEntry(primaryCfgIdx, arcCfg);
                        }
                    }
                }

                if (bResult)
                {
                    bResult = await controller.SaveArcConfig(secondaryCfgIdx, Convert.ToUInt16(port), brireliaConfiguration.SecondaryPath.Hostname,
                                             ArcTable.First, brireliaConfiguration.SecondaryPath.Protocol, brireliaConfiguration.SecondaryPath.TransportLayer,
                                             brireliaConfiguration.SecondaryPath.TypeIdentifier, false);
                }

                if (bResult)
                {
                    await ShowInfo(_utils.GetLocalizedString(LocalizedStringKey.SAVE_OK));
                }
                else
                {
                    await ShowInfo(_utils.GetLocalizedString(LocalizedStringKey.SAVE_NOT_OK));
                }
            }
            _savingConfig = false;
        }

        /// <summary>
        /// Saves the dual primary path into table Second. This is a Task rather than async void, so
        /// the primary handler can await it. It uses the same flag and confirmation as the other
        /// Brirelia saves.
        /// </summary>
        private async System.Threading.Tasks.Task OnSaveDualBrireliaPathRequested()
        {
            if (_savingConfig)
            {
                return;
            }
            _savingConfig = true;
            if (await ShowCancelOkDialog(_utils.GetLocalizedString(LocalizedStringKey.BRIRELIA_SETTINGS_ALERT_1), _utils.GetLocalizedString(LocalizedStringKey.BRIRELIA_SETTINGS_ALERT_2)) == DialogResult.Cancel)
            {
                _savingConfig = false;
                return;
            }
            S1000Controller controller = S1000Controller.Instance;
            View.Interfaces.Settings.IBrireliaConfiguration brireliaConfiguration = _view.NetworkConfigurations.BrireliaConfiguration;
            View.Interfaces.Settings.IBrireliaPath brireliaPath = brireliaConfiguration.Primary2Path;

            // Reuses the existing dual entry or the first unassigned index. If neither is found,
            // it counts down from 10, skipping indexes held by the primary or secondary path.
            ushort configIdx = controller.FindArcPathPrimary2CfgIndex();
            if (configIdx == 0)
            {
                configIdx = controller.FindArcPathUnassignedIndex();
                if (configIdx == 0)
                {
                    configIdx = 10;
                    ushort primaryCfgIdx = controller.FindArcPathPrimaryCfgIndex();
                    ushort secondaryCfgIdx = controller.FindArcPathSecondaryCfgIndex();
                    // For example, primary at 10 and secondary at 9 give configIdx 8. A primary or
                    // secondary index of 0 (none found) never matches, because counting starts at
                    // 10.
                    while ((configIdx == primaryCfgIdx) || (configIdx == secondaryCfgIdx))
                    {
                        configIdx--;
                    }
                }
            }
            if (await ValidatePort(brireliaPath.PortNumber))
            {
                // The dual path always uses table Second, matching the default UpdateConfiguration
                // gives Primary2Path when no entry exists.
                ArcTable brireliaTable = ArcTable.Second;
                bool bResult = await controller.SaveArcConfig(configIdx, Convert.ToUInt16(brireliaPath.PortNumber), brireliaPath.Hostname,
                                         brireliaTable, brireliaPath.Protocol, brireliaPath.TransportLayer, brireliaPath.TypeIdentifier, true);
                if (bResult)
                {
                    await ShowInfo(_utils.GetLocalizedString(LocalizedStringKey.SAVE_OK));
                }
                else
                {
                    await ShowInfo(_utils.GetLocalizedString(LocalizedStringKey.SAVE_NOT_OK));
                }
            }
            _savingConfig = false;
        }

        /// <summary>
        /// Accepts 0 through 65535 inclusive. For example, 70000 and -1 both show the invalid port
        /// error, formatted with 65535 as the maximum, and return false.
        /// </summary>
        private async System.Threading.Tasks.Task<bool> ValidatePort(int port)
        {
            bool bResult = true;
            if (port > ushort.MaxValue || port < 0)
            {
                await ShowError(string.Format(_utils.GetLocalizedString(LocalizedStringKey.ERROR_INVALID_PORT_NUMBER), ushort.MaxValue));
                bResult = false;
            }
            return bResult;
        }

        /// <summary>
        /// Cancels any earlier fetch loop and updates the loading overlay for the new tab. It then
        /// queues a fresh loop that fetches the tab's missing configuration until it succeeds or is
        /// cancelled.
        /// </summary>
        private async void OnSettingsTabSelected(SettingsTab tab)
        {
            NetLogger.LogMessage(string.Format("NetworkConfigController::OnSettingsTabSelected -> STARTED tab selection... {0}", tab));
            // The old source is cancelled before being replaced, so an earlier loop still running
            // on the UI thread stops at its next token check.
            if (_fetchingTask != null)
            {
                _cancelToken?.Cancel();
            }
            await UpdateLoadingViewState(tab);
            // A new source per selection, so cancelling one tab's loop does not affect the next.
            _cancelToken = new CancellationTokenSource();

            // The background task only marshals the loop onto the UI thread through RunOnUIThread,
            // where the dialogs and view updates run; the task finishes as soon as that call
            // returns.
            _fetchingTask = System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                SettingsTab requestedTab = tab;
                CancellationTokenSource cancelToken = _cancelToken;
                AppCore.Instance.Application.RunOnUIThread(async () =>
               {
                   NetLogger.LogMessage("STARTED fetching task... " + requestedTab.ToString());
                   // Each failed fetch shows a timeout message naming the main controller. It then
                   // refreshes the overlay and waits 3000 ms before trying again. Cancellation is
                   // checked after each failure, so a cancelled loop exits after at most one more
                   // fetch.
                   while (!await FetchConfig(tab) && !cancelToken.IsCancellationRequested)
                   {
                       await ShowInfo(string.Format(_utils.GetLocalizedString(LocalizedStringKey.ERROR_TIMEOUT), S1000Controller.Instance.GetNameForDevice(S1000DeviceType.MainController)));
                       if (!cancelToken.IsCancellationRequested)
                       {
                           await UpdateLoadingViewState(tab);
                           await System.Threading.Tasks.Task.Delay(3000);
                       }
                   }
                   // After a successful fetch the overlay is refreshed, which hides it once the
                   // tab's configuration is present. This is skipped when the loop was cancelled,
                   // so a newer selection's overlay is not disturbed.
                   if (!cancelToken.IsCancellationRequested)
                   {
                       await UpdateLoadingViewState(tab);
                   }
                   NetLogger.LogMessage("FINISHED fetching task... " + requestedTab.ToString());
               });

            }, _cancelToken.Token);
            NetLogger.LogMessage(string.Format("NetworkConfigController::OnSettingsTabSelected -> FINISHED tab selection... {0}", tab));
        }

        /// <summary>
        /// Copies the controller's cached configuration into the view's model. Ethernet, cellular
        /// and WiFi sections are left unchanged when the controller has no data for them. Each ARC
        /// path is reset to fixed defaults when its entry is missing, so stale values are cleared.
        /// </summary>
        private void UpdateConfiguration()
        {
            if (_view == null)
            {
                return;
            }
            S1000Controller controller = S1000Controller.Instance;
            var dev = controller.Device;
            View.Interfaces.Settings.INetworkConfigurations config = _view.NetworkConfigurations;
            ControllerEthernetPortConfiguration ethernetPortConfiguration = controller.EthernetPortConfiguration;
            ControllerEthernetPort2Configuration ethernetPort2Configuration = controller.EthernetPort2Configuration;
            ControllerGprsPortConfiguration gprsPortConfiguration = controller.GprsPortConfiguration;
            ControllerWiFiPortConfiguration wiFiPortConfiguration = controller.WiFiPortConfiguration;
            ControllerConfiguration controllerConfiguration = controller.ControllerConfiguration;
            ArcConfiguration arcPathPrimaryConfiguration = controller.GetArcPrimaryConfiguration();
            ArcConfiguration arcPathSecondaryConfiguration = controller.GetArcSecondaryConfiguration();
            ArcConfiguration arcPathDualConfiguration = controller.GetArcDualConfiguration();
            EthernetPortStatus ethernetPortStatus = controller.EthernetPortStatus;
            // Ethernet status is passed only to views that also implement IEthernetStatus; other
            // views skip it.
            IEthernetStatus ethernetStatusInterface = _view as IEthernetStatus;
            if (ethernetStatusInterface != null)
            {
                ethernetStatusInterface.EthernetStatusData = ethernetPortStatus;
            }
            if (ethernetPortConfiguration != null)
            {
                View.Interfaces.Settings.IEthernetConfiguration ethernetConfiguration = config.EthernetConfiguration;
                ethernetConfiguration.ControllerIPAddress = ethernetPortConfiguration.IPAddress.ToString();
                ethernetConfiguration.ControllerSubnetMask = ethernetPortConfiguration.Mask.ToString();
                ethernetConfiguration.ControllerGatewayIPAddress = ethernetPortConfiguration.GatewayIPAddress.ToString();
                ethernetConfiguration.DNSServerIPAddress = ethernetPortConfiguration.DnsServerIPAddress.ToString();
                // DHCP is shown as on only when the flag state equals UseDhcpSrver exactly; any
                // other flag value shows it as off.
                ethernetConfiguration.DHCP = ethernetPortConfiguration.Flags.State == EthernetPortFlags.UseDhcpSrver;

            }
            if (ethernetPort2Configuration != null)
            {
                View.Interfaces.Settings.IEthernetConfiguration ethernet2Configuration = config.DualEthernetConfiguration;
                ethernet2Configuration.ControllerIPAddress = ethernetPort2Configuration.IPAddress.ToString();
                ethernet2Configuration.ControllerSubnetMask = ethernetPort2Configuration.Mask.ToString();
                ethernet2Configuration.ControllerGatewayIPAddress = ethernetPort2Configuration.GatewayIPAddress.ToString();
                ethernet2Configuration.DNSServerIPAddress = ethernetPort2Configuration.DnsServerIPAddress.ToString();
                ethernet2Configuration.DHCP = ethernetPort2Configuration.Flags.State == EthernetPortFlags.UseDhcpSrver;
            }
            View.Interfaces.Settings.ICellularConfiguration cellularConfiguration = config.CellularConfiguration;
            View.Interfaces.Settings.IWiFiConfiguration wifiConfiguration = config.WiFiConfiguration;
            // The enable switches come from ControllerConfiguration, separate from the GPRS and
            // WiFi port configurations filled in below, and each source may be present without the
            // other.
            if (controllerConfiguration != null)
            {
                cellularConfiguration.InterfaceEnabled = controllerConfiguration.EnableGprs;
                wifiConfiguration.WiFiEnabled = controllerConfiguration.EnableWiFi;
            }
            if (gprsPortConfiguration != null)
            {
                cellularConfiguration.AccessPointName = gprsPortConfiguration.Apn;
                cellularConfiguration.Username = gprsPortConfiguration.UserName;
                cellularConfiguration.Password = gprsPortConfiguration.Password;
                cellularConfiguration.SimPin = gprsPortConfiguration.SimPin;
                cellularConfiguration.BackupAccessPointName = gprsPortConfiguration.BackupApn;
                cellularConfiguration.BackupUsername = gprsPortConfiguration.BackupUserName;
                cellularConfiguration.BackupPassword = gprsPortConfiguration.BackupPassword;
                cellularConfiguration.BackupSimPin = gprsPortConfiguration.BackupSimPin;
                cellularConfiguration.BackupSimEnabled = gprsPortConfiguration.BackupSimEnabled;
                cellularConfiguration.AuthType = gprsPortConfiguration.PdpAuthentication;
                cellularConfiguration.BackupAuthType = gprsPortConfiguration.BackupPdpAuthentication;
            }
            if (wiFiPortConfiguration != null)
            {
                wifiConfiguration.FunctionType = wiFiPortConfiguration.Function;
                wifiConfiguration.SSID = wiFiPortConfiguration.SSIDName;
                wifiConfiguration.Password = wiFiPortConfiguration.Password;
                wifiConfiguration.Security = wiFiPortConfiguration.Security;
                wifiConfiguration.Region = wiFiPortConfiguration.Region;
                wifiConfiguration.Hidden = wiFiPortConfiguration.Hidden;
            }
            View.Interfaces.Settings.IBrireliaConfiguration brireliaConfiguration = config.BrireliaConfiguration;
            if (arcPathPrimaryConfiguration != null)
            {
                brireliaConfiguration.PrimaryPath.Hostname = arcPathPrimaryConfiguration.Address;
                brireliaConfiguration.PrimaryPath.PortNumber = arcPathPrimaryConfiguration.PortNumber;
                brireliaConfiguration.PrimaryPath.Table = arcPathPrimaryConfiguration.Table;
                brireliaConfiguration.PrimaryPath.TransportLayer = arcPathPrimaryConfiguration.TransportLayer;
                brireliaConfiguration.PrimaryPath.Protocol = arcPathPrimaryConfiguration.Protocol;
                brireliaConfiguration.PrimaryPath.TypeIdentifier = arcPathPrimaryConfiguration.TypeIdentifier;
            }
            else
            {
                // Defaults for a missing primary entry: empty host, port 0, table First, TCP over
                // Ethernet, Websocket and the BRIRELIA type.
                brireliaConfiguration.PrimaryPath.Hostname = "";
                brireliaConfiguration.PrimaryPath.PortNumber = 0;
                brireliaConfiguration.PrimaryPath.Table = ArcTable.First;
                brireliaConfiguration.PrimaryPath.TransportLayer = ArcTransportLayerType.TCPOverETH;
                brireliaConfiguration.PrimaryPath.Protocol = ArcProtocolType.Websocket;
                brireliaConfiguration.PrimaryPath.TypeIdentifier = ArcTypeIdentifier.BRIRELIA;
            }
            if (arcPathSecondaryConfiguration != null)
            {
                brireliaConfiguration.SecondaryPath.Hostname = arcPathSecondaryConfiguration.Address;
                brireliaConfiguration.SecondaryPath.PortNumber = arcPathSecondaryConfiguration.PortNumber;
                brireliaConfiguration.SecondaryPath.Table = arcPathSecondaryConfiguration.Table;
                brireliaConfiguration.SecondaryPath.TransportLayer = arcPathSecondaryConfiguration.TransportLayer;
                brireliaConfiguration.SecondaryPath.Protocol = arcPathSecondaryConfiguration.Protocol;
                brireliaConfiguration.SecondaryPath.TypeIdentifier = arcPathSecondaryConfiguration.TypeIdentifier;
            }
            else
            {
                brireliaConfiguration.SecondaryPath.Hostname = "";
                brireliaConfiguration.SecondaryPath.PortNumber = 0;
                brireliaConfiguration.SecondaryPath.Table = ArcTable.First;
                brireliaConfiguration.SecondaryPath.TransportLayer = ArcTransportLayerType.TCPOverETH;
                brireliaConfiguration.SecondaryPath.Protocol = ArcProtocolType.Websocket;
                brireliaConfiguration.SecondaryPath.TypeIdentifier = ArcTypeIdentifier.BRIRELIA;
            }
            if (arcPathDualConfiguration != null)
            {
                brireliaConfiguration.Primary2Path.Hostname = arcPathDualConfiguration.Address;
                brireliaConfiguration.Primary2Path.PortNumber = arcPathDualConfiguration.PortNumber;
                brireliaConfiguration.Primary2Path.Table = arcPathDualConfiguration.Table;
                brireliaConfiguration.Primary2Path.TransportLayer = arcPathDualConfiguration.TransportLayer;
                brireliaConfiguration.Primary2Path.Protocol = arcPathDualConfiguration.Protocol;
                brireliaConfiguration.Primary2Path.TypeIdentifier = arcPathDualConfiguration.TypeIdentifier;
            }
            else
            {
                brireliaConfiguration.Primary2Path.Hostname = "";
                brireliaConfiguration.Primary2Path.PortNumber = 0;
                // The dual path defaults to table Second, unlike the primary and secondary
                // defaults, matching the table OnSaveDualBrireliaPathRequested writes.
                brireliaConfiguration.Primary2Path.Table = ArcTable.Second;
                brireliaConfiguration.Primary2Path.TransportLayer = ArcTransportLayerType.TCPOverETH;
                brireliaConfiguration.Primary2Path.Protocol = ArcProtocolType.Websocket;
                brireliaConfiguration.Primary2Path.TypeIdentifier = ArcTypeIdentifier.BRIRELIA;
            }
            // Reassigning the same model object makes the view's setter run once after all the
            // fields above are set.
            _view.NetworkConfigurations = _view.NetworkConfigurations;
        }

        /// <summary>
        /// Requests only the nodes the current tab lacks, then refreshes the model. It returns
        /// false when a request fails, which makes the caller's loop retry.
        /// </summary>
        private async System.Threading.Tasks.Task<bool> FetchConfig(SettingsTab tab)
        {
            bool bResult = true;
            S1000Controller controller = S1000Controller.Instance;
            switch (tab)
            {
                case SettingsTab.Brirelia:
                    // Entries 1, 2 and 3 are fetched together as a single ArcConfiguration request
                    // if any one of them is missing. UpdateLoadingViewState shows the overlay only
                    // when all three are missing.
                    if (controller.GetArcConfiguration(1) == null || controller.GetArcConfiguration(2) == null || controller.GetArcConfiguration(3) == null)
                    {
                        bResult = await controller.GetConfigurationWithRetry(RequestConfigurationNodeType.ArcConfiguration, 3);
                    }
                    break;
                case SettingsTab.Cellular:
                    if (controller.GprsPortConfiguration == null)
                    {
                        bResult = await controller.GetConfigurationWithRetry(RequestConfigurationNodeType.ControllerGprsPortConfiguration, 3);
                    }
                    break;
                case SettingsTab.Ethernet:
                    if (controller.EthernetPortConfiguration == null)
                    {
                        bResult = await controller.GetConfigurationWithRetry(RequestConfigurationNodeType.ControllerEthernetPortConfiguration, 3);
                    }
                    if (controller.EthernetPort2Configuration == null)
                    {
                        bResult = await controller.GetConfigurationWithRetry(RequestConfigurationNodeType.ControllerEthernetPort2Configuration, 3);
                    }
                    break;
                case SettingsTab.Wifi:
                    if (controller.WiFiPortConfiguration == null)
                    {
                        bResult = await controller.GetConfigurationWithRetry(RequestConfigurationNodeType.ControllerWiFiPortConfiguration, 3);
                    }
                    break;
            }
            // Exceptions from UpdateConfiguration are logged and swallowed, so the fetch still
            // counts as a success and the loop does not retry.
            if (bResult)
            {
                try
                {
                    UpdateConfiguration();
                }
                catch (Exception ex)
                {
                    NetLogger.LogMessage(string.Format("NetworkConfigController::FetchConfig({0}). Exception catched during UpdateConfiguration(): {1}", tab, ex.Message));
                }
            }
            return bResult;
        }

        /// <summary>
        /// Takes effect only when the restored view is an INetworkConfigView. The view then
        /// receives the model kept in _config, which the earlier subscriptions are attached to.
        /// </summary>
        public override void OnViewRestored(IView view)
        {
            base.OnViewRestored(view);
            if (view is INetworkConfigView)
            {
                _view = view as INetworkConfigView;
                // Passing the kept model back keeps the values already loaded or typed, and keeps
                // the subscriptions made in OnViewAttached pointing at the object the view now
                // shows.
                _view.NetworkConfigurations = _config;
                Resubscribe();
            }
        }

        /// <summary>
        /// Hides the overlay, then shows it again with the CONFIG_FETCH message if the tab's
        /// configuration is still missing. Tabs without a case never show it.
        /// </summary>
        private async System.Threading.Tasks.Task UpdateLoadingViewState(SettingsTab tab)
        {
            bool missingConfig = false;
            S1000Controller controller = S1000Controller.Instance;
            switch (tab)
            {
                case SettingsTab.Brirelia:
                    // Brirelia counts as missing only when all three ARC entries are absent;
                    // Ethernet counts as missing when either port is absent.
                    if ((controller.GetArcConfiguration(1) == null) && (controller.GetArcConfiguration(2) == null) && (controller.GetArcConfiguration(3) == null))
                    {
                        missingConfig = true;
                    }
                    break;
                case SettingsTab.Cellular:
                    if (controller.GprsPortConfiguration == null)
                    {
                        missingConfig = true;
                    }
                    break;
                case SettingsTab.Ethernet:
                    if (controller.EthernetPortConfiguration == null || controller.EthernetPort2Configuration == null)
                    {
                        missingConfig = true;
                    }
                    break;
                case SettingsTab.Wifi:
                    if (controller.WiFiPortConfiguration == null)
                    {
                        missingConfig = true;
                    }
                    break;
            }
            // Hiding first means repeated calls never stack overlays; the overlay is shown again
            // only while data is still missing.
            await HideLoadingView();
            if (missingConfig)
            {
                await ShowLoadingView(_utils.GetLocalizedString(LocalizedStringKey.CONFIG_FETCH));
            }
        }
    }
}
