namespace BLEApp.CrossPlatform.Model.Device
{
    /// <summary>
    /// Zero is Resource, so a default-initialized value means the embedded image.
    /// </summary>
    public enum FirmwareUpdateType
    {
        Resource = 0,         // firmware file is provided as an embedded resource (embedded in the calling assembly (presumably the app itself)
        LocalFile = 1,       // firmware file on the local file system
        DownloadedFile = 2   // firmware file download needed

    }
}
