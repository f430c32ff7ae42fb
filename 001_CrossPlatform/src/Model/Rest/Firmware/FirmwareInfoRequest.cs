namespace BLEApp.CrossPlatform.Model.Rest.Firmware
{
    /// <summary>
    /// Lists the firmware releases on the server.
    /// </summary>
    public class FirmwareInfoRequest : FirmwareRequest
    {
        /// <summary>
        /// GET and the server url come from FirmwareRequest.
        /// </summary>
        public override string Endpoint => "api/firmware";
    }
}
