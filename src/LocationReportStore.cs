/*
 * Fetches vehicle positions and history, and requests subscriptions, over the "VehicleServer"
 * connection. Each method builds a request object and awaits QueryObject.Query. On success it
 * translates the JSON-model response into domain objects with DataTranslator.Parse. A failure
 * comes back as an unsuccessful Result carrying the server's error message and no value. The class
 * holds no state beyond its singleton instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Caliburn.Micro;

using ClientServer;

using AlreTraCommon;

using SymeBex.DomainModel.JsonModel;

using AlreTraUtils;

namespace SymeBex.DomainModel
{
    public class LocationReportStore
    {
        public static readonly LocationReportStore Instance = new LocationReportStore();

        private LocationReportStore() {
        }

        public async Task<Result<Tuple<IEnumerable<LocationReport>, IEnumerable<OnlineStatus>>>> GetVehicleLastLocation(IEnumerable<int> vehicleIdList = null) {
            // A null id list is sent as an empty array rather than null, so the request always
            // carries a vehicle_id array.
            var request = new RequestVehicleLastLocation() { vehicle_id = vehicleIdList == null ? new int[] { } : vehicleIdList.ToArray() };
            var result = await new QueryObject(request).Query(IoC.Get<Server>("VehicleServer"));
            if (!result.IsSuccessed)
                return new Result<Tuple<IEnumerable<LocationReport>, IEnumerable<OnlineStatus>>>(false, result.ErrorMessage);

            // Both lists are filled in step from the same response entries. Index i of the
            // location list and index i of the status list therefore come from the same entry.
            var lastLocations = new List<LocationReport>();
            var onlineStatuss = new List<OnlineStatus>();
            foreach (var lastLocationAndStatus in (result.Value as ResponseVehicleLastLocation).last_location_and_status) {
                lastLocations.Add(DataTranslator.Parse(lastLocationAndStatus.location_report));
                onlineStatuss.Add(DataTranslator.Parse(lastLocationAndStatus.online_status));
            }

            return new Result<Tuple<IEnumerable<LocationReport>, IEnumerable<OnlineStatus>>>(true, new Tuple<IEnumerable<LocationReport>, IEnumerable<OnlineStatus>>(lastLocations, onlineStatuss));
        }

        /// <summary>
        /// Both DateTimes are converted with UnixTimeHelper.ToUnixTime before sending. The order of
        /// startTime and endTime is not checked here.
        /// </summary>
        public async Task<Result<Tuple<IEnumerable<LocationReport>, IEnumerable<ParkingReport>>>> GetHistoryTrack(int vehicleId, DateTime startTime, DateTime endTime) {
            var request = new RequestHistoryLocationReports() {
                vehicle_id = vehicleId, start_datetime = UnixTimeHelper.ToUnixTime(startTime),
                end_datetime = UnixTimeHelper.ToUnixTime(endTime)
            };
            var result = await new QueryObject(request).Query(IoC.Get<Server>("VehicleServer"));
            if (!result.IsSuccessed)
                return new Result<Tuple<IEnumerable<LocationReport>, IEnumerable<ParkingReport>>>(false, result.ErrorMessage);

            var locationReport = new List<LocationReport>();
            var parkingReport = new List<ParkingReport>();

            // Locations and parking stops arrive as separate arrays and are translated
            // independently, and nothing here requires their lengths to match.
            foreach (var jsonLocReport in (result.Value as ResponseHistoryLocationReports).location_report) {
                locationReport.Add(DataTranslator.Parse(jsonLocReport));
            }
            foreach (var jsonParkReport in (result.Value as ResponseHistoryLocationReports).parking_report) {
                parkingReport.Add(DataTranslator.Parse(jsonParkReport));
            }

            return new Result<Tuple<IEnumerable<LocationReport>, IEnumerable<ParkingReport>>>(true, new Tuple<IEnumerable<LocationReport>, IEnumerable<ParkingReport>>(locationReport, parkingReport));
        }

        public async Task<Result> SubscribeVehicles() 
        {
            var request = new RequestSubscribeVehicles();

            var result = await new QueryObject(request).Query(IoC.Get<Server>("VehicleServer"), true);

            // Only the success flag and error message are kept, and any response value is
            // discarded.
            return new Result(result.IsSuccessed, result.ErrorMessage);
        }
    }
}
