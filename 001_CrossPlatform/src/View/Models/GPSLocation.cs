/*
 * A latitude and longitude pair, held as doubles, for the site's location.
 */
namespace BLEApp.CrossPlatform.View.Models
{
    public class GPSLocation
    {
        public GPSLocation(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; set; }

        public double Longitude { get; set; }
    }
}
