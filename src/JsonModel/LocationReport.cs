/*
 * JSON position report. DataTranslator rounds its coordinates, truncates its speed and scales its
 * mileage. Times are Unix values read through FromUnixTime. Mileage, acceleration and the cell
 * identity are skipped when null.
 */
namespace SymeBex.DomainModel.JsonModel
{
    class LocationReport
    {
        public int vehicle_id { get; set; }
        public long report_time { get; set; }
        public double latitude { get; set; }
        public double longitude { get; set; }
        public double speed { get; set; }
        public int direction { get; set; }
        public int? mileage { get; set; }
        public int? acceleration { get; set; }

        public VehicleStatus vehicle_status { get; set; }
        public LocationAreaIdentity location_area_identity { get; set; }
        public long? last_positioned_time { get; set; }
        public long? start_parking_time { get; set; }

    }
}
