/*
 * Pairs a site status reported by the device with whether it arrived over the primary path, as the
 * payload of OnDeviceStatusUpdated.
 */
namespace BLEApp.CrossPlatform.Services
{
  public class BrireliaSiteStatusExt
  {
    public BrireliaSiteStatus Status;
    public bool OnPrimaryPath;

    public BrireliaSiteStatusExt(BrireliaSiteStatus status, bool onPrimaryPath)
    {
      Status = status;
      OnPrimaryPath = onPrimaryPath;
    }

    public override string ToString()
    {
      return $"Status = {Status}, OnPrimaryPath={OnPrimaryPath}";
    }
  }
}
