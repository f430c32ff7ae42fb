/*
 * Arguments for starting or stopping a log run, with its duration in minutes.
 */
namespace BLEApp.CrossPlatform.View.Interfaces
{
	using Mobile.Common.Application.Interfaces;
    public interface IPuttyLogRunArgs
    {
        bool Start { get; set; }
        int DurationMinutes{get;set;}
    }
}
