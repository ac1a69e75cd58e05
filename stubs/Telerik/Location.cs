// Stand-in for Telerik's WPF map library (commercial, not served): only the Location that
// SymeBex.DomainModel uses, a point given by latitude and longitude.
namespace Telerik.Windows.Controls.Map
{
    public class Location
    {
        public Location(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }
}
