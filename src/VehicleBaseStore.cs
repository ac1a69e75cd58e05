/*
 * Reads and updates vehicle base records on the server registered in IoC as "VehicleServer". Each
 * call builds a request, wraps it in a QueryObject, awaits the query and converts between JSON
 * model and domain types with DataTranslator.Parse. An unsuccessful server reply becomes a failed
 * Result carrying its error message.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Caliburn.Micro;
using ClientServer;
using AlreTraCommon;
using AlreTraUtils;
using SymeBex.DomainModel.JsonModel;

namespace SymeBex.DomainModel
{
    public class VehicleBaseStore
    {
        public static readonly VehicleBaseStore Instance = new VehicleBaseStore();

        private VehicleBaseStore()
        {
        }

        public async Task<Result<IEnumerable<VehicleBase>>> GetVehicleBases(IEnumerable<int> vehicleIdList = null)
        {
            try
            {
                // A null id list is sent as an empty array, not null.
                var request = new RequestVehicleBases {vehicle_id = vehicleIdList == null ? new int[0] : vehicleIdList.ToArray()};
                var queryObject = new QueryObject(request);
                var result = await queryObject.Query(IoC.Get<Server>("VehicleServer"));
                if (!result.IsSuccessed)
                    return new Result<IEnumerable<VehicleBase>>(false, result.ErrorMessage);
                try
                {
                    // The as-cast yields null for any other response type. The resulting
                    // exception, like any parse failure, is caught below and returned as a failed
                    // Result with the exception message.
                    JsonModel.VehicleBase[] vehicleBases = (result.Value as ResponseVehicleBases).vehicle_base;
                    List<VehicleBase> ret = vehicleBases.Select(vehicleBase => DataTranslator.Parse(vehicleBase)).ToList();
                    return new Result<IEnumerable<VehicleBase>>(true, ret);
                }
                catch (Exception ex)
                {
                    return new Result<IEnumerable<VehicleBase>>(false, ex.Message);
                }
            }
            catch (Exception ex)
            {
                // Anything thrown outside the inner block, such as from the server lookup or the
                // query itself, is rethrown with its stack intact.
                throw;
            }
        }

        public async Task<Result> Update(VehicleBase vehicleBase)
        {
            try
            {
                var request = new RequestUpdateVehicleBase {vehicle_base = DataTranslator.Parse(vehicleBase)};
                var queryObject = new QueryObject(request);
                var result = await queryObject.Query(IoC.Get<Server>("VehicleServer"));
                // Only the success flag and error message of the reply are passed on; no response
                // value is read.
                return new Result(result.IsSuccessed, result.ErrorMessage);
            }
            catch (Exception ex)
            {
                throw;
            }
        }
    }
}
