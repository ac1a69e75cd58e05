/*
 * Reads and updates vehicle service information over the "VehicleServer" connection.
 * DataTranslator.Parse converts between the wire model and the domain ServiceInfo in both
 * directions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Caliburn.Micro;

using ClientServer;

using AlreTraCommon;

namespace SymeBex.DomainModel
{
    public class ServiceInfoStore
    {
        public static readonly ServiceInfoStore Instance = new ServiceInfoStore();

        private ServiceInfoStore() {
        }

        public async Task<Result<IEnumerable<ServiceInfo>>> GetServices(IEnumerable<int> vehicleIdList = null) {
            // A null id list becomes an empty array, as in LocationReportStore.
            var request = new RequestServiceInfos() { vehicle_id = vehicleIdList == null ? new int[] { } : vehicleIdList.ToArray() };
            var result = await new QueryObject(request).Query(IoC.Get<Server>("VehicleServer"));
            if (!result.IsSuccessed)
                return new Result<IEnumerable<ServiceInfo>>(false, result.ErrorMessage);

            var serviceInfos = (result.Value as ResponseServiceInfos).service_info.Select(serviceInfo => DataTranslator.Parse(serviceInfo));
            // ToList runs the lazy Select here, so every entry is parsed before the result is
            // returned. Enumerating the result again does not parse again.
            return new Result<IEnumerable<ServiceInfo>>(true, serviceInfos.ToList());
        }
        public async Task<Result> Update(ServiceInfo serviceInfo)
        {
            var request = new RequestUpdateServiceInfo() { service_info = DataTranslator.Parse(serviceInfo) };
            var result = await new QueryObject(request).Query(IoC.Get<Server>("VehicleServer"));
            return new Result(result.IsSuccessed, result.ErrorMessage);
        }
    }
}
