/*
 * JSON vehicle identity record. plate_color carries a PlateColor member name, and reading it falls
 * back to a fixed member when the name matches none.
 */
namespace SymeBex.DomainModel.JsonModel
{
    class VehicleBase
    {
        public int vehicle_id { get; set; }
        public int vehicle_type_id { get; set; }
        public string plate_number { get; set; }
        public string vin_number { get; set; }
        public string engine_number { get; set; }
        public string plate_color { get; set; }
        public string vehicle_color { get; set; }
        public long purchase_date { get; set; }
        public double vehicle_price { get; set; }
    }
}
