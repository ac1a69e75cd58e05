/*
 * Describes a vehicle model and its maintenance intervals.
 */
namespace SymeBex.DomainModel
{
    public class VehicleType
    {
        public int VehicleTypeId { get; set; }
        public string Brand { get; set; }
        public string Serial { get; set; }
        public string Model { get; set; }
        public int MaintainCycle { get; set; }
        public int MaintainMileage { get; set; }
        public string IconPath { get; set; }

        public override string ToString()
        {
            // Joins the three names with four spaces; a null part adds nothing, so Brand "A",
            // Serial null, Model "C" gives A, eight spaces, C.
            return Brand + "    " + Serial + "    " + Model;
        }
    }
}
