/*
 * Manages vehicle groups through the server resolved from the IoC container as "VehicleServer". It
 * lists groups, creates, renames and deletes a group, and adds vehicles to or removes them from a
 * group. Each method builds a request object, sends it through a new QueryObject and turns the
 * outcome into a Result. That Result carries either the parsed data or the server's error message.
 * The constructor is private, so callers share the single instance exposed through Instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.ComponentModel.DataAnnotations;
using AlreTraCommon;
using ClientServer;
using SymeBex.DomainModel.JsonModel;
using Caliburn.Micro;
using AlreTraUtils;
using SymeBex.DomainModel;

namespace SymeBex.DomainModel
{
    public class GroupStore
    {
        GroupStore() { }
        public static readonly GroupStore Instance = new GroupStore();
        /// <summary>
        /// 获取所有分组
        /// </summary>
        public async Task<Result<IEnumerable<Group>>> GetGroupList()
        {
            RequestVehicleGroups request = new RequestVehicleGroups();
            var requestResult = await new QueryObject(request).Query(IoC.Get<Server>("VehicleServer"));
            if (!requestResult.IsSuccessed)
                return new Result<IEnumerable<Group>>(false, requestResult.ErrorMessage);
            var response = requestResult.Value as ResponseVehicleGroups;

            // Each group info becomes a Group with its vehicle ids copied in. Select is lazy, so
            // the ToArray call at the return is what actually runs this projection.
            var ar = response.vehicle_group_info.Select(g =>
            {
                var group = new Group
                {
                    GroupId = g.group_id,
                    GroupName = g.group_name
                };
                // Appends each vehicle id to the new group's VehicleIdList in the order the server
                // returned them.
                g.vehicle_id.ToList().ForEach(group.VehicleIdList.Add);
                return group;
            });

            return new Result<IEnumerable<Group>>(true, ar.ToArray());
        }
        public async Task<Result<Group>> AddGroup(string groupName)
        {
            var request = new RequestInsertVehicleGroup
            {
                group_name = groupName
            };
            var requestResult = await new QueryObject(request).Query(IoC.Get<Server>("VehicleServer"));
            if (!requestResult.IsSuccessed)
                return new Result<Group>(false, requestResult.ErrorMessage);
            var response = requestResult.Value as ResponseInsertVehicleGroup;
            // The group sent back in the insert response is converted with DataTranslator.Parse
            // and returned to the caller.
            return new Result<Group>(true, DataTranslator.Parse(response.vehicle_group));
        }

        /// <summary>
        /// Renaming sends a VehicleGroup holding the given id and new name. Only the success flag
        /// and the error message come back, with no group data.
        /// </summary>
        public async Task<Result> UpdateGroup(int groupId, string groupName)
        {
            var request = new RequestUpdateVehicleGroup
            {
                vehicle_group = new JsonModel.VehicleGroup {
                    group_id = groupId,
                    group_name = groupName
                }
            };
            var requestResult = await new QueryObject(request)
                .Query(IoC.Get<Server>("VehicleServer"));
            return new Result(requestResult.IsSuccessed, requestResult.ErrorMessage);
        }
        
        /// <summary>
        /// Deletion is by group id only, and the result carries just the success flag and the error
        /// message.
        /// </summary>
        public async Task<Result> DeleteGroup(int groupId)
        {
            var request = new RequestDeleteVehicleGroup
            {
                group_id = groupId
            };
            var requestResult = await new QueryObject(request)
                .Query(IoC.Get<Server>("VehicleServer"));
            return new Result(requestResult.IsSuccessed, requestResult.ErrorMessage);
        }
        public async Task<Result> AddVehiclesToGroup(int groupId, IEnumerable<int> addVehicleIdList)
        {
            
            // A null list is rejected locally without contacting the server. An empty list is not
            // rejected and is still sent.
            if (addVehicleIdList == null)
                return new Result(false, "未选择任何要添加的车辆");
            var request = new RequestInsertVehiclesOfGroup
            {
                vehicles_of_group = new VehiclesOfGroup
                {
                    group_id = groupId,
                    vehicle_id = addVehicleIdList.ToArray()
                }
            };
            var requestResult = await new QueryObject(request)
                .Query(IoC.Get<Server>("VehicleServer"));
            return new Result(requestResult.IsSuccessed, requestResult.ErrorMessage);
        }

        public async Task<Result> RemoveVehiclesFromGroup(int groupId, IEnumerable<int> removeVehicleIdList)
        {
            // Same null guard as adding. Unlike the other calls in this class, Query is passed
            // false here.
            if (removeVehicleIdList == null)
                return new Result(false, "未选择任何要删除的车辆");
            var request = new RequestDeleteVehiclesOfGroup
            {
                vehicles_of_group = new VehiclesOfGroup
                {
                    group_id = groupId,
                    vehicle_id = removeVehicleIdList.ToArray()
                }
            };
            var requestResult = await new QueryObject(request)
                .Query(IoC.Get<Server>("VehicleServer"), false);
            return new Result(requestResult.IsSuccessed, requestResult.ErrorMessage);
        }
    }
}
