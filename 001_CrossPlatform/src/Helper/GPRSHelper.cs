/*
 * Maps the GPRS access technology reported by the device to the network generation used by the
 * view models. Any value not listed falls to NoGeneration.
 */
using LORVEVIK.Embedded.Messaging.S1000;
using BLEApp.CrossPlatform.Localization;
using BLEApp.CrossPlatform.Model.Device;
using BLEApp.CrossPlatform.View.Models;

namespace BLEApp.CrossPlatform.Helper
{
  public abstract class GPRSHelper
  {
    public static NetworkGeneration GetNetworkGeneration(GprsAccessTechnology technology)
    {
      switch (technology)
      {
        case GprsAccessTechnology.GsmWEGprs: return NetworkGeneration.GenerationEdge;
        case GprsAccessTechnology.Gsm: return NetworkGeneration.Generation2G;
        case GprsAccessTechnology.Utran: return NetworkGeneration.Generation3G;
        case GprsAccessTechnology.UtranWHsdpa: return NetworkGeneration.Generation3G;
        case GprsAccessTechnology.UtranWHsupa: return NetworkGeneration.Generation3G;
        case GprsAccessTechnology.EUtran: return NetworkGeneration.Generation4G;
        // The combined HSDPA and HSUPA value maps to Generation4G, while the plain UTRAN value and
        // the single HSDPA or HSUPA values map to Generation3G.
        case GprsAccessTechnology.UtranWHsdpaAndHsupa: return NetworkGeneration.Generation4G;
        case GprsAccessTechnology.LTEAdv: return NetworkGeneration.GenerationLTE;
        default: return NetworkGeneration.NoGeneration;
      }
    }
  }
}
