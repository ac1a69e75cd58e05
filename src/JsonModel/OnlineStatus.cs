/*
 * JSON online flag for one vehicle, copied as is.
 */
namespace SymeBex.DomainModel.JsonModel
{
    class OnlineStatus
    {
        public int vehicle_id { get; set; }
        public bool is_online { get; set; }
    }
}
