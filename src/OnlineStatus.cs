/*
 * Plain pair of a vehicle id and an online flag.
 */
namespace SymeBex.DomainModel
{
    public class OnlineStatus
    {
        public int VehicleId { get; set; }
        public bool IsOnline { get; set; }
    }
}
