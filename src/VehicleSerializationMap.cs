/*
 * Maps message names such as "vehicle/RequestLogin" to their CLR types and back for the
 * ClientServer serialization layer. The constructor fills the name-to-type dictionary by hand and
 * then derives the type-to-name dictionary from it, so the two stay exact inverses; after
 * construction neither is modified. The two lookup methods read these dictionaries and report a
 * miss with string.Empty or null rather than throwing.
 */
using System.Collections.Generic;
using ClientServer;

namespace SymeBex.DomainModel
{
    public class VehicleSerializationMap : ISerializationMap
    {
        /// <summary>
        /// Primary table; keys use the default ordinal comparer, so lookups are case-sensitive and
        /// "Vehicle/RequestLogin" would miss.
        /// </summary>
        private Dictionary<string, System.Type> _name2TypeDic = new Dictionary<string, System.Type>();
        /// <summary>
        /// Reverse table, filled only from _name2TypeDic in the constructor; adding to it directly
        /// would let the two maps drift apart.
        /// </summary>
        private Dictionary<System.Type, string> _type2NameDic = new Dictionary<System.Type, string>();

        /// <summary>
        /// Dictionary.Add throws ArgumentException on a repeated key, so registering the same name
        /// twice fails here when the map is created.
        /// </summary>
        public VehicleSerializationMap()
        {
            // Most entries come as a Request/Response pair named "vehicle/" plus the type name; to
            // add a message, add one line here and its reverse entry follows from the loop below.
            _name2TypeDic.Add("vehicle/RequestLogin", typeof(RequestLogin));
            _name2TypeDic.Add("vehicle/ResponseLogin", typeof(ResponseLogin));

            _name2TypeDic.Add("vehicle/RequestHeartbeat", typeof(RequestHeartbeat));
            _name2TypeDic.Add("vehicle/ResponseHeartbeat", typeof(ResponseHeartbeat));

            // From here through AutoUserVehicle the names stand alone, with no Request/Response
            // partner in this table.
            _name2TypeDic.Add("vehicle/AutoLocationReport", typeof(AutoLocationReport));
            _name2TypeDic.Add("vehicle/AutoOnlineStatus", typeof(AutoOnlineStatus));
            _name2TypeDic.Add("vehicle/AutoAlarmReport", typeof(AutoAlarmReport));
            _name2TypeDic.Add("vehicle/AutoMonitorMessage", typeof(AutoMonitorMessage));

            _name2TypeDic.Add("vehicle/AutoUserVehicle", typeof(AutoUserVehicle));
            
            _name2TypeDic.Add("vehicle/RequestHistoryAlarmReports", typeof(RequestHistoryAlarmReports));
            _name2TypeDic.Add("vehicle/ResponseHistoryAlarmReports", typeof(ResponseHistoryAlarmReports));

            _name2TypeDic.Add("vehicle/RequestVehicleGroups", typeof(RequestVehicleGroups));
            _name2TypeDic.Add("vehicle/ResponseVehicleGroups", typeof(ResponseVehicleGroups));

            _name2TypeDic.Add("vehicle/RequestInsertVehicleGroup", typeof(RequestInsertVehicleGroup));
            _name2TypeDic.Add("vehicle/ResponseInsertVehicleGroup", typeof(ResponseInsertVehicleGroup));

            _name2TypeDic.Add("vehicle/RequestUpdateVehicleGroup", typeof(RequestUpdateVehicleGroup));
            _name2TypeDic.Add("vehicle/ResponseUpdateVehicleGroup", typeof(ResponseUpdateVehicleGroup));

            _name2TypeDic.Add("vehicle/RequestDeleteVehicleGroup", typeof(RequestDeleteVehicleGroup));
            _name2TypeDic.Add("vehicle/ResponseDeleteVehicleGroup", typeof(ResponseDeleteVehicleGroup));

            _name2TypeDic.Add("vehicle/RequestInsertVehiclesOfGroup", typeof(RequestInsertVehiclesOfGroup));
            _name2TypeDic.Add("vehicle/ResponseInsertVehiclesOfGroup", typeof(ResponseInsertVehiclesOfGroup));

            _name2TypeDic.Add("vehicle/RequestDeleteVehiclesOfGroup", typeof(RequestDeleteVehiclesOfGroup));
            _name2TypeDic.Add("vehicle/ResponseDeleteVehiclesOfGroup", typeof(ResponseDeleteVehiclesOfGroup));

            _name2TypeDic.Add("vehicle/RequestVehicleLastLocation", typeof(RequestVehicleLastLocation));
            _name2TypeDic.Add("vehicle/ResponseVehicleLastLocation", typeof(ResponseVehicleLastLocation));

            _name2TypeDic.Add("vehicle/RequestHistoryLocationReports", typeof(RequestHistoryLocationReports));
            _name2TypeDic.Add("vehicle/ResponseHistoryLocationReports", typeof(ResponseHistoryLocationReports));

            _name2TypeDic.Add("vehicle/RequestSubscribeVehicles", typeof(RequestSubscribeVehicles));
            _name2TypeDic.Add("vehicle/ResponseSubscribeVehicles", typeof(ResponseSubscribeVehicles));

            _name2TypeDic.Add("vehicle/RequestInsertMonitorRuleOfVehicles", typeof(RequestInsertMonitorRuleOfVehicles));
            _name2TypeDic.Add("vehicle/ResponseInsertMonitorRuleOfVehicles", typeof(ResponseInsertMonitorRuleOfVehicles));

            _name2TypeDic.Add("vehicle/RequestDeleteMonitorRule", typeof(RequestDeleteMonitorRule));
            _name2TypeDic.Add("vehicle/ResponseDeleteMonitorRule", typeof(ResponseDeleteMonitorRule));

            _name2TypeDic.Add("vehicle/RequestMonitorRulesByVehicleId", typeof(RequestMonitorRulesByVehicleId));
            _name2TypeDic.Add("vehicle/ResponseMonitorRulesByVehicleId", typeof(ResponseMonitorRulesByVehicleId));

            _name2TypeDic.Add("vehicle/RequestMonitorRuleByRuleId", typeof(RequestMonitorRuleByRuleId));
            _name2TypeDic.Add("vehicle/ResponseMonitorRuleByRuleId", typeof(ResponseMonitorRuleByRuleId));

            _name2TypeDic.Add("vehicle/RequestDealMonitorMessage", typeof(RequestDealMonitorMessage));
            _name2TypeDic.Add("vehicle/ResponseDealMonitorMessage", typeof(ResponseDealMonitorMessage));
            
            _name2TypeDic.Add("vehicle/RequestMonitorHistory", typeof(RequestMonitorHistory));
            _name2TypeDic.Add("vehicle/ResponseMonitorHistory", typeof(ResponseMonitorHistory));

            _name2TypeDic.Add("vehicle/RequestUnhandledMonitorMessage", typeof(RequestUnhandledMonitorMessage));
            _name2TypeDic.Add("vehicle/ResponseUnhandledMonitorMessage", typeof(ResponseUnhandledMonitorMessage));

            _name2TypeDic.Add("vehicle/RequestInsertOperatedHistory", typeof(RequestInsertOperatedHistory));
            _name2TypeDic.Add("vehicle/ResponseInsertOperatedHistory", typeof(ResponseInsertOperatedHistory));

            _name2TypeDic.Add("vehicle/RequestVehicleOperatedHistory", typeof(RequestVehicleOperatedHistory));
            _name2TypeDic.Add("vehicle/ResponseVehicleOperatedHistory", typeof(ResponseVehicleOperatedHistory));

            _name2TypeDic.Add("vehicle/RequestUserOperatedHistory", typeof(RequestUserOperatedHistory));
            _name2TypeDic.Add("vehicle/ResponseUserOperatedHistory", typeof(ResponseUserOperatedHistory));

            _name2TypeDic.Add("vehicle/RequestServiceInfos", typeof(RequestServiceInfos));
            _name2TypeDic.Add("vehicle/ResponseServiceInfos", typeof(ResponseServiceInfos));

            _name2TypeDic.Add("vehicle/RequestUpdateServiceInfo", typeof(RequestUpdateServiceInfo));
            _name2TypeDic.Add("vehicle/ResponseUpdateServiceInfo", typeof(ResponseUpdateServiceInfo));

            _name2TypeDic.Add("vehicle/RequestVehicleBases", typeof(RequestVehicleBases));
            _name2TypeDic.Add("vehicle/ResponseVehicleBases", typeof(ResponseVehicleBases));

            _name2TypeDic.Add("vehicle/RequestUpdateVehicleBase", typeof(RequestUpdateVehicleBase));
            _name2TypeDic.Add("vehicle/ResponseUpdateVehicleBase", typeof(ResponseUpdateVehicleBase));

            _name2TypeDic.Add("vehicle/RequestVehicleOwners", typeof(RequestVehicleOwners));
            _name2TypeDic.Add("vehicle/ResponseVehicleOwners", typeof(ResponseVehicleOwners));

            _name2TypeDic.Add("vehicle/RequestUpdateVehicleOwner", typeof(RequestUpdateVehicleOwner));
            _name2TypeDic.Add("vehicle/ResponseUpdateVehicleOwner", typeof(ResponseUpdateVehicleOwner));

            // Inverts every registered pair; if one type were listed under two names, this Add
            // would throw on the second, so each type may appear only once.
            foreach (KeyValuePair<string, System.Type> t in _name2TypeDic)
            {
                _type2NameDic.Add(t.Value, t.Key);
            }
        }

        /// <summary>
        /// Returns the registered name for a type, e.g. typeof(ResponseLogin) gives
        /// "vehicle/ResponseLogin"; an unregistered type gives string.Empty, and a null argument
        /// makes ContainsKey throw ArgumentNullException.
        /// </summary>
        public string GetMessageNameByMessageType(System.Type messageType)
        {
            if (_type2NameDic.ContainsKey(messageType))
                return _type2NameDic[messageType];
            // A miss is signalled with string.Empty here, not null as in the name lookup below.
            return string.Empty;
        }

        /// <summary>
        /// Returns the type for a name, e.g. "vehicle/RequestHeartbeat" gives
        /// typeof(RequestHeartbeat); an unknown name gives null, so callers must check the result,
        /// and a null name throws ArgumentNullException.
        /// </summary>
        public System.Type GetMessageTypeByMessageName(string messageName)
        {
            if (_name2TypeDic.ContainsKey(messageName))
                return _name2TypeDic[messageName];
            return null;
        }
    }
}
