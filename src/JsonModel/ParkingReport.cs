/*
 * JSON parking span: two Unix times and a location report.
 */
namespace SymeBex.DomainModel.JsonModel
{
    class ParkingReport
    {
        public long start_parking_time { get; set; }
        public long end_parking_time { get; set; }
        public LocationReport location_report { get; set; }
    }
}
