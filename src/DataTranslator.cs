/*
 * Converts between the snake_case JsonModel records and the domain types in both directions,
 * through a family of static Parse overloads chosen by argument type. Each overload returns null
 * for a null input and otherwise copies fields one at a time. Unix timestamps become dates through
 * FromUnixTime and go back through ToUnixTime, and enum fields cross as member-name strings.
 * Composite records are built by calling the other overloads on their nested parts: an alarm and a
 * parking report reuse the location-report conversion, and a monitor history reuses the
 * monitor-rule conversion. Unrecognised enum strings never throw, except the monitor event, which
 * must name a member.
 */
using System;
using AlreTraUtils;

namespace SymeBex.DomainModel
{
    /// <summary>
    /// Holds no state and every member is static, so any code in the assembly can call the
    /// overloads without an instance.
    /// </summary>
    public class DataTranslator
    {
        #region Service

        /// <summary>
        /// The three nullable Unix timestamps go through FromUnixTime, and the ids and strings are
        /// copied unchanged.
        /// </summary>
        internal static ServiceInfo Parse(JsonModel.ServiceInfo service)
        {
            if (service == null) return null;
            return new ServiceInfo
            {
                Id = service.service_id,
                VehicleId = service.vehicle_id,
                ServiceBeginDate = service.service_start_date.FromUnixTime(),
                ServiceEndDate = service.service_end_date.FromUnixTime(),
                ProgramManager = service.project_manager,
                InstallCompany = service.install_company,
                UserServiceCode = service.service_code,
                CompanyServiceCode = service.company_service_code,
                Remark = service.remark,
                ContractType = service.contract_type,
                InstallTime = service.install_time.FromUnixTime(),
            };
        }

        /// <summary>
        /// Inverse of the overload above, but several names differ between the sides
        /// (ProgramManager to project_manager, UserServiceCode to service_code, ServiceBeginDate to
        /// service_start_date), so a field added to one overload must be added to the other by
        /// hand.
        /// </summary>
        internal static JsonModel.ServiceInfo Parse(ServiceInfo service)
        {
            if (service == null) return null;
            return new JsonModel.ServiceInfo
            {
                vehicle_id = service.VehicleId,
                service_id = service.Id,
                service_start_date = service.ServiceBeginDate.ToUnixTime(),
                service_end_date = service.ServiceEndDate.ToUnixTime(),
                project_manager = service.ProgramManager,
                install_company = service.InstallCompany,
                service_code = service.UserServiceCode,
                company_service_code = service.CompanyServiceCode,
                remark = service.Remark,
                contract_type = service.ContractType,
                install_time = service.InstallTime.ToUnixTime()
            };
        }
        #endregion

        #region Owner
        internal static VehicleOwner Parse(JsonModel.VehicleOwner owner)
        {
            if (owner == null) return null;
            var result = new VehicleOwner();
            result.Id = owner.owner_id;
            result.VehicleId = owner.vehicle_id;
            result.Name = owner.owner_name;
            result.Phone = owner.owner_phone;
            Gender gender = Gender.男;
            // owner_gender is matched by member name, the form the reverse overload writes with
            // ToString, so a value sent out there reads back to the same member. A numeric string
            // such as "1" also parses, giving the Gender whose value is 1.
            Enum.TryParse(owner.owner_gender, out gender);
            result.Gender = gender;
            result.IdNumber = owner.id_number;
            result.Address = owner.owner_address;
            result.ContactName = owner.contact;
            result.ContactPhone = owner.contact_phone;
            return result;
        }

        internal static JsonModel.VehicleOwner Parse(VehicleOwner owner)
        {
            if (owner == null) return null;
            // Gender is written as its member name via ToString, the form the overload above
            // parses. A value matching no member is written as its number instead.
            return new JsonModel.VehicleOwner
            {
                contact = owner.ContactName,
                contact_phone = owner.ContactPhone,
                id_number = owner.IdNumber,
                owner_address = owner.Address,
                owner_gender = owner.Gender.ToString(),
                owner_id = owner.Id,
                owner_name = owner.Name,
                owner_phone = owner.Phone,
                vehicle_id = owner.VehicleId,
            };
        }
        #endregion

        #region Property
        internal static VehicleBase Parse(JsonModel.VehicleBase vehicleBase)
        {
            if (vehicleBase == null) return null;
            var result = new VehicleBase();
            result.VehicleId = vehicleBase.vehicle_id;
            result.VehicleTypeId = vehicleBase.vehicle_type_id;
            result.PlateNumber = vehicleBase.plate_number;
            // Blue is the fallback where the string names no PlateColor member.
            PlateColor plateColor;
            // Matching is case-sensitive and also accepts numeric strings, so "2" becomes the
            // PlateColor whose value is 2 whether or not a member has that value.
            if (!Enum.TryParse(vehicleBase.plate_color, out plateColor))
                plateColor = PlateColor.蓝色;
            result.PlateColor = plateColor;
            result.EngineNumber = vehicleBase.engine_number;
            result.VIN = vehicleBase.vin_number;
            result.Color = vehicleBase.vehicle_color;
            return result;
        }

        internal static JsonModel.VehicleBase Parse(VehicleBase vehicleBase)
        {
            if (vehicleBase == null) return null;
            // PlateColor goes out as its member name, which the overload above reads back.
            return new JsonModel.VehicleBase
            {
                vehicle_id = vehicleBase.VehicleId,
                vehicle_type_id = vehicleBase.VehicleTypeId,
                plate_number = vehicleBase.PlateNumber,
                plate_color = vehicleBase.PlateColor.ToString(),
                engine_number = vehicleBase.EngineNumber,
                vin_number = vehicleBase.VIN,
                vehicle_color = vehicleBase.Color
            };
        }
        #endregion

        #region LocationReport
        /// <summary>
        /// Called directly and by the alarm and parking overloads below for their nested
        /// location_report.
        /// </summary>
        internal static LocationReport Parse(JsonModel.LocationReport report)
        {
            if (report == null) return null;
            var result = new LocationReport();
            result.VehicleId = report.vehicle_id;
            // report_time is a plain long, and the cast passes it to FromUnixTime as a nullable
            // value, the same way the nullable timestamps on the next two lines are passed.
            result.ReportTime = ((long?)report.report_time).FromUnixTime();
            result.LastPositionedTime = report.last_positioned_time.FromUnixTime();
            result.StartParkingTime = report.start_parking_time.FromUnixTime();
            // Longitude is passed before latitude, each rounded to six decimal places; for example
            // 116.3974321 becomes 116.397432.
            result.GPSLocation = new GPSLocation(Math.Round(report.longitude, 6), Math.Round(report.latitude, 6));
            // Cell data is optional: when location_area_identity is null, CellLocation is left
            // unset; when present, its four integer codes are passed in their field order.
            if (report.location_area_identity != null)
            {
                result.CellLocation = new CellLocation(report.location_area_identity.mobile_country_code, report.location_area_identity.mobile_network_code, report.location_area_identity.location_area_code, report.location_area_identity.community_identity);
            }
            // The cast truncates toward zero, so a speed of 45.9 is stored as 45.
            result.Speed = (int)report.speed;
            // A null acceleration leaves the property as the new LocationReport initialised it.
            if (report.acceleration != null)
                result.Acceleration = report.acceleration.Value;
            result.Direction = report.direction;
            if (report.mileage != null)
            {
                // Scaled down by 1000 and rounded to two places; for example 123456 gives 123.456,
                // stored as 123.46.
                result.Mileage = Math.Round(report.mileage.Value / 1000.0, 2);
            }
            result.VehicleStatus = Parse(report.vehicle_status);
            // Set to GPS for every report, even one that also carries cell data.
            result.PositionMode = PositionMode.GPS;
            return result;
        }

        /// <summary>
        /// Positioned is a plain bool, while the other three flags are copied as nullable values,
        /// so a null in the JSON stays distinct from false.
        /// </summary>
        internal static VehicleStatus Parse(JsonModel.VehicleStatus vehicleStatus)
        {
            if (vehicleStatus == null) return null;
            return new VehicleStatus
            {
                Positioned = vehicleStatus.is_positioned,
                AccOn = vehicleStatus.acc_on,
                IsHibernated = vehicleStatus.is_hibernated,
                IsValid = vehicleStatus.is_valid
            };
        }
        #endregion

        internal static OnlineStatus Parse(JsonModel.OnlineStatus onlineStatus)
        {
            if (onlineStatus == null) return null;
            return new OnlineStatus
            {
                VehicleId = onlineStatus.vehicle_id,
                IsOnline = onlineStatus.is_online
            };
        }

        #region VehicleGroup

        internal static Group Parse(JsonModel.VehicleGroup vehicleGroup)
        {
            if (vehicleGroup == null) return null;
            return new Group
            {
                GroupId = vehicleGroup.group_id,
                GroupName = vehicleGroup.group_name
            };
        }

        internal static JsonModel.VehicleGroup Parse(Group vehicleGroup)
        {
            if (vehicleGroup == null) return null;
            return new JsonModel.VehicleGroup
            {
                group_id = vehicleGroup.GroupId,
                group_name = vehicleGroup.GroupName
            };
        }

        #endregion

        /// <summary>
        /// Unknown or missing alarm types read as OTHER.
        /// </summary>
        internal static Alarm Parse(JsonModel.AlarmReport alarmReport)
        {
            if (alarmReport == null) return null;
            var result = new Alarm
            {
                LocationReport = Parse(alarmReport.location_report)
            };
            AlarmType type;
            if (!Enum.TryParse(alarmReport.alarm_type, out type))
                type = AlarmType.OTHER;
            result.AlarmType = type;
            return result;
        }

        internal static ParkingReport Parse(JsonModel.ParkingReport parking)
        {
            if (parking == null) return null;
            return new ParkingReport
            {
                StartParkingTime = ((long?)parking.start_parking_time).FromUnixTime(),
                EndParkTime = ((long?)parking.end_parking_time).FromUnixTime(),
                LocationReport = Parse(parking.location_report)
            };
        }

        internal static JsonModel.OperateHistory Parse(OperateHistory operateHistory)
        {
            if (operateHistory == null) return null;
            // OperateType is written as its member name, which the reverse overload parses back.
            return new JsonModel.OperateHistory
            {
                vehicle_id = operateHistory.VehicleId,
                title = operateHistory.Title,
                content = operateHistory.Content,
                operator_name = operateHistory.Operator,
                operate_type = operateHistory.OperateType.ToString(),
                operate_time = operateHistory.OperateTime.ToUnixTime()
            };
        }

        internal static OperateHistory Parse(JsonModel.OperateHistory operateHistory)
        {
            if (operateHistory == null) return null;
            OperateHistory result = new OperateHistory
            {
                VehicleId = operateHistory.vehicle_id,
                Title = operateHistory.title,
                Operator = operateHistory.operator_name,
                Content = operateHistory.content,
                OperateTime = ((long?)operateHistory.operate_time).FromUnixTime()
            };
            // Auto where the string names no OperateType member.
            OperateType type;
            if (!Enum.TryParse(operateHistory.operate_type, out type))
                type = OperateType.Auto;
            result.OperateType = type;
            return result;
        }

        /// <summary>
        /// monitor_rule_without_id must be non-null, since every field after the id is read from it
        /// without a check.
        /// </summary>
        internal static MonitorRule Parse(JsonModel.MonitorRule rule)
        {
            if (rule == null) return null;
            var result = new MonitorRule();
            result.Id = rule.rule_id;
            result.BeginHour = rule.monitor_rule_without_id.begin_hour;
            result.CreateTime = ((long?)rule.monitor_rule_without_id.created_time).FromUnixTime();
            result.Creator = rule.monitor_rule_without_id.creator;
            result.Description = rule.monitor_rule_without_id.description;
            result.EndHour = rule.monitor_rule_without_id.end_hour;
            // Unlike the other enum fields there is no fallback here: Enum.Parse throws
            // ArgumentNullException for a null monitor_event and ArgumentException for a name that
            // matches no member, and the exception leaves this method.
            result.MonitorEvent = (MonitorEvent)Enum.Parse(typeof(MonitorEvent), rule.monitor_rule_without_id.monitor_event);
            result.VehicleId = rule.monitor_rule_without_id.vehicle_id;
            // Must come after MonitorEvent is assigned, because the event chosen there selects
            // which type the parameter is converted into.
            result.Parameter = parseRuleParameter(rule.monitor_rule_without_id.paramter, result.MonitorEvent);
            return result;
        }

        /// <summary>
        /// The JSON parameter arrives as an untyped object, so it is serialised back to JSON text
        /// and deserialised into the concrete type for the event. Only EVENT_OFFLINE yields a value
        /// (an OfflineParameters); every other event, and a null parameter, gives null.
        /// </summary>
        private static object parseRuleParameter(object parameter, MonitorEvent monitorEvent)
        {
            if (parameter == null) return null;
            switch (monitorEvent)
            {
                // Placing default before the case does not change matching in C#; only events with
                // no case land here.
                default:
                    return null;
                case MonitorEvent.EVENT_OFFLINE:
                    return AlreTraUtils.JsonHelper.Deserialize<OfflineParameters>(
                            AlreTraUtils.JsonHelper.Serialize(parameter));
            }
        }

        /// <summary>
        /// Flattens the nested monitor_message_without_id, which must be non-null, into one domain
        /// message. deal_time is already nullable and needs no cast, unlike the two trigger times.
        /// </summary>
        internal static MonitorMessage Parse(JsonModel.MonitorMessage monitorMessage)
        {
            if (monitorMessage == null) return null;
            return new MonitorMessage
            {
                Id = monitorMessage.message_id,
                VehicleId = monitorMessage.monitor_message_without_id.vehicle_id,
                FirstTriggeredTime = ((long?)monitorMessage.monitor_message_without_id.first_triggered_time).FromUnixTime(),
                LastTriggeredTime = ((long?)monitorMessage.monitor_message_without_id.last_triggered_time).FromUnixTime(),
                HandleTime = monitorMessage.monitor_message_without_id.deal_time.FromUnixTime(),
                HandleResult = monitorMessage.monitor_message_without_id.description,
                RuleId = monitorMessage.monitor_message_without_id.rule_id
            };
        }

        /// <summary>
        /// MonitorRule goes through the rule overload, so a null monitor_rule gives null, and an
        /// unrecognised monitor_event inside it throws out of this method too.
        /// </summary>
        internal static MonitorHistory Parse(JsonModel.MonitorHistory history)
        {
            if (history == null) return null;
            return new MonitorHistory
            {
                MonitorRule = Parse(history.monitor_rule),
                FirstTriggeredTime = ((long?)history.first_triggered_time).FromUnixTime(),
                LastTriggeredTime = ((long?)history.last_triggered_time).FromUnixTime(),
                Handler = history.handler,
                HandleTime = ((long?)history.handle_time).FromUnixTime(),
                Result = history.result
            };

        }
    }
}
