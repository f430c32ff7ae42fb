/*
 * Cached name of one configuration node, identified by its logical id and configuration type.
 */
using LORVEVIK.Embedded.Messaging.S1000;

namespace BLEApp.CrossPlatform.Services.DeviceConfig
{
  public class DeviceConfig
  {
    public ushort Id { get; set; }
    public RequestConfigurationNodeType ConfigType { get; set; }
    public string Name { get; set; }
  }
}
