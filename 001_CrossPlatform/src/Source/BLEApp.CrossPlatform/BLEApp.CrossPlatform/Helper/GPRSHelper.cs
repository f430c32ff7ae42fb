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
        case GprsAccessTechnology.GSM4: return NetworkGeneration.GenerationEdge;
        case GprsAccessTechnology.CDMA3: return NetworkGeneration.Generation2G;
        case GprsAccessTechnology.GSM2: return NetworkGeneration.Generation3G;
        case GprsAccessTechnology.GSMEnhancedRLCMode: return NetworkGeneration.Generation3G;
        case GprsAccessTechnology.GSM2andHSUPA: return NetworkGeneration.Generation3G;
        case GprsAccessTechnology.LTE: return NetworkGeneration.Generation4G;
        case GprsAccessTechnology.LTEandHSUPA: return NetworkGeneration.Generation4G;
        case GprsAccessTechnology.LTEAdv: return NetworkGeneration.GenerationLTE;
        default: return NetworkGeneration.NoGeneration;
      }
    }
  }
}
