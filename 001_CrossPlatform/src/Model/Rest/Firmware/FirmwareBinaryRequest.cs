/*
 * GETs the binary of one firmware release from the firmware server, by its id escaped into the
 * path.
 */
using System;

namespace BLEApp.CrossPlatform.Model.Rest.Firmware
{
    public class FirmwareBinaryRequest : FirmwareRequest
    {
        private readonly string _id;

        public FirmwareBinaryRequest(string id)
        {
            _id = id;
        }

        public override string Endpoint => $"api/firmware/{Uri.EscapeDataString(_id)}/binary";
    }
}
