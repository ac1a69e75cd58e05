/*
 * Reads and updates vehicle owner records on the IoC server named "VehicleServer", wrapping
 * requests in QueryObject and converting records with DataTranslator.Parse. An unsuccessful server
 * reply becomes a failed Result, while any exception is rethrown to the caller.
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
    public class VehicleOwnerStore
    {
        public static readonly VehicleOwnerStore Instance = new VehicleOwnerStore();

        private VehicleOwnerStore()
        {
        }

        public async Task<Result<IEnumerable<VehicleOwner>>> GetVehicleOwners(IEnumerable<int> vehicleIdList = null)
        {
            try
            {
                // A null id list is sent as an empty array rather than null.
                var request = new RequestVehicleOwners { vehicle_id = vehicleIdList == null ? new int[0] : vehicleIdList.ToArray() };
                var queryObject = new QueryObject(request);
                var result = await queryObject.Query(IoC.Get<Server>("VehicleServer"));
                if (!result.IsSuccessed)
                    return new Result<IEnumerable<VehicleOwner>>(false, result.ErrorMessage);
                // There is no inner catch here: a failed cast or parse throws out through the
                // outer rethrow instead of becoming a failed Result.
                JsonModel.VehicleOwner[] vehicleOwner = (result.Value as ResponseVehicleOwners).vehicle_owner;
                IEnumerable<VehicleOwner> ret = vehicleOwner.Select(vehicleOwner1 => DataTranslator.Parse(vehicleOwner1)).ToList();
                return new Result<IEnumerable<VehicleOwner>>(true,ret);
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        public async Task<Result> Update(VehicleOwner owner)
        {
            try
            {
                var request = new RequestUpdateVehicleOwner { vehicle_owner = DataTranslator.Parse(owner) };
                var queryObject = new QueryObject(request);
                var result = await queryObject.Query(IoC.Get<Server>("VehicleServer"));
                // The server's success flag and error message are copied; the response body is
                // ignored.
                return new Result(result.IsSuccessed, result.ErrorMessage);
            }
            catch (Exception ex)
            {
                throw;
            }
        }
    }
}
