/*
 * Network generations numbered zero to five; NoGeneration is zero and the default.
 */
namespace BLEApp.CrossPlatform.View.Models
{
    public enum NetworkGeneration
    {
        NoGeneration,
        Generation2G,
        Generation3G,
        GenerationEdge,
        Generation4G,
        GenerationLTE
    }
}
