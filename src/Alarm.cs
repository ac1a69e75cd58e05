/*
 * Request and response message types for monitor rules and monitor messages: adding one rule to
 * several vehicles, deleting a rule, reading rules by vehicle or by rule id, handling a message,
 * and querying past and unhandled messages. Each type is a plain property bag with no behaviour of
 * its own. Every array property starts as an empty array, and its setter turns null into the array
 * it already holds, so a reader never sees null there.
 */
using System;

namespace SymeBex.DomainModel
{
    ///<summary>
    /// 插入监控规则，应用于一个或多个车辆
    ///</summary>
    class RequestInsertMonitorRuleOfVehicles
    {
        /// <summary>
        /// Assigning null keeps the current array, so a rule built without vehicles carries a
        /// zero-length array rather than null.
        /// </summary>
        public int[] vehicle_id { get { return _vehicle_id; } set { _vehicle_id = value ?? _vehicle_id; } }
        public String monitor_event { get; set; }
        public String creator { get; set; }
        public long created_time { get; set; }
        public String description { get; set; }
        /// <summary>
        /// begin_hour and end_hour are plain ints with no range or order check in this type.
        /// </summary>
        public int begin_hour { get; set; }
        public int end_hour { get; set; }
        /// <summary>
        /// The rule's parameter, such as OfflineParameters; the rules read back carry it under
        /// the same name.
        /// </summary>
        public object paramter { get; set; }

        /// <summary>
        /// Starts empty, and the null-ignoring setter means it can never become null.
        /// </summary>
        private int[] _vehicle_id = new int[0];
    }

    ///<summary>
    /// 插入监控规则，应用于一个或多个车辆
    ///</summary>
    class ResponseInsertMonitorRuleOfVehicles
    {
    }

    ///<summary>
    /// 删除监控规则
    ///</summary>
    class RequestDeleteMonitorRule
    {
        public int rule_id { get; set; }
    }

    ///<summary>
    /// 删除监控规则
    ///</summary>
    class ResponseDeleteMonitorRule
    {
        public int rule_id { get; set; }
    }

    ///<summary>
    /// 获取车辆的监控规则
    ///</summary>
    class RequestMonitorRulesByVehicleId
    {
        public int vehicle_id { get; set; }
    }

    ///<summary>
    /// 获取车辆的监控规则
    ///</summary>
    class ResponseMonitorRulesByVehicleId
    {
        /// <summary>
        /// Example: setting null on a fresh instance leaves a zero-length array, so callers can
        /// loop over the rules without a null check.
        /// </summary>
        public SymeBex.DomainModel.JsonModel.MonitorRule[] monitor_rule { get { return _monitor_rule; } set { _monitor_rule = value ?? _monitor_rule; } }

        private SymeBex.DomainModel.JsonModel.MonitorRule[] _monitor_rule = new SymeBex.DomainModel.JsonModel.MonitorRule[0];
    }


    ///<summary>
    /// 获取监控规则
    ///</summary>
    class RequestMonitorRuleByRuleId
    {
        public int rule_id { get; set; }
    }

    ///<summary>
    /// 获取监控规则
    ///</summary>
    class ResponseMonitorRuleByRuleId
    {
        public SymeBex.DomainModel.JsonModel.MonitorRule monitor_rule { get; set; }
    }

    ///<summary>
    /// 处理监控消息
    ///</summary>
    class RequestDealMonitorMessage
    {
        public int message_id { get; set; }
        public String handler { get; set; }
        public String result { get; set; }
        /// <summary>
        /// Sent together with the handler and result; this type only carries the flag.
        /// </summary>
        public bool delete_rule { get; set; }
    }

    ///<summary>
    /// 处理监控消息
    ///</summary>
    class ResponseDealMonitorMessage
    {
    }

    ///<summary>
    /// 历史监控消息查询
    ///</summary>
    class RequestMonitorHistory
    {
        public int vehicle_id { get; set; }
        /// <summary>
        /// begin_time and end_time are raw long values, and nothing here checks that begin_time
        /// comes before end_time.
        /// </summary>
        public long begin_time { get; set; }
        public long end_time { get; set; }
    }

    ///<summary>
    /// 历史监控消息查询
    ///</summary>
    class ResponseMonitorHistory
    {
        public SymeBex.DomainModel.JsonModel.MonitorHistory[] monitor_history { get { return _monitor_history; } set { _monitor_history = value ?? _monitor_history; } }

        private SymeBex.DomainModel.JsonModel.MonitorHistory[] _monitor_history = new SymeBex.DomainModel.JsonModel.MonitorHistory[0];
    }

    ///<summary>
    /// 即时监控消息查询
    ///</summary>
    class RequestUnhandledMonitorMessage
    {
        /// <summary>
        /// An empty array is sent when no vehicle ids are set, because null assignments are
        /// ignored.
        /// </summary>
        public int[] vehicle_id { get { return _vehicle_id; } set { _vehicle_id = value ?? _vehicle_id; } }

        private int[] _vehicle_id = new int[0];
    }

    ///<summary>
    /// 即时监控消息查询
    ///</summary>
    class ResponseUnhandledMonitorMessage
    {
        public SymeBex.DomainModel.JsonModel.MonitorMessage[] monitor_message { get { return _monitor_message; } set { _monitor_message = value ?? _monitor_message; } }

        private SymeBex.DomainModel.JsonModel.MonitorMessage[] _monitor_message = new SymeBex.DomainModel.JsonModel.MonitorMessage[0];
    }
}
