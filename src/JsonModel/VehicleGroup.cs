/*
 * JSON vehicle group; its id and name map to the domain Group.
 */
namespace SymeBex.DomainModel.JsonModel
{
    class VehicleGroup
    {
        public int group_id { get; set; }
        public string group_name { get; set; }
        public int user_id { get; set; }
    }
}
