/*
 * Message types for querying past alarm reports, plus the types pushed to the client unprompted:
 * location reports, online status, alarms, monitor messages and changes to the user's vehicles.
 * The query names one vehicle, a start and end time, and a list of alarm types. The array
 * properties default to empty and ignore null.
 */
using System;

namespace SymeBex.DomainModel
{
    ///<summary>
    /// 历史告警记录查询
    ///</summary>
    class RequestHistoryAlarmReports
    {
        public int vehicle_id { get; set; }
        public long start_datetime { get; set; }
        public long end_datetime { get; set; }
        /// <summary>
        /// Defaults to an empty array, and assigning null keeps whatever array is already set.
        /// </summary>
        public string[] alarm_type { get { return _alarm_type; } set { _alarm_type = value ?? _alarm_type; } }

        private string[] _alarm_type = new string[0];
    }

    ///<summary>
    /// 历史告警记录查询
    ///</summary>
    class ResponseHistoryAlarmReports
    {
        /// <summary>
        /// A reply without alarm reports reads as a zero-length array.
        /// </summary>
        public SymeBex.DomainModel.JsonModel.AlarmReport[] alarm_report { get { return _alarm_report; } set { _alarm_report = value ?? _alarm_report; } }

        private SymeBex.DomainModel.JsonModel.AlarmReport[] _alarm_report = new SymeBex.DomainModel.JsonModel.AlarmReport[0];
    }


    ///<summary>
    /// 自动推送：位置上报
    ///</summary>
    class AutoLocationReport
    {
        public SymeBex.DomainModel.JsonModel.LocationReport location_report { get; set; }
    }

    ///<summary>
    /// 自动推送：终端在线状态上报
    ///</summary>
    class AutoOnlineStatus
    {
        public SymeBex.DomainModel.JsonModel.OnlineStatus online_status { get; set; }
    }

    ///<summary>
    /// 自动推送：告警上报
    ///</summary>
    class AutoAlarmReport
    {
        public SymeBex.DomainModel.JsonModel.AlarmReport alarm_report { get; set; }
    }

    ///<summary>
    /// 自动推送：监控消息
    ///</summary>
    class AutoMonitorMessage
    {
        public SymeBex.DomainModel.JsonModel.MonitorMessage monitor_message { get; set; }
    }

    ///<summary>
    /// 自动推送：用户的车辆信息变更
    ///</summary>
    class AutoUserVehicle
    {
        /// <summary>
        /// Ids of the affected vehicles, defaulting to empty; operate_type is a free string that
        /// this type does not check.
        /// </summary>
        public int[] vehicle_id { get { return _vehicle_id; } set { _vehicle_id = value ?? _vehicle_id; } }
        public String operate_type { get; set; }

        private int[] _vehicle_id = new int[0];
    }
}
