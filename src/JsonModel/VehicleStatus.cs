/*
 * JSON status flags: is_positioned is a plain bool, while the other three may be null.
 */
namespace SymeBex.DomainModel.JsonModel
{
    class VehicleStatus
    {
        public bool is_positioned { get; set; }
        
        public bool? acc_on { get; set; }
        
        public bool? is_hibernated { get; set; }
        
        public bool? is_valid { get; set; }
    }
}
