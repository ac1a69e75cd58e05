/*
 * Wraps monitoring-rule, monitoring-message and monitoring-history calls to the server that
 * Caliburn's IoC container resolves under the key "VehicleServer". Each method builds one request
 * object from its arguments, sends it through a new QueryObject and reports the response's success
 * flag and error message in a Result. On success, the read methods cast response.Value to the
 * matching response type and convert its entries with DataTranslator.Parse. The single shared
 * instance holds no state, so calls need no particular order.
 */
using ClientServer;
using Caliburn.Micro;
using AlreTraCommon;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AlreTraUtils;
using System.Collections;

namespace SymeBex.DomainModel
{
    public class MonitorStore
    {
        /// <summary>
        /// The private constructor, together with Instance, makes the static field the only way to
        /// reach this class.
        /// </summary>
        private MonitorStore()
        {
        }

        public static readonly MonitorStore Instance = new MonitorStore();

        public async Task<Result> AddMonitorRuleOfVehicles(MonitorRule rule, IEnumerable<int> vehicleIdList)
        {
            // A null vehicleIdList is sent as an empty array (null becomes int[0]), so the request
            // never carries a null list. The rule's CreateTime goes out as Unix time and
            // MonitorEvent as its ToString() text.
            RequestInsertMonitorRuleOfVehicles request = new RequestInsertMonitorRuleOfVehicles
            {
                vehicle_id = vehicleIdList == null ? new int[] { } : vehicleIdList.ToArray(),
                begin_hour = rule.BeginHour,
                end_hour = rule.EndHour,
                creator = rule.Creator,
                description = rule.Description,
                monitor_event = rule.MonitorEvent.ToString(),
                paramter = rule.Parameter,
                created_time = UnixTimeHelper.ToUnixTime(rule.CreateTime)
            };

            // The server is looked up again on every call rather than cached.
            var response = await new QueryObject(request).Query(IoC.Get<Server>("VehicleServer"), false);
            // Only the success flag and error message come back; the server's response value is
            // dropped.
            return new Result(response.IsSuccessed, response.ErrorMessage);
        }

        public async Task<Result> DeleteMonitorRule(int ruleId)
        {
            RequestDeleteMonitorRule request = new RequestDeleteMonitorRule
            {
                rule_id = ruleId
            };

            var response = await new QueryObject(request).Query(IoC.Get<Server>("VehicleServer"), false);
            return new Result(response.IsSuccessed, response.ErrorMessage);
        }

        public async Task<Result<IEnumerable<MonitorRule>>> GetMonitorRulesByVehicleId(int vehicleId)
        {
            RequestMonitorRulesByVehicleId request = new RequestMonitorRulesByVehicleId
            {
                vehicle_id = vehicleId
            };

            var response = await new QueryObject(request).Query(IoC.Get<Server>("VehicleServer"), false);
            // On failure, response.Value is not read, and only the error message is passed on.
            if (!response.IsSuccessed)
            {
                return new Result<IEnumerable<MonitorRule>>(false, response.ErrorMessage);
            }

            // On success, Value is expected to hold a ResponseMonitorRulesByVehicleId; its
            // monitor_rule entries are the raw server records.
            var value = (response.Value as ResponseMonitorRulesByVehicleId).monitor_rule;
            // ToList runs the Parse calls now, so the caller gets a finished list rather than a
            // deferred query over the response.
            return new Result<IEnumerable<MonitorRule>>(true, value.Select(rule => DataTranslator.Parse(rule)).ToList());
        }

        public async Task<Result<MonitorRule>> GetMonitorRuleById(int ruleId)
        {
            RequestMonitorRuleByRuleId request = new RequestMonitorRuleByRuleId
            {
                rule_id = ruleId
            };

            var response = await new QueryObject(request).Query(IoC.Get<Server>("VehicleServer"), false);
            if (!response.IsSuccessed)
            {
                return new Result<MonitorRule>(false, response.ErrorMessage);
            }

            // A single record is parsed here, so the Result's payload is one MonitorRule rather
            // than a list.
            return new Result<MonitorRule>(true, DataTranslator.Parse((response.Value as ResponseMonitorRuleByRuleId).monitor_rule));
        }

        /// <summary>
        /// deleteRule defaults to false and is passed as delete_rule, alongside the handler name
        /// and result text, in one request.
        /// </summary>
        public async Task<Result> DealMonitorMessage(int messageId, string handler, string result, bool deleteRule = false)
        {
            RequestDealMonitorMessage request = new RequestDealMonitorMessage
            {
                message_id = messageId,
                handler = handler,
                result = result,
                delete_rule = deleteRule
            };

            var response = await new QueryObject(request).Query(IoC.Get<Server>("VehicleServer"), false);
            return new Result(response.IsSuccessed, response.ErrorMessage);
        }

        // 监控历史
        public async Task<Result<IEnumerable<MonitorHistory>>> GetMonitorHistory(int vehicleId, DateTime beginTime, DateTime endTime)
        {
            // Both bounds are converted to Unix time before sending; their order is not checked
            // here.
            RequestMonitorHistory request = new RequestMonitorHistory
            {
                vehicle_id = vehicleId,
                begin_time = UnixTimeHelper.ToUnixTime(beginTime),
                end_time = UnixTimeHelper.ToUnixTime(endTime)
            };

            var response = await new QueryObject(request).Query(IoC.Get<Server>("VehicleServer"), false);
            if (!response.IsSuccessed)
            {
                return new Result<IEnumerable<MonitorHistory>>(false, response.ErrorMessage);
            }

            var value = (response.Value as ResponseMonitorHistory).monitor_history;
            return new Result<IEnumerable<MonitorHistory>>(true, value.Select(history => DataTranslator.Parse(history)).ToList());
        }

        //获取未处理的监控信息
        public async Task<Result<IEnumerable<MonitorMessage>>> GetUnhandleMonitorMessage(IEnumerable<int> vehicleIdList = null)
        {
            // The parameter defaults to null, which is sent as an empty array in the same way as
            // in AddMonitorRuleOfVehicles.
            RequestUnhandledMonitorMessage request = new RequestUnhandledMonitorMessage
            {
                vehicle_id = vehicleIdList == null ? new int[] { } : vehicleIdList.ToArray()
            };

            var response = await new QueryObject(request).Query(IoC.Get<Server>("VehicleServer"), false);
            if (!response.IsSuccessed)
            {
                return new Result<IEnumerable<MonitorMessage>>(false, response.ErrorMessage);
            }

            var value = (response.Value as ResponseUnhandledMonitorMessage).monitor_message;
            // As with rules and history, each raw message is converted and the results are
            // gathered into a list.
            return new Result<IEnumerable<MonitorMessage>>(true, value.Select(message => DataTranslator.Parse(message)).ToList());
        }
    }
}
