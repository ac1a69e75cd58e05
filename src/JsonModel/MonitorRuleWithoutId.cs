/*
 * Body of a JSON monitor rule. monitor_event must name a MonitorEvent member, or the conversion
 * throws.
 */
namespace SymeBex.DomainModel.JsonModel
{
    class MonitorRuleWithoutId
    {
        public string monitor_event { get; set; }
        public string creator { get; set; }
        public int vehicle_id { get; set; }
        public int created_time { get; set; }
        public string description { get; set; }
        public int begin_hour { get; set; }
        public int end_hour { get; set; }

        /// <summary>
        /// Left untyped; DataTranslator re-serialises it into a concrete type chosen by
        /// monitor_event.
        /// </summary>
        public object paramter { get; set; }
    }
}
