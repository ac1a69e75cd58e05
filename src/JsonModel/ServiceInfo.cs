/*
 * JSON service record for a vehicle. Its three timestamps are nullable Unix values converted both
 * ways. Several names differ from the domain side; for example, project_manager maps to
 * ProgramManager.
 */
namespace SymeBex.DomainModel.JsonModel
{
    class ServiceInfo
    {
        public int service_id { get; set; }
        public int vehicle_id { get; set; }
        public string project_manager { get; set; }
        public string install_company { get; set; }
        public string service_code { get; set; }
        public long? service_start_date { get; set; }
        public long? service_end_date { get; set; }
        public string remark { get; set; }
        public string company_service_code { get; set; }
        public string contract_type { get; set; }
        public long? install_time { get; set; }
    }
}
