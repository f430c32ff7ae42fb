using System;
using System.Threading.Tasks;
using BLEApp.CrossPlatform.Controller.Firmware;
using BLEApp.CrossPlatform.Model.Device;
using static Mobile.Common.Core.AppCore;
using Mobile.Common.Services.Bluetooth;
using Mobile.Common.Services.Sockets;
using LORVEVIK.Embedded.Messaging.S1000;

namespace BLEApp.CrossPlatform.Controller.Simulation
{
	public class SimulateManualFirmwareUpdateController : ManualFirmwareUpdateController
	{
		public SimulateManualFirmwareUpdateController() : base()
		{
		}

		protected override async Task UpdateFirmware(int nIndex)
		{
			if (nIndex >= _firmwareList.Count)
			{
				// Should never happen
				return;
			}

			_BinBeingUploadedIndex = nIndex;
			S1000Controller s1000Controller = S1000Controller.Instance;

			string strFwPath = _firmwareList[nIndex].BinaryURI;
			string strBinName = _firmwareList[nIndex].BinaryFileName;
			strBinName ??= ExtractNameFromURI(strFwPath);

			byte[] rgBytes = Utils.ReadURIData(strFwPath);
			if (rgBytes != null)
			{
				FirmwareInfo fwInfo = null;
				FirmwareDownloadError firmwareFileError = FirmwareDownloadError.NoError;
				try
				{
					fwInfo = new FirmwareInfo(strBinName, rgBytes);
				}
				catch (Exception)
				{
					firmwareFileError = FirmwareDownloadError.BadBinFile;
				}
				if (fwInfo != null)
				{
					firmwareFileError = await s1000Controller.SimulateUpdateFirmware(fwInfo);
				}

				if (firmwareFileError != FirmwareDownloadError.NoError)
				{
					NetLogger.LogMessage($"SimulateFirmwareUpdateController::OnManualFirmwareUpdateRequested() -> update result: {firmwareFileError}");
				}
			}

			// We are done with this firmware file - report it OutOfRange in terms of definition - this way even if we never get OnBluetoothManagerUpdateProgress call during immediate firmware install,
			// we will still have InstallIndicator being forced removed
			OnManualFirmwareUpdateProgress(this, 101);
		}

		protected override void OnInstallCancelRequested(int index)
		{
			NetLogger.LogMessage($"MFWU: FirmwareUpdateController::OnInstallCancelRequested( {index} )");
			if (_BinBeingUploadedIndex == -1 || _BinBeingUploadedIndex != index)
			{
				return;
			}

			// Abort immediate Firmware update
			S1000Controller.Instance.CancelCurrentOperation(false);

			// The interrupted upgrade did not complete. Reset to zero
			_firmwareList[_BinBeingUploadedIndex].UploadInProgress = false;
			_firmwareList[_BinBeingUploadedIndex].UploadedPercent = 0;

			// Update Glossy Table - show no progress here
			OnManualFirmwareUpdateProgress(this, -1);

			// Done
			_BinBeingUploadedIndex = -1;
		}

	}
}
