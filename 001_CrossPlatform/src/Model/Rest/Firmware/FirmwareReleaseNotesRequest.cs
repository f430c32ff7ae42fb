/*
 * GETs one file from the firmware server by id; given a release's ReferencedFileId, it fetches
 * that release's notes.
 */
using System;

namespace BLEApp.CrossPlatform.Model.Rest.Firmware
{
    public class FirmwareReleaseNotesRequest : FirmwareRequest
    {
        private readonly string _referencedFileId;

        public FirmwareReleaseNotesRequest(string referencedFileId)
        {
            _referencedFileId = referencedFileId;
        }

        public override string Endpoint => $"api/files/{Uri.EscapeDataString(_referencedFileId)}";
    }
}
