using Mobile.Common.Localization;

namespace Mobile.Common.Data
{
    /// <summary>
    /// Message and Title are read from localization at construction, so the localization file is
    /// loaded here if nothing loaded it first.
    /// </summary>
    public class UnauthorizedException : DataException
    {
        public string Title { get; set; } = LocalizationHelper.Network.SessionExpired.Title;

        public UnauthorizedException() : base(LocalizationHelper.Network.SessionExpired.Description)
        {
        }
    }
}
