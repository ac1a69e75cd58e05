/*
 * Wraps three operation-history calls to the server registered as "VehicleServer" behind one
 * shared instance. Each method builds a request, awaits the query, and turns the response's
 * success flag and error message into a Result. The two readers convert their time bounds with
 * UnixTimeHelper and translate each returned record into an OperateHistory through DataTranslator.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Caliburn.Micro;
using ClientServer;
using AlreTraCommon;
using SymeBex.DomainModel.JsonModel;
using AlreTraUtils;

namespace SymeBex.DomainModel
{
    public class OperateHistoryStore
    {
        /// <summary>
        /// The private constructor leaves Instance as the only way to reach the store.
        /// </summary>
        private OperateHistoryStore()
        {

        }

        /// <summary>
        /// The class keeps no fields of its own, so calls through this instance share no state.
        /// </summary>
        public static readonly OperateHistoryStore Instance = new OperateHistoryStore();

        public async Task<AlreTraCommon.Result> InsertOperatedHistory(OperateHistory operateHistory)
        {
            var request = new RequestInsertOperatedHistory();
            request.operate_history = DataTranslator.Parse(operateHistory);
            // The server is looked up from the IoC container on every call rather than held.
            var response = await new QueryObject(request).Query(IoC.Get<Server>("VehicleServer"), false);
            return new Result(response.IsSuccessed, response.ErrorMessage);
        }

        public async Task<AlreTraCommon.Result<IEnumerable<OperateHistory>>> GetVehicleOperatedHistory(int vehicleId, DateTime? startTime, DateTime? endTime)
        {
            var request = new RequestVehicleOperatedHistory();
            request.vehicle_id = vehicleId;
            request.start_time = UnixTimeHelper.ToUnixTime(startTime);
            request.end_time = UnixTimeHelper.ToUnixTime(endTime);
            var response = await new QueryObject(request).Query(IoC.Get<Server>("VehicleServer"), false);
            // A failed query returns early with only the error message, so the response body is
            // read only after success.
            if (!response.IsSuccessed)
                return new Result<IEnumerable<OperateHistory>>(false, response.ErrorMessage);
            var historyList = new List<OperateHistory>();
            // Records are translated one by one, in the order the server sent them, into a fresh
            // list.
            foreach (var history in (response.Value as ResponseVehicleOperatedHistory).operate_history)
            {
                historyList.Add(DataTranslator.Parse(history));
            }
            return new Result<IEnumerable<OperateHistory>>(true, historyList);
        }

        /// <summary>
        /// This follows the same flow as the vehicle query, but the request carries only the time
        /// range.
        /// </summary>
        public async Task<AlreTraCommon.Result<IEnumerable<OperateHistory>>> GetUserOperatedHistory(DateTime? startTime, DateTime? endTime)
        {
            var request = new RequestUserOperatedHistory();
            request.start_time = UnixTimeHelper.ToUnixTime(startTime);
            request.end_time = UnixTimeHelper.ToUnixTime(endTime);
            var response = await new QueryObject(request).Query(IoC.Get<Server>("VehicleServer"), false);
            if (!response.IsSuccessed)
                return new Result<IEnumerable<OperateHistory>>(false, response.ErrorMessage);
            var historyList = new List<OperateHistory>();
            foreach (var history in (response.Value as ResponseUserOperatedHistory).operate_history)
            {
                historyList.Add(DataTranslator.Parse(history));
            }
            return new Result<IEnumerable<OperateHistory>>(true, historyList);
        }
    }
}
