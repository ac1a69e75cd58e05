/*
 * JSON monitor message: an id beside the nested message body.
 */
namespace SymeBex.DomainModel.JsonModel
{
    class MonitorMessage
    {
        public int message_id { get; set; }
        public MonitorMessageWithoutId monitor_message_without_id { get; set; }
    }
}
