/*
 * Body of a JSON monitor message. DataTranslator reads the ids, the trigger times, deal_time and
 * description from it. Of the times, only deal_time is nullable.
 */
namespace SymeBex.DomainModel.JsonModel
{
    class MonitorMessageWithoutId
    {
        public int vehicle_id { get; set; }
        public int rule_id { get; set; }
        public long first_triggered_time { get; set; }
        public long last_triggered_time { get; set; }
        public int deal_result { get; set; }
        public string monitor_event { get; set; }
        public long? deal_time { get; set; }
        public string description { get; set; }
        public string deal_person { get; set; }

    }
}
