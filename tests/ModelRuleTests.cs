/*
 * Checks model rules that need no message traffic. It covers how LocationReport settles its
 * position mode against whether cell data is present, and how MonitorRule builds a default
 * parameter for each event. It also covers how DataTranslator turns unknown or null names into
 * fallback enum values, and how VehicleSerializationMap looks up message names and types in both
 * directions.
 */
using ClientServer;
using SymeBex.DomainModel;
using Xunit;

namespace SymeBex.DomainModel.Tests
{
    /// <summary>
    /// In the server's collection for the vehicle type catalogue, which VehicleBase reads.
    /// </summary>
    [Collection("VehicleServer")]
    public class ModelRuleTests
    {
        [Fact]
        public void PositionModeFollowsCellDataAndPointsVehicleLocation()
        {
            var gps = new GPSLocation(120.1, 30.2);
            var noCell = new LocationReport { GPSLocation = gps };
            noCell.PositionMode = PositionMode.GPS;
            // On a report with no CellLocation, the later CellTrack assignment does not stick: the
            // mode stays GPS and VehicleLocation is the GPS object itself.
            noCell.PositionMode = PositionMode.CellTrack;
            Assert.Equal(PositionMode.GPS, noCell.PositionMode);
            Assert.Same(gps, noCell.VehicleLocation);

            var cell = new CellLocation(460, 0, 4301, 20501);
            var withCell = new LocationReport { GPSLocation = gps, CellLocation = cell };
            withCell.PositionMode = PositionMode.GPS;
            // With a CellLocation present, the same CellTrack assignment is kept and
            // VehicleLocation switches to the cell object.
            withCell.PositionMode = PositionMode.CellTrack;
            Assert.Equal(PositionMode.CellTrack, withCell.PositionMode);
            Assert.Same(cell, withCell.VehicleLocation);

            // A fresh report set straight to CellTrack, with no GPS assignment first, also points
            // at the cell.
            var fresh = new LocationReport { GPSLocation = gps, CellLocation = cell };
            fresh.PositionMode = PositionMode.CellTrack;
            Assert.Same(cell, fresh.VehicleLocation);
        }

        [Fact]
        public void MonitorRuleDefaultParameterDependsOnEvent()
        {
            var rule = new MonitorRule { MonitorEvent = MonitorEvent.EVENT_OFFLINE };
            // Choosing EVENT_OFFLINE creates an OfflineParameters whose OfflineHours starts at 0.
            var parameter = Assert.IsType<OfflineParameters>(rule.Parameter);
            Assert.Equal(0, parameter.OfflineHours);
            parameter.OfflineHours = 24;
            // Assigning the same event again keeps the existing parameter object, so the edited
            // value of 24 hours is not reset.
            rule.MonitorEvent = MonitorEvent.EVENT_OFFLINE;
            Assert.Same(parameter, rule.Parameter);

            // An event with no parameter type, such as EVENT_DEFENCE, sets Parameter to null.
            rule.MonitorEvent = MonitorEvent.EVENT_DEFENCE;
            Assert.Null(rule.Parameter);
        }

        [Fact]
        public void UnknownEnumNamesReadAsTheirFallbacks()
        {
            // An unrecognised alarm name reads as OTHER, an unknown plate colour as 蓝色 and a null
            // operate type as Auto, while a known colour such as 黑色 maps to itself.
            Assert.Equal(AlarmType.OTHER, DataTranslator.Parse(new JsonModel.AlarmReport { alarm_type = "NOT_AN_ALARM" }).AlarmType);
            Assert.Equal(PlateColor.蓝色, DataTranslator.Parse(new JsonModel.VehicleBase { plate_color = "绿色" }).PlateColor);
            Assert.Equal(OperateType.Auto, DataTranslator.Parse(new JsonModel.OperateHistory { operate_type = null }).OperateType);
            Assert.Equal(PlateColor.黑色, DataTranslator.Parse(new JsonModel.VehicleBase { plate_color = "黑色" }).PlateColor);
        }

        [Fact]
        public void SerializationMapLooksUpBothWays()
        {
            ISerializationMap map = new VehicleSerializationMap();
            Assert.Equal(typeof(ResponseLogin), map.GetMessageTypeByMessageName("vehicle/ResponseLogin"));
            Assert.Equal("vehicle/AutoUserVehicle", map.GetMessageNameByMessageType(typeof(AutoUserVehicle)));
            // Name lookup is case-sensitive, so the lowercased name finds no type; a type with no
            // registered name gives an empty string rather than null.
            Assert.Null(map.GetMessageTypeByMessageName("vehicle/responselogin"));
            Assert.Equal(string.Empty, map.GetMessageNameByMessageType(typeof(LastLocationAndStatus)));
        }
    }
}
