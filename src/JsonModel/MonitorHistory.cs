/*
 * JSON record of a triggered monitor rule and how it was handled; its three times are non-nullable
 * Unix values.
 */
namespace SymeBex.DomainModel.JsonModel
{
    class MonitorHistory
    {
        public MonitorRule monitor_rule { get; set; }
        public long first_triggered_time { get; set; }
        public long last_triggered_time { get; set; }
        public string handler { get; set; }
        public long handle_time { get; set; }
        public string result { get; set; }
    }
}
