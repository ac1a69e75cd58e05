/*
 * JSON vehicle owner record, mapped field by field in both directions. owner_gender holds a Gender
 * member name, and contact maps to ContactName.
 */
namespace SymeBex.DomainModel.JsonModel
{
    class VehicleOwner
    {
        public int owner_id { get; set; }
        public int vehicle_id { get; set; }
        public string owner_name { get; set; }
        public string owner_phone { get; set; }
        public string owner_gender { get; set; }
        public string owner_address { get; set; }
        public string id_number { get; set; }
        public string contact { get; set; }
        public string contact_phone { get; set; }
    }
}
