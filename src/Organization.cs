/*
 * Message types for the vehicle group list and for changes to groups. RequestVehicleGroups sends
 * no fields, and the reply lists every group as a VehicleGroupInfo with its vehicle ids. Insert,
 * rename and delete each pair a request with a response. VehiclesOfGroup describes both adding and
 * removing members, with one group id and a list of vehicle ids.
 */
using System;

namespace SymeBex.DomainModel
{
    ///<summary>
    /// 获取机构树(所有机构以及它们之间的上下级关系)
    ///</summary>
    class RequestVehicleGroups
    {
    }

    ///<summary>
    /// 获取机构树(所有机构以及它们之间的上下级关系)
    ///</summary>
    class ResponseVehicleGroups
    {
        /// <summary>
        /// Defaults to empty and ignores null, so an empty group list never shows up as null.
        /// </summary>
        public VehicleGroupInfo[] vehicle_group_info { get { return _vehicle_group_info; } set { _vehicle_group_info = value ?? _vehicle_group_info; } }

        private VehicleGroupInfo[] _vehicle_group_info = new VehicleGroupInfo[0];
    }

    /// <summary>
    /// Holds a group's id, its name and the ids of its vehicles.
    /// </summary>
    class VehicleGroupInfo
    {
        public int group_id { get; set; }
        public string group_name { get; set; }
        /// <summary>
        /// A group with no vehicles holds a zero-length array, never null.
        /// </summary>
        public int[] vehicle_id { get { return _vehicle_id; } set { _vehicle_id = value ?? _vehicle_id; } }

        private int[] _vehicle_id = new int[0];
    }

    ///<summary>
    /// 添加机构
    ///</summary>
    class RequestInsertVehicleGroup
    {
        /// <summary>
        /// Only the name is sent, while the response returns a whole VehicleGroup.
        /// </summary>
        public String group_name { get; set; }
    }

    ///<summary>
    /// 添加机构
    ///</summary>
    class ResponseInsertVehicleGroup
    {
        public SymeBex.DomainModel.JsonModel.VehicleGroup vehicle_group { get; set; }
    }

    ///<summary>
    /// 修改机构名
    ///</summary>
    class RequestUpdateVehicleGroup
    {
        public SymeBex.DomainModel.JsonModel.VehicleGroup vehicle_group { get; set; }
    }

    ///<summary>
    /// 修改机构名
    ///</summary>
    class ResponseUpdateVehicleGroup
    {
        public SymeBex.DomainModel.JsonModel.VehicleGroup vehicle_group { get; set; }
    }

    ///<summary>
    /// 删除机构
    ///</summary>
    class RequestDeleteVehicleGroup
    {
        public int group_id { get; set; }
    }

    ///<summary>
    /// 删除机构
    ///</summary>
    class ResponseDeleteVehicleGroup
    {
        public int group_id { get; set; }
    }

    ///<summary>
    /// 修改机构里的成员
    ///</summary>
    class VehiclesOfGroup
    {
        public int group_id { get; set; }
        /// <summary>
        /// The same null-keeping setter applies here, so a member change always carries an array,
        /// even an empty one.
        /// </summary>
        public int[] vehicle_id { get { return _vehicle_id; } set { _vehicle_id = value ?? _vehicle_id; } }

        private int[] _vehicle_id = new int[0];
    }

    ///<summary>
    /// 添加一个机构的成员
    ///</summary>
    class RequestInsertVehiclesOfGroup
    {
        public SymeBex.DomainModel.VehiclesOfGroup vehicles_of_group { get; set; }
    }

    ///<summary>
    /// 添加一个机构的成员
    ///</summary>
    class ResponseInsertVehiclesOfGroup
    {
        public SymeBex.DomainModel.VehiclesOfGroup vehicles_of_group { get; set; }
    }

    ///<summary>
    /// 删除机构的成员
    ///</summary>
    class RequestDeleteVehiclesOfGroup
    {
        public SymeBex.DomainModel.VehiclesOfGroup vehicles_of_group { get; set; }
    }

    ///<summary>
    /// 删除机构的成员
    ///</summary>
    class ResponseDeleteVehiclesOfGroup
    {
        public SymeBex.DomainModel.VehiclesOfGroup vehicles_of_group { get; set; }
    }
}
