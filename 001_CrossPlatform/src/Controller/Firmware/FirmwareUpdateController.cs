/*
 * Drives a firmware-update screen. It wires view events to handlers, shows the firmware version
 * bundled with the app next to the version the server marks as latest, and downloads or installs
 * firmware binaries. Three busy flags are shared by the handlers, so only one long-running action
 * starts at a time and the back button is ignored while any of them is set. Downloads save each
 * binary to the "firmware" folder under a filename_id key and record it, with its release notes,
 * in MobileSettings.FirmwareUpdates. Installation reads that saved file back, hands it to the
 * device controller, reports progress and maps error codes to localized messages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BLEApp.CrossPlatform.Data.Provider;
using BLEApp.CrossPlatform.Helper;
using BLEApp.CrossPlatform.Model.Device;
using BLEApp.CrossPlatform.Model.Rest.Firmware;
using BLEApp.CrossPlatform.Model.Session;
using BLEApp.CrossPlatform.Services;
using BLEApp.CrossPlatform.View.Interfaces.Firmware;
using Mobile.Common.Application.Interfaces;
using Mobile.Common.Application.Models;
using Mobile.Common.Core;
using Mobile.Common.Core.EventHandlers;
using Mobile.Common.Model;
using Mobile.Common.Model.Config.Environment;
using Mobile.Common.Services.Bluetooth;
using Mobile.Common.Services.Environment.Data;
using Mobile.Common.Services.Sockets;
using Mobile.Common.Settings;
using LORVEVIK.Embedded.Messaging.S1000;

namespace BLEApp.CrossPlatform.Controller.Firmware
{
    /// <summary>
    /// Controller for firmware installation view
    /// </summary>
    public class FirmwareUpdateController : ViewController
    {
        /// <summary>
        /// Raised when the view asks for a manual firmware update; the listener decides what screen
        /// or action follows.
        /// </summary>
        public event EventHandler OnManualFirmwareUpdateSelected;

        /// <summary>
        /// Carries release notes for the installed or bundled firmware; it is raised only with
        /// non-empty text.
        /// </summary>
        public event EventHandler<string> OnCurrentReleaseNotesSelected;

        /// <summary>
        /// Carries release notes fetched from the server for _latestFirmware; it is raised only
        /// with non-empty text.
        /// </summary>
        public event EventHandler<string> OnUpdateToReleaseNotesSelected;

        /// <summary>
        /// Determine if we are currently updating or not. Don't want to be forcibly 
        /// shut down and leave the instrument in a limbo state
        /// </summary>
        private bool _isUpdating;

        /// <summary>
        /// Set while the download-only action runs DownloadFirmwares; it blocks the other actions
        /// and the back button.
        /// </summary>
        private bool _isDownloading;

        /// <summary>
        /// Set while the latest firmware's release notes are fetched from the server; it blocks the
        /// same things as the other two flags.
        /// </summary>
        private bool _isRequestingUpdateToReleaseNotes;

        /// <summary>
        /// Assigned with an "as" cast from the attached or restored view, so it becomes null if a
        /// view of another type is passed to OnViewAttached.
        /// </summary>
        protected IFirmwareUpdateView _view;

        /// <summary>
        /// Holds the server entry with IsLatest == 1 from the most recent refresh, or null when
        /// there is none. It is reset to null at the start of every UpdateLatestFirmwareInfo call.
        /// </summary>
        private FirmwareInfoResponse _latestFirmware;

        public FirmwareUpdateController() :
            base()
        {
        }

        /// <summary>
        /// As an async void method, callers cannot await it. The handler wiring, status
        /// subscriptions and indicator setup finish before the first await; the server query and
        /// the internet warning complete later.
        /// </summary>
        public override async void OnViewAttached(IView view)
        {
            _view = view as IFirmwareUpdateView;

            // Each CoreEventHandler pairs a lambda that subscribes to one view event with the
            // controller method to run when that event fires.
            AddHandler(new CoreEventHandler(
                handler =>
                {
                    _view.OnManualFirmwareUpdateRequested += handler;
                },
                OnManualFirmwareUpdateRequested));

            AddHandler(new CoreEventHandler(
                handler =>
                {
                    _view.OnCurrentReleaseNotesRequested += handler;
                },
                OnCurrentReleaseNotesRequested));

            AddHandler(new CoreEventHandler(
                handler =>
                {
                    _view.OnWebReleaseNotesRequested += handler;
                },
                OnWebFWReleaseNotes));

            AddHandler(new CoreEventHandler(
                handler =>
                {
                    _view.OnBuiltInReleaseNotesRequested += handler;
                },
                OnBuiltInFWReleaseNotes));

            AddHandler(new CoreEventHandler(
                handler =>
                {
                    _view.OnDownloadOnlyRequested += handler;
                },
                OnDownloadOnlyRequested));

            AddHandler(new CoreEventHandler(
                handler =>
                {
                    _view.OnDownloadAndInstallRequested += handler;
                },
                OnDownloadAndInstallRequested));

            AddHandler(new CoreEventHandler(
              handler =>
              {
                  _view.OnInstallCancelRequested += handler;
              },
              OnInstallCancelRequested));

            // The back button closes the screen only when no busy flag is set, so the user cannot
            // leave while a download, install or release-notes request is still running.
            AddHandler(new CoreEventHandler(
                handler =>
                {
                    _view.OnBackButtonClicked += handler;
                },
                () =>
                {
                    if (!_isUpdating && !_isDownloading && !_isRequestingUpdateToReleaseNotes)
                    {
                        this.PushOnCloseButtonPressed();
                    }
                }));

            // Device-status changes from the site service go straight into the view through
            // OnBrireliaDeviceStatusUpdated, which checks _view for null first.
            BrireliaSiteService.Instance.OnDeviceStatusUpdated += OnBrireliaDeviceStatusUpdated;

            InitViewParameters();

            // This subscription is paired with its removal in OnStop.
            ModelNotifier<DeviceIndicatorState>.OnUpdated += this.OnDeviceIndicatorStateUpdated;

            // The built-in version label is set synchronously. The server query then fills
            // VersionFromWeb, which stays "-" from InitViewParameters if no latest entry is found.
            UpdateBuiltInFirmwareInfo();
            await UpdateLatestFirmwareInfo();

            // The reachability check runs after the server query has already been attempted; it
            // only warns and does not prevent the query.
            if (!AppCore.Instance.NativeComponents.InetChecker.IsInternetReachable())
            {
                await ShowWarningOk(_utils.GetLocalizedString(LocalizedStringKey.Dlg_InetPermission),
                                    _utils.GetLocalizedString(LocalizedStringKey.Dlg_InetPermissionMessage));
            }
        }

        public override void OnResume()
        {
        }

        public override void OnStop()
        {
            ModelNotifier<DeviceIndicatorState>.OnUpdated -= OnDeviceIndicatorStateUpdated;

            base.OnStop();
        }

        /// <summary>
        /// Rebinds the controller to the new view instance, resets the view's fields to
        /// placeholders and refreshes both version labels. Views of any other type are ignored.
        /// </summary>
        public override async void OnViewRestored(IView view)
        {
            base.OnViewRestored(view);

            if (view is IFirmwareUpdateView)
            {
                _view = view as IFirmwareUpdateView;
                this.InitViewParameters();
                this.Resubscribe();

                this.UpdateBuiltInFirmwareInfo();
                await UpdateLatestFirmwareInfo();
            }
        }

        private void OnManualFirmwareUpdateRequested()
        {
            OnManualFirmwareUpdateSelected?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// The progress value from the device controller is written to the view unchanged.
        /// </summary>
        private void OnFirmwareUpdateProgress(object sender, int progress)
        {
            this._view.ProgressPercent = progress;
        }

        /// <summary>
        /// Chooses release notes for the version the device reports in its current bank. If that
        /// version equals the app's built-in version, the bundled notes are used. Otherwise the
        /// saved downloads are searched for a matching Version. For example, if the device reports
        /// 1.2 and the app bundles 1.3, only a previously downloaded 1.2 entry supplies notes; with
        /// no such entry, nothing is raised.
        /// </summary>
        private void OnCurrentReleaseNotesRequested()
        {
            var releaseNotes = string.Empty;
            string currentVersion = S1000Controller.Instance.CurrentBankVersion;

            if (EnvironmentConfig.Instance.FirmwareVersion == currentVersion)
            {
                releaseNotes = FirmwareResourceDataProvider.GetCurrentReleaseNotes();
            }
            else
            {
                IDictionary<string, FirmwareUpdateInfo> firmwareList = MobileSettings.Instance.FirmwareUpdates;
                // Several saved entries can share a version; index 0 takes the first match in the
                // dictionary's enumeration order.
                var firmwareInfo = firmwareList?.Where(x => x.Value.Version == currentVersion)?.ToList();

                if (firmwareInfo != null && firmwareInfo.Count > 0)
                {
                    releaseNotes = firmwareInfo[0].Value.ReleaseNotes;
                }
            }

            if (!string.IsNullOrEmpty(releaseNotes))
            {
                OnCurrentReleaseNotesSelected?.Invoke(this, releaseNotes);
            }
        }

        /// <summary>
        /// Always uses the notes bundled with the app, whatever version the device is running.
        /// </summary>
        private void OnBuiltInFWReleaseNotes()
        {
            var releaseNotes = FirmwareResourceDataProvider.GetCurrentReleaseNotes();
            if (!string.IsNullOrEmpty(releaseNotes))
            {
                OnCurrentReleaseNotesSelected?.Invoke(this, releaseNotes);
            }
        }

        /// <summary>
        /// Fetches server release notes using the latest entry's ReferencedFileId. When
        /// _latestFirmware is null, the flag is set and then cleared again without showing
        /// anything.
        /// </summary>
        private async void OnWebFWReleaseNotes()
        {
            if (_isRequestingUpdateToReleaseNotes || _isDownloading || _isUpdating)
            {
                return;
            }

            if (!AppCore.Instance.NativeComponents.InetChecker.IsInternetReachable())
            {
                await ShowWarningOk(_utils.GetLocalizedString(LocalizedStringKey.Dlg_InetPermission),
                                    _utils.GetLocalizedString(LocalizedStringKey.Dlg_InetPermissionMessage));
                return;
            }

            // The flag is set before the first await, so a second tap during the fetch returns
            // early at the guard above.
            _isRequestingUpdateToReleaseNotes = true;
            if (_latestFirmware != null)
            {
                await ShowLoadingView("");
                string releaseNotes = await FirmwareDataProvider.GetFirmwareReleaseNotes(new FirmwareReleaseNotesRequest(_latestFirmware.ReferencedFileId));
                await HideLoadingView();

                if (!string.IsNullOrEmpty(releaseNotes))
                {
                    OnUpdateToReleaseNotesSelected?.Invoke(this, releaseNotes);
                }
            }
            _isRequestingUpdateToReleaseNotes = false;
        }

        /// <summary>
        /// Downloads every binary the server lists, without installing any. KeepScreenOn keeps the
        /// display awake for the whole loop.
        /// </summary>
        private async void OnDownloadOnlyRequested()
        {
            if (_isDownloading || _isUpdating || _isRequestingUpdateToReleaseNotes)
            {
                return;
            }

            if (!AppCore.Instance.NativeComponents.InetChecker.IsInternetReachable())
            {
                await ShowWarningOk(_utils.GetLocalizedString(LocalizedStringKey.Dlg_InetPermission),
                                    _utils.GetLocalizedString(LocalizedStringKey.Dlg_InetPermissionMessage));
                return;
            }

            _isDownloading = true;
            _view.KeepScreenOn = true;
            await DownloadFirmwares();
            _view.KeepScreenOn = false;
            _isDownloading = false;
        }

        private async void OnDownloadAndInstallRequested()
        {
            if (_isUpdating || _isDownloading || _isRequestingUpdateToReleaseNotes)
            {
                return;
            }

            if (!AppCore.Instance.NativeComponents.InetChecker.IsInternetReachable())
            {
                await ShowWarningOk(_utils.GetLocalizedString(LocalizedStringKey.Dlg_InetPermission),
                                    _utils.GetLocalizedString(LocalizedStringKey.Dlg_InetPermissionMessage));
                return;
            }

            // The latest entry is refreshed before downloading, so the install uses the server's
            // current latest firmware rather than the one displayed earlier.
            _isUpdating = true;
            _view.KeepScreenOn = true;
            var msg = _utils.GetLocalizedString(LocalizedStringKey.Splash_Loading);
            await ShowLoadingView(msg);
            await UpdateLatestFirmwareInfo();

            if (_latestFirmware != null)
            {
                // Returns true without any network access when the filename_id key is already
                // recorded in settings.
                bool downloaded = await DownloadFirmware(_latestFirmware);

                await HideLoadingView();
                if (!downloaded)
                {
                    await ShowError(_utils.GetLocalizedString(LocalizedStringKey.FirmwareInstallError_DownloadBinaryFailed));
                }
                else
                {
                    var info =
                        string.Format(_utils.GetLocalizedString(LocalizedStringKey.Settings_FirmwareVersionInfo), _latestFirmware.Version);
                    // Installation starts only on DialogResult.OK. Any other result ends the
                    // action with nothing installed, although the downloaded binary stays saved.
                    var result = await ShowDontAllowUploadDialog(info, _utils.GetLocalizedString(LocalizedStringKey.Dlg_TabletRestartTip));
                    if (result == DialogResult.OK)
                    {
                        // The progress bar starts at 0 and is then driven by
                        // OnFirmwareUpdateProgress while InstallFirmware runs.
                        _view.ProgressVisible = true;
                        _view.ProgressPercent = 0;
                        await InstallFirmware();
                        _view.ProgressVisible = false;
                    }
                }
            }
            _isUpdating = false;
            _view.KeepScreenOn = false;
            // On the download paths the loading view was already hidden above. When no latest
            // firmware was found, this is the only place it is hidden.
            await HideLoadingView();
        }

        /// <summary>
        /// If UpdateFirmware then returns Cancelled, InstallFirmware shows the localized
        /// install-canceled message.
        /// </summary>
        private void OnInstallCancelRequested()
        {
            BLEApp.CrossPlatform.Model.Device.S1000Controller.Instance.CancelCurrentOperation(false);
            NetLogger.LogMessage("FirmwareUpdateController::OnInstallCancelRequested() -> cancel current operation");
        }

        /// <summary>
        /// Event-driven updates pass forceUpdate as false, so only indicators that changed are
        /// written. InitViewParameters uses the default true, which writes every indicator.
        /// </summary>
        private void OnDeviceIndicatorStateUpdated(object sender, DeviceIndicatorState state)
        {
            UpdateDeviceIndicatorState(state, false);
        }

        /// <summary>
        /// Each indicator is compared with the value the view currently shows and is assigned only
        /// when it differs or when forceUpdate is true.
        /// </summary>
        private void UpdateDeviceIndicatorState(DeviceIndicatorState state, bool forceUpdate = true)
        {
            if (forceUpdate || state.DeviceSignal != _view.DeviceSignal)
            {
                _view.DeviceSignal = state.DeviceSignal;
            }

            if (forceUpdate || state.SignalLevel != _view.SignalLevel)
            {
                _view.SignalLevel = state.SignalLevel;
            }

            if (forceUpdate || state.BrireliaStatus != _view.BrireliaStatus)
            {
                _view.BrireliaStatus = state.BrireliaStatus;
            }

            if (forceUpdate || state.BrireliaControllerStatus != _view.BrireliaDeviceStatus)
            {
                _view.BrireliaDeviceStatus = state.BrireliaControllerStatus;
            }

            if (forceUpdate || state.EthernetStatus != _view.EthernetStatus)
            {
                _view.EthernetStatus = state.EthernetStatus;
            }

            if (forceUpdate || state.WifiStatus != _view.WifiStatus)
            {
                _view.WifiStatus = state.WifiStatus;
            }

            if (forceUpdate || state.CellularStatus != _view.CellularStatus)
            {
                // A null cellular status is never written, so the view keeps whatever it showed
                // before.
                if (state.CellularStatus != null) _view.CellularStatus = state.CellularStatus;
            }
        }

        /// <summary>
        /// Resets the device ID and both version labels to placeholders. The real versions are
        /// filled in afterwards by UpdateBuiltInFirmwareInfo and UpdateLatestFirmwareInfo.
        /// </summary>
        private void InitViewParameters()
        {
            this._view.DeviceName = S1000Controller.Instance.GetNameForDevice(S1000DeviceType.MainController);
            this._view.DeviceId = string.Empty;
            this._view.VersionFromWeb = "-";
            this._view.VersionBuiltInApp = "-";
            UpdateDeviceIndicatorState(DeviceSessionInfo.IndicatorState);
        }

        private void UpdateBuiltInFirmwareInfo()
        {
            this._view.VersionBuiltInApp = EnvironmentConfig.Instance.FirmwareVersion;
        }

        /// <summary>
        /// Walks the entire server list. If several entries have IsLatest == 1, the last one wins.
        /// A null entry is logged with its zero-based position; for example, a null third element
        /// logs Position#2.
        /// </summary>
        private async Task UpdateLatestFirmwareInfo()
        {
            _latestFirmware = null;

            IEnumerable<FirmwareInfoResponse> firmwareList = await FirmwareDataProvider.GetFirmwareInfo(new FirmwareInfoRequest());
            if (firmwareList != null)
            {
                ushort position = 0;
                foreach (FirmwareInfoResponse firmware in firmwareList)
                {
                    if (firmware != null)
                    {
                        if (firmware.IsLatest == 1)
                        {
                            _latestFirmware = firmware;
                        }
                    }
                    else
                    {
                        NetLogger.LogMessage(string.Format("UpdateLatestFirmwareInfo(): Null in the list! Position#{0}", position));
                    }
                    position++;
                }
            }
            else
            {
                NetLogger.LogMessage("UpdateLatestFirmwareInfo(): The list is null!");
            }

            // When no latest entry is found, VersionFromWeb keeps its previous text.
            if (_latestFirmware != null)
            {
                this._view.VersionFromWeb = _latestFirmware.Version;
            }
        }

        /// <summary>
        /// Downloads the firmware unless it is already in the list; true when it is in the list afterwards.
        /// </summary>
        private async Task<bool> DownloadFirmware(FirmwareInfoResponse firmwareInfo)
        {
            if (firmwareInfo == null)
            {
                return false;
            }

            // Entries with an invalid filename are rejected before any network request is made.
            if (!FirmwareHelper.ValidateBinaryFilename(firmwareInfo.Filename))
            {
                NetLogger.LogMessage("FirmwareUpdateController::DownloadFirmware -> Firmware file name validation failed: " + firmwareInfo.Filename);
                return false;
            }

            // The key combines the filename and the server Id. For example, "fw.bin" with Id 7
            // becomes "fw.bin_7", so two builds that share a file name are stored separately.
            string systemFileName = firmwareInfo.Filename + "_" + firmwareInfo.Id;
            IDictionary<string, FirmwareUpdateInfo> firmwareList = MobileSettings.Instance.FirmwareUpdates;
            // Matching on SystemFileName lets a binary that was saved earlier be reused instead of
            // downloaded again.
            var firmwareInfoList = firmwareList?.Where(x => x.Value.SystemFileName == systemFileName)?.ToList();

            if (firmwareInfoList == null || firmwareInfoList.Count == 0)
            {
                byte[] binary = await FirmwareDataProvider.GetFirmwareBinary(new FirmwareBinaryRequest(firmwareInfo.Id));
                string releaseNotes = await FirmwareDataProvider.GetFirmwareReleaseNotes(new FirmwareReleaseNotesRequest(firmwareInfo.ReferencedFileId));

                // The binary is saved only when it is non-empty and its release notes are
                // non-empty. If the notes are missing, the fetched bytes are discarded and the
                // method returns false.
                if (binary != null && binary.Length > 0 && !string.IsNullOrEmpty(releaseNotes))
                {
                    AppCore.Utils.SaveFile("firmware", systemFileName, binary);

                    // Settings are read again here, and an empty dictionary is created if none
                    // exists. The new key is the entry count before adding, so a list with 3
                    // entries receives the key "3".
                    firmwareList = MobileSettings.Instance.FirmwareUpdates;
                    if (firmwareList == null) { firmwareList = new Dictionary<string, FirmwareUpdateInfo>(); }
                    firmwareList.Add(firmwareList.Count.ToString(), new FirmwareUpdateInfo()
                    {
                        Uri = string.Empty,
                        FileName = firmwareInfo.Filename,
                        SystemFileName = systemFileName,
                        ReleaseNotes = releaseNotes,
                        Version = firmwareInfo.Version
                    });
                    // Assigning the property back is what stores the updated dictionary in
                    // settings.
                    MobileSettings.Instance.FirmwareUpdates = firmwareList;
                }
                else
                {
                    return false;
                }
            }
            return true;
        }


        /// <summary>
        /// The result of each DownloadFirmware call is ignored, so one failed or null entry does
        /// not stop the rest of the loop. The earlier UpdateLatestFirmwareInfo call also refreshes
        /// _latestFirmware and the web version label.
        /// </summary>
        private async Task DownloadFirmwares()
        {
            var msg = _utils.GetLocalizedString(LocalizedStringKey.Splash_Loading);
            await ShowLoadingView(msg);
            await UpdateLatestFirmwareInfo();
            IEnumerable<FirmwareInfoResponse> firmwareList = await FirmwareDataProvider.GetFirmwareInfo(new FirmwareInfoRequest());

            if (firmwareList != null)
            {
                foreach (FirmwareInfoResponse firmware in firmwareList)
                {
                    await DownloadFirmware(firmware);
                }
            }

            await HideLoadingView();
        }


        /// <summary>
        /// Install the newly downloaded firmware 
        /// </summary>
        private async Task InstallFirmware()
        {
            // The progress handler is attached before the transfer starts and detached at the end
            // of the method.
            S1000Controller s1000Controller = S1000Controller.Instance;
            s1000Controller.OnFirmwareUpdateProgress += this.OnFirmwareUpdateProgress;

            // This rebuilds the same filename_id key that DownloadFirmware uses, so the file must
            // have been saved by that method.
            string systemFileName = _latestFirmware.Filename + "_" + _latestFirmware.Id;
            byte[] binary = null;
            try
            {
                binary = AppCore.Utils.ReadFileAsBinary("firmware", systemFileName);
            }
            catch (Exception e)
            {
                NetLogger.LogMessage("Exception caught: " + e.ToString());
                binary = null;
            }

            // A missing or unreadable file is only logged; the method returns without showing an
            // error dialog.
            if (binary == null || binary.Length == 0)
            {
                NetLogger.LogMessage("FirmwareUpdateController::InstallFirmware() -> binary file is not available " + _latestFirmware.Filename);
                return;
            }
            // The Build value used in the required file name comes from the FirmwareInfo object
            // built here from the original filename and the binary.
            FirmwareInfo firmwareInfo = new FirmwareInfo(_latestFirmware.Filename, binary);
            //Mandatory: rename firmware to firmware<num>.bin. Example: version=1235 then filename=firmware1235.bin
            firmwareInfo.FileName = string.Format("firmware{0}.bin", firmwareInfo.Build);

            FirmwareDownloadError fwError = await s1000Controller.UpdateFirmware(firmwareInfo);

            // Each known error code is mapped to a localized message and shown to the user, and
            // the raw code is logged.
            if (fwError != FirmwareDownloadError.NoError)
            {
                string strError = string.Empty;
                switch (fwError)
                {
                    case FirmwareDownloadError.StartInstallationFailed:
                        strError = this._utils.GetLocalizedString(LocalizedStringKey.FirmwareInstallError_StartInstallationFailed);
                        break;

                    case FirmwareDownloadError.DownloadBinaryFailed:
                        strError = this._utils.GetLocalizedString(LocalizedStringKey.FirmwareInstallError_DownloadBinaryFailed);
                        break;

                    case FirmwareDownloadError.CalcHashFailed:
                        strError = this._utils.GetLocalizedString(LocalizedStringKey.FirmwareInstallError_CalcHashFailed);
                        break;

                    case FirmwareDownloadError.CrcError:
                        strError = this._utils.GetLocalizedString(LocalizedStringKey.FirmwareInstallError_CompareHashFailed);
                        break;

                    case FirmwareDownloadError.ActivationFailed:
                        strError = this._utils.GetLocalizedString(LocalizedStringKey.FirmwareInstallError_ActivationFailed);
                        break;

                    case FirmwareDownloadError.ActivateRebootFailed:
                        strError = this._utils.GetLocalizedString(LocalizedStringKey.FirmwareInstallError_ActiveteRestartFailed);
                        break;

                    case FirmwareDownloadError.RebootTimeout:
                        strError = this._utils.GetLocalizedString(LocalizedStringKey.FirmwareInstallError_RebootTimeout);
                        break;

                    case FirmwareDownloadError.Cancelled:
                        strError = this._utils.GetLocalizedString(LocalizedStringKey.FirmwareInstallError_InstallCanceled);
                        break;
                }

                await ShowError(strError);
                NetLogger.LogMessage(string.Format("FirmwareUpdateController::InstallFirmware() -> update result: {0}", fwError));
            }
            else
            {
                // The view is told the update finished only when the result is NoError.
                _view.UpdateFinished();
            }

            s1000Controller.OnFirmwareUpdateProgress -= this.OnFirmwareUpdateProgress;
        }

        /// <summary>
        /// Every event overwrites the view's device status directly, without the change comparison
        /// that UpdateDeviceIndicatorState performs.
        /// </summary>
        private void OnBrireliaDeviceStatusUpdated(object sender, BrireliaSiteStatusExt statusExt)
        {
            if (this._view != null)
            {
                _view.BrireliaDeviceStatus = statusExt;
            }
        }
    }
}
