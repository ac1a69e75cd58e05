/*
 * Fetches one vehicle's alarm history for a time range from the server registered in the IoC
 * container as "VehicleServer". Each returned report is converted into an Alarm, and the outcome
 * is wrapped in a Result that carries either the list or the server's error message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SymeBex.DomainModel.JsonModel;
using System.Threading.Tasks;
using AlreTraCommon;
using Caliburn.Micro;
using AlreTraUtils;
using ClientServer;
using SymeBex.DomainModel;

namespace SymeBex.DomainModel
{
    public class AlarmStore
    {

        /// <summary>
        /// The private constructor leaves this field as the only instance.
        /// </summary>
        public static readonly AlarmStore Instance = new AlarmStore();
        AlarmStore() { }

        /// <summary>
        /// 查询历史报警记录
        /// </summary>
        public async Task<Result<IEnumerable<Alarm>>> GetHistoryAlarm(int vehicleId, DateTime beginTime, DateTime endTime, List<AlarmType> typeList)
        {
            // A null typeList sends a null alarm_type, and a non-null list sends each AlarmType by
            // its ToString name. Both DateTime bounds are converted to Unix time.
            var request = new RequestHistoryAlarmReports
            {
                alarm_type = typeList == null? null: typeList.Select(a=>a.ToString()).ToArray(),
                end_datetime = UnixTimeHelper.ToUnixTime(endTime),
                start_datetime = UnixTimeHelper.ToUnixTime(beginTime),
                vehicle_id = vehicleId
            };
            var requestResult = await new QueryObject(request).Query(IoC.Get<Server>("VehicleServer"));
            if (!requestResult.IsSuccessed)
                return new Result<IEnumerable<Alarm>>(false, requestResult.ErrorMessage);
            var response = requestResult.Value as ResponseHistoryAlarmReports;
            // On success the reports are parsed one by one and materialised into a list.
            return new Result<IEnumerable<Alarm>>(true, response.alarm_report.Select(alarm=>DataTranslator.Parse(alarm)).ToList());
        }
        
    }
}
