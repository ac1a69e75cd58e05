/*
 * Status flags for a vehicle; Positioned defaults to false, while the nullable flags start as
 * null.
 */
namespace SymeBex.DomainModel
{
    public class VehicleStatus
    {
        public bool Positioned { get; set; }
        public bool? AccOn { get; set; }
        public bool? IsHibernated { get; set; }
        public bool? IsValid { get; set; }
    }
}
