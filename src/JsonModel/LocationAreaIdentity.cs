/*
 * JSON cell identity: four integer codes, passed in field order to the CellLocation constructor.
 */
namespace SymeBex.DomainModel.JsonModel
{
    class LocationAreaIdentity
    {
        public int mobile_country_code { get; set; }
        public int mobile_network_code { get; set; }
        public int location_area_code { get; set; }
        public int community_identity { get; set; }
    }
}
