/*
 * JSON alarm record: an alarm type name plus its location report.
 */
namespace SymeBex.DomainModel.JsonModel
{
    class AlarmReport
    {
        public string alarm_type { get; set; }
        public LocationReport location_report { get; set; }
    }
}
