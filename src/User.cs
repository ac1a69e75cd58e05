/*
 * Message types for the heartbeat, login, reading and updating vehicle base data, service info and
 * owner info, latest location and status, past tracks, and subscribing to the user's vehicles. The
 * read requests take an array of vehicle ids and return arrays. Each update pairs a request and a
 * response that carry the same single object. Every array property starts empty and ignores null,
 * so neither side ever holds a null array.
 */
using System;

namespace SymeBex.DomainModel
{
	///<summary>
	/// 心跳
	///</summary>
	class RequestHeartbeat{}

	///<summary>
	/// 心跳
	///</summary>
	class ResponseHeartbeat{}

	///<summary>
	/// 用户登录
	///</summary>
	class RequestLogin
	{
	/// <summary>
	/// Filled in by Authentication.Login from its username and password arguments.
	/// </summary>
	public String user_name{get; set;}
	public String password{get; set;}
	}

	///<summary>
	/// 用户登录
	///</summary>
	class ResponseLogin
	{
	/// <summary>
	/// Login copies these three fields into the User it stores as CurrentUser.
	/// </summary>
	public int user_id{get; set;}
	public String user_name{get; set;}
	public String full_name{get; set;}
	}

	///<summary>
	/// 获取车辆基本数据
	///</summary>
	class RequestVehicleBases
	{
	/// <summary>
	/// Assigning null keeps the current array, so an unset request sends an empty id list.
	/// </summary>
	public int[] vehicle_id{ get { return _vehicle_id; } set { _vehicle_id = value ?? _vehicle_id; } }

	private int[] _vehicle_id = new int[0];
	}

	///<summary>
	/// 获取车辆基本数据
	///</summary>
	class ResponseVehicleBases
	{
	public SymeBex.DomainModel.JsonModel.VehicleBase[] vehicle_base{ get { return _vehicle_base; } set { _vehicle_base = value ?? _vehicle_base; } }

	private SymeBex.DomainModel.JsonModel.VehicleBase[] _vehicle_base = new SymeBex.DomainModel.JsonModel.VehicleBase[0];
	}

	///<summary>
	/// 更新车辆基本数据
	///</summary>
	class RequestUpdateVehicleBase
	{
	/// <summary>
	/// The update request and its response both carry one whole VehicleBase.
	/// </summary>
	public SymeBex.DomainModel.JsonModel.VehicleBase vehicle_base{get; set;}
	}

	///<summary>
	/// 更新车辆基本数据
	///</summary>
	class ResponseUpdateVehicleBase
	{
	public SymeBex.DomainModel.JsonModel.VehicleBase vehicle_base{get; set;}
	}

	///<summary>
	/// 获取车辆功能信息
	///</summary>
	class RequestServiceInfos
	{
	/// <summary>
	/// Backed by _vechile_id and using the same null-keeping setter as the other id arrays.
	/// </summary>
	public int[] vehicle_id{ get { return _vechile_id; } set { _vechile_id = value ?? _vechile_id; } }

	private int[] _vechile_id = new int[0];
	}

	///<summary>
	/// 获取车辆功能信息
	///</summary>
	class ResponseServiceInfos
	{
	public SymeBex.DomainModel.JsonModel.ServiceInfo[] service_info{ get { return _service_info; } set { _service_info = value ?? _service_info; } }

	private SymeBex.DomainModel.JsonModel.ServiceInfo[] _service_info = new SymeBex.DomainModel.JsonModel.ServiceInfo[0];
	}

	///<summary>
	/// 更新车辆功能信息
	///</summary>
	class RequestUpdateServiceInfo
	{
	public SymeBex.DomainModel.JsonModel.ServiceInfo service_info{get; set;}
	}

	///<summary>
	/// 更新车辆功能信息
	///</summary>
	class ResponseUpdateServiceInfo
	{
	public SymeBex.DomainModel.JsonModel.ServiceInfo service_info{get; set;}
	}

	///<summary>
	/// 获取车辆车主信息
	///</summary>
	class RequestVehicleOwners
	{
	public int[] vehicle_id{ get { return _vehicle_id; } set { _vehicle_id = value ?? _vehicle_id; } }

	private int[] _vehicle_id = new int[0];
	}

	///<summary>
	/// 获取车辆车主信息
	///</summary>
	class ResponseVehicleOwners
	{
	public SymeBex.DomainModel.JsonModel.VehicleOwner[] vehicle_owner{ get { return _vehicle_owner; } set { _vehicle_owner = value ?? _vehicle_owner; } }

	private SymeBex.DomainModel.JsonModel.VehicleOwner[] _vehicle_owner = new SymeBex.DomainModel.JsonModel.VehicleOwner[0];
	}

	///<summary>
	/// 更新车辆车主信息
	///</summary>
	class RequestUpdateVehicleOwner
	{
	public SymeBex.DomainModel.JsonModel.VehicleOwner vehicle_owner{get; set;}
	}

	///<summary>
	/// 更新车辆车主信息
	///</summary>
	class ResponseUpdateVehicleOwner
	{
	public SymeBex.DomainModel.JsonModel.VehicleOwner vehicle_owner{get; set;}
	}

	///<summary>
	/// 查询车辆最新位置和状态
	///</summary>
	class RequestVehicleLastLocation
	{
	/// <summary>
	/// Ids of the vehicles whose latest position and status are wanted; defaults to empty.
	/// </summary>
	public int[] vehicle_id{ get { return _vehicle_id; } set { _vehicle_id = value ?? _vehicle_id; } }

	private int[] _vehicle_id = new int[0];
	}

	///<summary>
	/// 查询车辆最新位置和状态
	///</summary>
	class ResponseVehicleLastLocation
	{
	/// <summary>
	/// Each entry pairs a location report with an online status.
	/// </summary>
	public SymeBex.DomainModel.LastLocationAndStatus[] last_location_and_status{ get { return _last_location_and_status; } set { _last_location_and_status = value ?? _last_location_and_status; } }

	private SymeBex.DomainModel.LastLocationAndStatus[] _last_location_and_status = new SymeBex.DomainModel.LastLocationAndStatus[0];
	}

	/// <summary>
	/// Groups one vehicle's latest LocationReport with its OnlineStatus. Both are plain references
	/// that can each be null.
	/// </summary>
	class LastLocationAndStatus
	{
	public SymeBex.DomainModel.JsonModel.LocationReport location_report{get; set;}
	public SymeBex.DomainModel.JsonModel.OnlineStatus online_status{get; set;}
	}

	///<summary>
	/// 历史轨迹查询
	///</summary>
	class RequestHistoryLocationReports
	{
	/// <summary>
	/// A query covers one vehicle between two long timestamps, with no check that start comes
	/// before end.
	/// </summary>
	public int vehicle_id{get; set;}
	public long start_datetime{get; set;}
	public long end_datetime{get; set;}
	}

	///<summary>
	/// 历史轨迹查询
	///</summary>
	class ResponseHistoryLocationReports
	{
	/// <summary>
	/// location_report and parking_report are separate arrays with their own backing fields. Each
	/// defaults to empty on its own, so a reply can hold track points with no parking entries.
	/// </summary>
	public SymeBex.DomainModel.JsonModel.LocationReport[] location_report{ get { return _location_report; } set { _location_report = value ?? _location_report; } }
	public SymeBex.DomainModel.JsonModel.ParkingReport[] parking_report{ get { return _parking_report; } set { _parking_report = value ?? _parking_report; } }

	private SymeBex.DomainModel.JsonModel.LocationReport[] _location_report = new SymeBex.DomainModel.JsonModel.LocationReport[0];
	private SymeBex.DomainModel.JsonModel.ParkingReport[] _parking_report = new SymeBex.DomainModel.JsonModel.ParkingReport[0];
	}

	///<summary>
	/// 订阅所有自己的机构下的车辆信息
	///</summary>
	class RequestSubscribeVehicles{}

	///<summary>
	/// 订阅所有自己的机构下的车辆信息
	///</summary>
	class ResponseSubscribeVehicles{}
}
