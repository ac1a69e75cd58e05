/*
 * JSON log entry for an operation. operate_type holds an OperateType member name, and operate_time
 * holds a Unix value.
 */
namespace SymeBex.DomainModel.JsonModel
{
    class OperateHistory
    {
        public int vehicle_id { get; set; }
        public string operator_name { get; set; }
        public string title { get; set; }
        public string content { get; set; }
        public string operate_type { get; set; }
        public long operate_time { get; set; }
    }
}
