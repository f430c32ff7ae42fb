/*
 * Drives a screen that lists firmware images for the main controller and lets the user read
 * release notes, install an image, cancel an upload, or sync new images from a server. The list is
 * rebuilt from cached settings whenever the view is attached or restored, and after a sync, with a
 * bundled resource image always at index 0. View events reach the handlers registered in
 * OnViewAttached. The _isUpdating and _isDownloading flags let only one install or sync run at a
 * time. Upload progress events from S1000Controller are applied to the list entry at
 * _BinBeingUploadedIndex and copied into the view's progress bar.
 */
using BLEApp.CrossPlatform.Data.Provider;
using BLEApp.CrossPlatform.Helper;
using BLEApp.CrossPlatform.Model.Device;
using BLEApp.CrossPlatform.Model.Rest.Firmware;
using BLEApp.CrossPlatform.Model.Session;
using BLEApp.CrossPlatform.View.Interfaces.Firmware;
using Mobile.Common.Application.Interfaces;
using Mobile.Common.Application.Models;
using Mobile.Common.Core;
using Mobile.Common.Core.EventHandlers;
using Mobile.Common.Model;
using Mobile.Common.Services.Bluetooth;
using Mobile.Common.Services.Environment.Data;
using Mobile.Common.Services.Sockets;
using Mobile.Common.Settings;
using LORVEVIK.Embedded.Messaging.S1000;
using System;
using System.Collections.Generic;
using System.Linq;

using System.Threading.Tasks;

namespace BLEApp.CrossPlatform.Controller.Firmware
{
    public class ManualFirmwareUpdateController : ViewController
    {
        /// <summary>
        /// Raised with the release-note text of the row the user picked; the bundled resource row
        /// takes its notes from the resource provider instead.
        /// </summary>
        public event EventHandler<string> OnManualFWUpdateReleaseNotesSelected;

        protected IManualFirmwareUpdateView _view;
        /// <summary>
        /// Set while an install runs; every user action returns early while this or _isDownloading
        /// is set.
        /// </summary>
        protected bool _isUpdating = false;
        private bool _isDownloading = false;
        /// <summary>
        /// Row indices from the view index this list directly: index 0 is always the bundled
        /// resource image and the rest come from saved settings.
        /// </summary>
        protected List<S1000FWUpdateData> _firmwareList;

        /// <summary>
        /// Row currently being uploaded, or -1 for none; UpdateFirmware sets it and
        /// OnInstallCancelRequested resets it to -1.
        /// </summary>
        protected int _BinBeingUploadedIndex = -1;

        public ManualFirmwareUpdateController()
        {
            _firmwareList = new List<S1000FWUpdateData>();
        }

        public override void OnViewAttached(IView view)
        {
            base.OnViewAttached(view);

            if (view is IManualFirmwareUpdateView mffuView)
            {
                _view = view as IManualFirmwareUpdateView;

                // The int handlers receive the row index the user acted on, which is used as an
                // index into _firmwareList.
                AddHandler(new CoreEventHandler<int>(handler => _view.OnReleaseNotesRequested += handler, OnReleaseNotesRequested));
                AddHandler(new CoreEventHandler<int>(handler => _view.OnInstallRequested += handler, OnInstallRequested));
                AddHandler(new CoreEventHandler<int>(handler => _view.OnInstallCancelRequested += handler, OnInstallCancelRequested));

                AddHandler(new CoreEventHandler(handler => _view.OnFirmwareSyncRequested += handler, OnFirmwareSyncRequested));

                AddHandler(new CoreEventHandler(handler => _view.OnBackButtonClicked += handler,
                    delegate
                    {
                        // Back navigation is ignored while the device controller reports a
                        // firmware update in progress.
                        if (BLEApp.CrossPlatform.Model.Device.S1000Controller.Instance.FirmwareUpdateInProgress == null)
                            PushOnCloseButtonPressed();
                    }
                ));

                // _view is already set, so the rebuilt list is pushed straight into the view and
                // the UI refreshes.
                RestoreFirmwareListFromCache();

                _view.DeviceName = S1000Controller.Instance.GetNameForDevice(S1000DeviceType.MainController);
                _view.DeviceId = string.Empty;
            }

            // forceUpdate true writes every indicator to the view, whatever it currently shows.
            UpdateDeviceIndicatorState(DeviceSessionInfo.IndicatorState, true);
            ModelNotifier<DeviceIndicatorState>.OnUpdated += OnDeviceIndicatorStateUpdated;
            // Both subscriptions are removed again in OnStop.
            S1000Controller.Instance.OnFirmwareUpdateProgress += OnManualFirmwareUpdateProgress;
        }

        public override void OnResume()
        {
        }

        public override void OnStop()
        {
            // Mirrors the two subscriptions made in OnViewAttached.
            ModelNotifier<DeviceIndicatorState>.OnUpdated -= OnDeviceIndicatorStateUpdated;
            S1000Controller.Instance.OnFirmwareUpdateProgress -= OnManualFirmwareUpdateProgress;
            base.OnStop();
        }

        public override void OnViewRestored(IView view)
        {
            base.OnViewRestored(view);

            if (view is IManualFirmwareUpdateView mffuView)
            {
                _view = view as IManualFirmwareUpdateView;

                // Rebuilds the list and indicators for the restored view before resubscribing.
                RestoreFirmwareListFromCache();

                _view.DeviceName = S1000Controller.Instance.GetNameForDevice(S1000DeviceType.MainController);
                _view.DeviceId = string.Empty;

                UpdateDeviceIndicatorState(DeviceSessionInfo.IndicatorState, true);

                Resubscribe();
            }
        }

        private void OnReleaseNotesRequested(int nIndex)
        {
            if (_isUpdating || _isDownloading)
                return;

            string sNotes = string.Empty;

            // The resource row carries no notes of its own, so the provider supplies them.
            if (_firmwareList[nIndex].UpdateType == FirmwareUpdateType.Resource)
                sNotes = FirmwareResourceDataProvider.GetCurrentReleaseNotes();
            else
                sNotes = _firmwareList[nIndex].ReleaseNotes;
            OnManualFWUpdateReleaseNotesSelected?.Invoke(this, sNotes);
        }

        /// <summary>
        /// Marks an install in progress, asks for confirmation and, on OK, awaits the upload.
        /// Afterwards it hides progress and clears the flags whether the user confirmed or not.
        /// </summary>
        private async void OnInstallRequested(int nIndex)
        {
            if (_isUpdating || _isDownloading)
                return;

            _isUpdating = true;

            _view.KeepScreenOn = true;

            string sBinURI = _firmwareList[nIndex].BinaryURI;
            // Cached local entries may lack a stored file name, so the name shown in the prompt is
            // taken from the URI instead.
            string sBinFilename = _firmwareList[nIndex].BinaryFileName != null
                ? _firmwareList[nIndex].BinaryFileName
                : ExtractNameFromURI(sBinURI);

            string title = string.Format(_utils.GetLocalizedString(LocalizedStringKey.FirmwareInstallConfirm), sBinFilename);
            string subtitle = _utils.GetLocalizedString(LocalizedStringKey.ObservationClearInstallFirmwareConfirmDesc);

            var result = await ShowDontAllowUploadDialog(title, subtitle);
            if (result == DialogResult.OK)
            {
                _view.ConfirmInstallationStarted(nIndex);
                await UpdateFirmware(nIndex);
            }

            _view.ProgressVisible = false;
            _view.KeepScreenOn = false;
            // Cleared last, so no other install or sync can start until the progress bar and
            // screen flag have been reset.
            _isUpdating = false;
        }

        protected virtual void OnInstallCancelRequested(int index)
        {
            NetLogger.LogMessage($"ManualFirmwareUpdateController::OnInstallCancelRequested( {index} )");
            // A cancel only applies to the row that is uploading; a request for any other row, or
            // when nothing is uploading, is logged and ignored.
            if (_BinBeingUploadedIndex == -1 || _BinBeingUploadedIndex != index)
            {
                NetLogger.LogMessage($"ManualFirmwareUpdateController::OnInstallCancelRequested: Index({index}) mismatches the being uploaded ({_BinBeingUploadedIndex})");
                return;
            }

            // -1 falls into the handler's reset branch, which sets the row to 0% and hides the
            // bar. It must run before the index is cleared, because the handler ignores an index
            // of -1.
            OnManualFirmwareUpdateProgress(this, -1);  // Reset Upload progress
            _BinBeingUploadedIndex = -1;

            S1000Controller.Instance.CancelCurrentOperation(false); // Cancels Firmware Upload
        }

        protected async void OnFirmwareSyncRequested()
        {
            NetLogger.LogMessage("-=- ManualFirmwareUpdateController::OnFirmwareSyncRequested");
            if (_isDownloading || _isUpdating)
                return;

            // Without internet access a warning is shown and no sync starts.
            if (!AppCore.Instance.NativeComponents.InetChecker.IsInternetReachable())
            {
                await ShowWarningOk(_utils.GetLocalizedString(LocalizedStringKey.FirmwareSyncInternetAccessFailed),
				                    _utils.GetLocalizedString(LocalizedStringKey.FirmwareSyncInternetAccessFailedHint));
                return;
            }

            await SyncFWList();
        }

        /// <summary>
        /// Maps a progress value onto the uploading row. 0–100 records the percent and shows the
        /// bar; above 100 (e.g. 101) sets 100% and hides it; below 0 sets 0% and hides it. Values
        /// arriving with no valid row index are dropped.
        /// </summary>
        protected void OnManualFirmwareUpdateProgress(object sender, int progress)
        {
            if (_BinBeingUploadedIndex >= 0 && _BinBeingUploadedIndex < _firmwareList.Count)
            {
                if (progress >= 0 && progress <= 100)
                {
                    _firmwareList[_BinBeingUploadedIndex].UploadInProgress = true;
                    _firmwareList[_BinBeingUploadedIndex].UploadedPercent = progress;
                }
                else if (progress > 100)
                {
                    _firmwareList[_BinBeingUploadedIndex].UploadInProgress = false;
                    _firmwareList[_BinBeingUploadedIndex].UploadedPercent = 100;
                }
                else
                {
                    _firmwareList[_BinBeingUploadedIndex].UploadInProgress = false;
                    _firmwareList[_BinBeingUploadedIndex].UploadedPercent = 0;
                }

                _view.ProgressVisible = _firmwareList[_BinBeingUploadedIndex].UploadInProgress;
                _view.ProgressPercent = _firmwareList[_BinBeingUploadedIndex].UploadedPercent;
            }
        }

        /// <summary>
        /// Returns the last path segment of a URI after turning encoded "%2F" into "/". A trailing
        /// slash is skipped, so "a/b/" gives "b", and a string with no slash is returned whole.
        /// sURI must not be null, since Replace is called on it.
        /// </summary>
        protected string ExtractNameFromURI(string sURI)
        {
            var cleaned = sURI.Replace("%2F", @"/");
            string sFilename;
            int nLastSlashIndex = cleaned.LastIndexOf('/');

            if (nLastSlashIndex == -1)
                sFilename = cleaned;
            else
            {
                int nLocation, nLength;
                // For "a/b/": the last slash is at 3, the previous one at 1, so the start is 2 and
                // the length 1, giving "b". A lone "/" takes the else branch and gives "".
                if (nLastSlashIndex == cleaned.Length - 1 && nLastSlashIndex > 0)
                {
                    nLocation = cleaned.LastIndexOf('/', nLastSlashIndex - 1) + 1;
                    nLength = nLastSlashIndex - nLocation;
                }
                else
                {
                    nLocation = nLastSlashIndex + 1;
                    nLength = cleaned.Length - nLocation;
                }
                sFilename = cleaned.Substring(nLocation, nLength);
            }

            return sFilename;
        }

        /// <summary>
        /// Loads the image bytes according to the row's UpdateType, parses them into FirmwareInfo,
        /// checks the CPU type and uploads through S1000Controller, showing a localized error on
        /// failure. An index past the end of the list returns before any state changes.
        /// </summary>
        protected virtual async Task UpdateFirmware(int nIndex)
        {
            if (nIndex >= _firmwareList.Count)
                return;

            // Recorded first so that progress events from the controller land on this row.
            _BinBeingUploadedIndex = nIndex;
            _firmwareList[_BinBeingUploadedIndex].UploadInProgress = true;
            _firmwareList[_BinBeingUploadedIndex].UploadedPercent = 0;

            S1000Controller s1000Controller = S1000Controller.Instance;

            // Get file URI
            string sBinURI = _firmwareList[nIndex].BinaryURI;
            string sBinFilename = _firmwareList[nIndex].BinaryFileName != null
                ? _firmwareList[nIndex].BinaryFileName
                : ExtractNameFromURI(sBinURI);
            // LocalFile reads the URI, Resource takes the bundled binary for the device's CPU
            // type, and DownloadedFile reads SystemFileName from the "firmware" folder. Any other
            // type leaves binBytes null, which skips the upload.
            byte[] binBytes = null;
            if (_firmwareList[nIndex].UpdateType == FirmwareUpdateType.LocalFile)
                binBytes = AppCore.Utils.ReadURIData(sBinURI);
            else if (_firmwareList[nIndex].UpdateType == FirmwareUpdateType.Resource)
                binBytes = FirmwareResourceDataProvider.GetCurrentBinary(S1000Controller.Instance.GetDeviceInfoCPUType());
            else if (_firmwareList[nIndex].UpdateType == FirmwareUpdateType.DownloadedFile) 
                binBytes = _utils.ReadFileAsBinary("firmware", _firmwareList[nIndex].SystemFileName);

            if (binBytes != null)
            {
                FirmwareInfo firmwareInfo = null;
                FirmwareDownloadError fwError = FirmwareDownloadError.NoError;
                // A constructor exception is turned into BadBinFile so that the user sees the
                // bad-binary message instead of a crash.
                try
                {
                    firmwareInfo = new FirmwareInfo(sBinFilename, binBytes);
                } catch (Exception)
                {
                    fwError = FirmwareDownloadError.BadBinFile;
                }


                if (firmwareInfo != null)
                {
                    // On a CPU-type mismatch the user must confirm. Declining resets progress and
                    // returns without the final 101 call or any error dialog.
                    if (!ActiveControllerCPUTypeMatches(firmwareInfo._hardwareType))
                    {
                        if (!await ConfirmUploadAnyway(firmwareInfo._hardwareType, sBinFilename))
                        {
                            OnManualFirmwareUpdateProgress(this, -1);  // Reset Upload progress
                            return;
                        }
                    }

                    // The uploaded file is renamed to firmware<Build>.bin, whatever the source
                    // file was called.
                    firmwareInfo.FileName = $"firmware{firmwareInfo.Build}.bin";
                    fwError = await s1000Controller.UpdateFirmware(firmwareInfo);
                }
                
                if (fwError != FirmwareDownloadError.NoError)
                {
                    string errMsg = string.Empty;
                    // Error values not listed below leave errMsg empty, and ShowError is still
                    // called with it.
                    switch (fwError)
                    {
                        case FirmwareDownloadError.ConnectionError:
                            errMsg = _utils.GetLocalizedString(LocalizedStringKey.FirmwareUploadNotConnected);
                            break;
                        case FirmwareDownloadError.BatteryLow:
                            errMsg = _utils.GetLocalizedString(LocalizedStringKey.FirmwareBatteryLow);
                            break;
                        case FirmwareDownloadError.FailedToCreateEmptyFile:
                            errMsg = _utils.GetLocalizedString(LocalizedStringKey.FirmwareFailedCreatingFile);
                            break;
                        case FirmwareDownloadError.NotEnoughSpace:
                            errMsg = _utils.GetLocalizedString(LocalizedStringKey.FirmwareNotEnoughSpace);
                            break;
                        case FirmwareDownloadError.WriteFileError:
                            errMsg = _utils.GetLocalizedString(LocalizedStringKey.FirmwareFailedWritingFile);
                            break;
                        case FirmwareDownloadError.BadBinFile:
                            errMsg = _utils.GetLocalizedString(LocalizedStringKey.FirmwareBadBinaryFile);
                            break;
                        case FirmwareDownloadError.UpdateFailed:
                            errMsg = _utils.GetLocalizedString(LocalizedStringKey.FirmwareUploadFailed);
                            break;
                        case FirmwareDownloadError.DownloadBinaryFailed:
                            errMsg = _utils.GetLocalizedString(LocalizedStringKey.FirmwareDownloadFailed);
                            break;
                    }

                    await ShowError(errMsg);

                    NetLogger.LogMessage($"ManualFirmwareUpdateController::UpdateFirmware() -> update result: {fwError}");
                }
                else
                {
                    // On success the view is told which row finished.
                    _view.UpdateFinished(_BinBeingUploadedIndex);
                }
            }

            // 101 marks the row 100% and hides the bar. This runs after success, after failure,
            // and when no bytes could be read.
            OnManualFirmwareUpdateProgress(this, 101);  // Reset Upload progress
        }

        /// <summary>
        /// Adds a browsed URI as a new row if the list does not already contain it. It then
        /// rewrites the saved settings from the whole list with sequential keys "0", "1", …,
        /// storing only each entry's URI.
        /// </summary>
        private void OnManualFirmwareUpdateNewFirmwareBrowsed(string sURI)
        {
            S1000FWUpdateData newFW = new S1000FWUpdateData();
            newFW.BinaryURI = sURI;
            newFW.BinaryFileName = ExtractNameFromURI(sURI);

            if (!_firmwareList.Contains(newFW))
            {
                _firmwareList.Add(newFW);

                int counter = 0;
                MobileSettings.Instance.FirmwareUpdates = _firmwareList.ToDictionary(
                    x => (counter++).ToString(),
                    x => {
                        return new FirmwareUpdateInfo
                        {
                            Uri = x.BinaryURI
                        };
                    });
            }

            _view.FirmwareList = _firmwareList;
        }

        protected void RestoreFirmwareListFromCache()
        {
            // Cleared first so that, when settings hold nothing, the list ends up with only the
            // resource row.
            _firmwareList.Clear();

            IMobileSettings settings = MobileSettings.Instance;
            if (settings != null && settings.FirmwareUpdates != null && settings.FirmwareUpdates.Count != 0)
            {
                _firmwareList = MobileSettings.Instance.FirmwareUpdates.Select(x => {
                    return new S1000FWUpdateData
                    {
                        BinaryURI = x.Value.Uri,
                        BinaryFileName = x.Value.FileName,
                        ReleaseNotes = x.Value.ReleaseNotes,
                        SystemFileName = x.Value.SystemFileName,
                        Version = x.Value.Version,
                    };
                })
                .ToList();

                // Drops entries whose file name, stored or derived from the URI, fails validation.
                _firmwareList.RemoveAll(x => {
                    return !FirmwareHelper.ValidateBinaryFilename(x.BinaryFileName ?? ExtractNameFromURI(x.BinaryURI));
                });

                foreach (var fw in _firmwareList)
                {
                    // Entries with no stored name are treated as LocalFile and read from their
                    // URI. Entries with a name are DownloadedFile and read by SystemFileName in
                    // UpdateFirmware.
                    if (fw.BinaryFileName == null || fw.BinaryFileName.Length == 0)
                    {
                        fw.BinaryFileName = ExtractNameFromURI(fw.BinaryURI);
                        fw.UpdateType = FirmwareUpdateType.LocalFile;
                    }
                    else
                    {
                        fw.UpdateType = FirmwareUpdateType.DownloadedFile;
                    }
                }
            }

            // The resource row is inserted after filtering, so it is never validated and always
            // sits at index 0. Its name depends on the connected device's CPU type.
            _firmwareList.Insert(0, new S1000FWUpdateData()
            {
                UpdateType = FirmwareUpdateType.Resource,
                BinaryFileName = FirmwareResourceDataProvider.GetCurrentBinaryName(S1000Controller.Instance.GetDeviceInfoCPUType())
            });
            // Skips pushing to the UI when no view is attached yet.
            if (_view != null)
            {
                _view.FirmwareList = _firmwareList;
                _view.UpdateUI();
            }
        }

        private void OnDeviceIndicatorStateUpdated(object sender, DeviceIndicatorState state)
        {
            UpdateDeviceIndicatorState(state, false);
        }

        /// <summary>
        /// With forceUpdate every property is written; without it, only values that differ from
        /// what the view holds.
        /// </summary>
        private void UpdateDeviceIndicatorState(DeviceIndicatorState state, bool forceUpdate = true)
        {
            if (forceUpdate || state.DeviceSignal != _view.DeviceSignal) _view.DeviceSignal = state.DeviceSignal;
            if (forceUpdate || state.SignalLevel != _view.SignalLevel) _view.SignalLevel = state.SignalLevel;
            if (forceUpdate || state.BrireliaStatus != _view.BrireliaStatus) _view.BrireliaStatus = state.BrireliaStatus;
            if (forceUpdate || state.BrireliaControllerStatus != _view.BrireliaDeviceStatus) _view.BrireliaDeviceStatus = state.BrireliaControllerStatus;
            if (forceUpdate || state.EthernetStatus != _view.EthernetStatus) _view.EthernetStatus = state.EthernetStatus;
            if (forceUpdate || state.WifiStatus != _view.WifiStatus) _view.WifiStatus = state.WifiStatus;
            // A null cellular status never overwrites the view's value, even when forced.
            if (forceUpdate || state.CellularStatus != _view.CellularStatus) if (state.CellularStatus != null) _view.CellularStatus = state.CellularStatus;
            if (forceUpdate || state.BrireliaProgress != _view.BrireliaProgress) _view.BrireliaProgress = state.BrireliaProgress;
        }

        /// <summary>
        /// Shows a loading view, fetches the server's firmware list and downloads each entry one
        /// after another. It then hides the loader and rebuilds the list from the updated settings.
        /// A null response skips the downloads but still rebuilds.
        /// </summary>
        private async Task SyncFWList()
        {
            _isDownloading = true;
            _view.KeepScreenOn = true;


            string downloadText = _utils.GetLocalizedString(LocalizedStringKey.DownloadingFirmwareWithDot);
            await ShowLoadingView(downloadText);

            var responseList = await FirmwareDataProvider.GetFirmwareInfo(new FirmwareInfoRequest());
            if (responseList != null)
            {
                foreach (var response in responseList)
                {
                    await DownloadFirmware(response);
                }
            }

            await HideLoadingView();

            _view.KeepScreenOn = false;
            // Flags are cleared before the rebuild so the refreshed list is usable at once.
            _isDownloading = false;

            RestoreFirmwareListFromCache();
        }

        /// <summary>
        /// Downloads one server entry into local storage and records it in settings. The key
        /// "&lt;Filename&gt;_&lt;Id&gt;" (e.g. "fw.bin_42") marks it as already fetched, so a later
        /// sync skips it. Nothing is saved unless both a non-empty binary and non-empty release
        /// notes arrive.
        /// </summary>
        private async Task DownloadFirmware(FirmwareInfoResponse firmwareInfo)
        {
            if (firmwareInfo == null)
                return;

            if (!FirmwareHelper.ValidateBinaryFilename(firmwareInfo.Filename))
            {
                NetLogger.LogMessage("ManualFirmwareUpdateController::DownloadFirmware -> Firmware file name validation failed: " + firmwareInfo.Filename);
                return;
            }

            string systemFileName = $"{firmwareInfo.Filename}_{firmwareInfo.Id}";
            var localFwList = MobileSettings.Instance.FirmwareUpdates?.Where(x => x.Value.SystemFileName == systemFileName).ToList();
            if (localFwList == null || localFwList.Count == 0)
            {
                var binary = await FirmwareDataProvider.GetFirmwareBinary(new FirmwareBinaryRequest(firmwareInfo.Id));
                var releasenotes = await FirmwareDataProvider.GetFirmwareReleaseNotes(new FirmwareReleaseNotesRequest(firmwareInfo.ReferencedFileId));

                if (binary != null && binary.Length > 0 && !String.IsNullOrEmpty(releasenotes))
                {
                    AppCore.Utils.SaveFile("firmware", systemFileName, binary);

                    var dict = MobileSettings.Instance.FirmwareUpdates;
                    if (dict == null)
                        dict = new Dictionary<string, FirmwareUpdateInfo>();

                    // The key is the current count: with entries "0" to "2" the new one gets "3".
                    // Uri stays empty, so the rebuild treats the entry as DownloadedFile through
                    // its FileName.
                    dict.Add(dict.Count.ToString(), new FirmwareUpdateInfo()
                    {
                        Uri = string.Empty,
                        FileName = firmwareInfo.Filename,
                        SystemFileName = systemFileName,
                        ReleaseNotes = releasenotes,
                        Version = firmwareInfo.Version
                    });
                    // Assigned back so that a newly created dictionary is stored in settings too.
                    MobileSettings.Instance.FirmwareUpdates = dict;
                }
            }
        }

        /// <summary>
        /// Short label for the CPU-mismatch dialog; any other value gives "Invalid".
        /// </summary>
        private string HardwareTypeString(FirmwareInfo.ApplicationHardware hardwareType)
        {
            switch (hardwareType)
            {
                case FirmwareInfo.ApplicationHardware.S1000Controller_H7:
                    return "H7";
                case FirmwareInfo.ApplicationHardware.S1000Controller_F4:
                    return "F4";
                default:
                    return "Invalid";
            }
        }

        /// <summary>
        /// Converts the device's reported CPU type into the FirmwareInfo hardware enum; invalid or
        /// unknown values map to Invalid.
        /// </summary>
        private FirmwareInfo.ApplicationHardware LORVEVIKMessagingHardwareTypeToOur(S1000CPUTypeIdentifier cpuType)
        {
            switch (cpuType)
            {
                case S1000CPUTypeIdentifier.CPU_TYPE_F4:
                    return FirmwareInfo.ApplicationHardware.S1000Controller_F4;
                case S1000CPUTypeIdentifier.CPU_TYPE_H7:
                    return FirmwareInfo.ApplicationHardware.S1000Controller_H7;
                case S1000CPUTypeIdentifier.CPU_TYPE_INVALID:
                default:
                    return FirmwareInfo.ApplicationHardware.Invalid;
            }
        }

        private bool ActiveControllerCPUTypeMatches(FirmwareInfo.ApplicationHardware checkedHardwareType)
        {
            // Compares the connected device's CPU type with the hardware type parsed from the
            // image.
            bool ok = LORVEVIKMessagingHardwareTypeToOur(S1000Controller.Instance.GetDeviceInfoCPUType()) == checkedHardwareType;
            return ok;
        }

        /// <summary>
        /// Shows a dialog naming the file, the image's hardware and the device's hardware; returns
        /// true only when the user picks OK.
        /// </summary>
        private async Task<bool> ConfirmUploadAnyway(FirmwareInfo.ApplicationHardware checkedHardwareType, string fileName)
        {
            string title = _utils.GetLocalizedString(LocalizedStringKey.FirmwareCpuTypeMismatchTitle);
            string subtitle = String.Format(_utils.GetLocalizedString(LocalizedStringKey.FirmwareCpuTypeMismatchInfo), fileName, HardwareTypeString(checkedHardwareType), HardwareTypeString(LORVEVIKMessagingHardwareTypeToOur(S1000Controller.Instance.GetDeviceInfoCPUType())));

            var result = await ShowDontAllowUploadDialog(title, subtitle);
            if (result == DialogResult.OK)
            {
                return true;
            }

            return false;
        }
    }
}
