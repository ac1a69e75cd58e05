/*
 * Message types for adding an operation history entry and for reading history back, either for one
 * vehicle or for the account, each over a start and end time. The account query holds no user id,
 * so this type does not choose which account is read.
 */
namespace SymeBex.DomainModel
{
    ///<summary>
    /// 添加操作历史
    ///</summary>
    class RequestInsertOperatedHistory
    {
        /// <summary>
        /// The insert request and its response both carry a whole OperateHistory object.
        /// </summary>
        public SymeBex.DomainModel.JsonModel.OperateHistory operate_history { get; set; }
    }

    ///<summary>
    /// 添加操作历史
    ///</summary>
    class ResponseInsertOperatedHistory
    {
        public SymeBex.DomainModel.JsonModel.OperateHistory operate_history { get; set; }
    }

    ///<summary>
    /// 车辆操作历史查询
    ///</summary>
    class RequestVehicleOperatedHistory
    {
        public int vehicle_id { get; set; }
        public long start_time { get; set; }
        public long end_time { get; set; }
    }

    ///<summary>
    /// 车辆操作历史查询
    ///</summary>
    class ResponseVehicleOperatedHistory
    {
        /// <summary>
        /// A null assignment keeps the previous array, so a reply with no history reads as empty.
        /// </summary>
        public SymeBex.DomainModel.JsonModel.OperateHistory[] operate_history { get { return _operate_history; } set { _operate_history = value ?? _operate_history; } }

        private SymeBex.DomainModel.JsonModel.OperateHistory[] _operate_history = new SymeBex.DomainModel.JsonModel.OperateHistory[0];
    }

    ///<summary>
    /// 账户操作历史查询
    ///</summary>
    class RequestUserOperatedHistory
    {
        /// <summary>
        /// Only the time range is sent. start_time and end_time are raw longs that are not checked
        /// for order.
        /// </summary>
        public long start_time { get; set; }
        public long end_time { get; set; }
    }

    ///<summary>
    /// 账户操作历史查询
    ///</summary>
    class ResponseUserOperatedHistory
    {
        public SymeBex.DomainModel.JsonModel.OperateHistory[] operate_history { get { return _operate_history; } set { _operate_history = value ?? _operate_history; } }

        private SymeBex.DomainModel.JsonModel.OperateHistory[] _operate_history = new SymeBex.DomainModel.JsonModel.OperateHistory[0];
    }
}
