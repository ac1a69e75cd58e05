/*
 * Runs a console client against the vehicle server. It registers the server connection and event
 * aggregator in a SimpleContainer, loads vehicle types, logs in with credentials from appSettings,
 * and subscribes to live data. It then lists each group's vehicles with their last position and
 * online state. After that it prints pushed messages until Enter is pressed. Run's order matters:
 * the handler is subscribed before vehicle subscription and the data center start, so pushes
 * published from then on reach HandleAsync. _vehicles must be filled before Plate gives plate
 * numbers rather than fallback labels.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Caliburn.Micro;
using ClientServer;
using SymeBex.DomainModel;
using SymeBex.DomainModel.Messages;

namespace Example
{
    /// <summary>
    /// Does a desktop client's part at start: wires IoC, loads the vehicle types, logs in,
    /// subscribes and prints the user's groups and vehicles; then prints each event published on
    /// the aggregator until Enter is pressed or standard input closes.
    /// </summary>
    class Program : IHandle<object>
    {
        /// <summary>
        /// Plate numbers by vehicle id, filled once from the store after login. No handler below
        /// updates it, so a vehicle edited or added later keeps its old entry or none.
        /// </summary>
        private Dictionary<int, VehicleBase> _vehicles = new Dictionary<int, VehicleBase>();

        static int Main()
        {
            // Blocks Main until Run completes. The exit code is 1 when login fails and 0 once
            // Enter is read or input closes.
            return new Program().Run().GetAwaiter().GetResult();
        }

        private async Task<int> Run()
        {
            var settings = ConfigurationManager.AppSettings;
            var container = new SimpleContainer();
            container.Singleton<IEventAggregator, EventAggregator>();
            container.RegisterInstance(typeof(Server), "VehicleServer",
                new Server(settings["serverHost"], int.Parse(settings["serverPort"]), new VehicleSerializationMap()));
            // Points Caliburn's static IoC at this container, so IoC.Get<IEventAggregator>() below
            // resolves the singleton registered above.
            IoC.GetInstance = container.GetInstance;

            await VehicleTypeManager.Instance.InitAsync();
            var login = await Authentication.Login(settings["userName"], settings["password"]);
            // A failed login stops here, before any subscription, with its ErrorMessage printed.
            if (!login.IsSuccessed)
            {
                Console.WriteLine("登录失败: " + login.ErrorMessage);
                return 1;
            }
            Console.WriteLine($"已登录: {Authentication.CurrentUser.FullName} ({Authentication.CurrentUser.UserName})");

            // IHandle<object> matches every published type, so each message reaches HandleAsync,
            // run on whichever thread publishes it.
            IoC.Get<IEventAggregator>().SubscribeOnPublishedThread(this);
            await LocationReportStore.Instance.SubscribeVehicles();
            DynamicDataCenter.Instance.Start();

            // ToDictionary throws if two vehicle bases share a VehicleId.
            _vehicles = (await VehicleBaseStore.Instance.GetVehicleBases()).Value.ToDictionary(v => v.VehicleId);
            var last = (await LocationReportStore.Instance.GetVehicleLastLocation()).Value;
            // Null entries are dropped before keying by VehicleId, so a vehicle with no report is
            // simply absent from the lookup.
            var reports = last.Item1.Where(r => r != null).ToDictionary(r => r.VehicleId);
            var online = last.Item2.Where(s => s != null).ToDictionary(s => s.VehicleId, s => s.IsOnline);
            foreach (var group in (await GroupStore.Instance.GetGroupList()).Value)
            {
                Console.WriteLine($"分组 {group.GroupName}");
                foreach (var id in group.VehicleIdList)
                {
                    // TryGetValue leaves report null and isOnline false when the id is absent,
                    // which prints as "无位置" and offline.
                    reports.TryGetValue(id, out var report);
                    online.TryGetValue(id, out var isOnline);
                    // The indexer on _vehicles throws for a grouped id with no vehicle base,
                    // unlike Plate, which falls back to a label.
                    Console.WriteLine($"  {Plate(id)}  {_vehicles[id].VehicleTypeString}  " +
                        (report == null ? "无位置" : $"{Position(report)} {report.ReportTime:yyyy-MM-dd HH:mm:ss}") +
                        (isOnline ? "  在线" : "  离线"));
                }
            }

            foreach (var report in reports.Values)
            {
                var gps = report.GPSLocation;
                // The handler reacts only to StreetAddress changes; other property changes on the
                // location are ignored.
                gps.PropertyChanged += (s, e) =>
                {
                    if (e.PropertyName == nameof(GPSLocation.StreetAddress))
                        Console.WriteLine($"街道地址 {Plate(report.VehicleId)}: {gps.StreetAddress}");
                };
                // The read itself asks for the address. The handler is attached first, so a change
                // raised once the lookup answers is printed rather than missed.
                _ = gps.StreetAddress;
            }

            Console.WriteLine("等待推送，按回车退出");
            // Returns on Enter, or with null when standard input is closed; meanwhile pushes keep
            // printing from HandleAsync.
            Console.ReadLine();
            return 0;
        }

        private string Plate(int vehicleId)
        {
            // Unknown ids fall back to a label built from the id, e.g. 7 gives "车辆7".
            return _vehicles.TryGetValue(vehicleId, out var vehicle) ? vehicle.PlateNumber : "车辆" + vehicleId;
        }

        private static string Position(LocationReport report)
        {
            // F6 prints six decimals, e.g. latitude 30.31 becomes 30.310000.
            return $"{report.GPSLocation.Location.Latitude:F6},{report.GPSLocation.Location.Longitude:F6}";
        }

        public Task HandleAsync(object message, CancellationToken cancellationToken)
        {
            // Types with no case, including UpdateMessage of any other type, are received but
            // print nothing.
            switch (message)
            {
                case LocationReport report:
                    Console.WriteLine($"位置 {Plate(report.VehicleId)} {Position(report)} {report.Speed} km/h {report.ReportTime:yyyy-MM-dd HH:mm:ss}");
                    break;
                case OnlineStatus status:
                    Console.WriteLine($"在线状态 {Plate(status.VehicleId)} {(status.IsOnline ? "在线" : "离线")}");
                    break;
                case Alarm alarm:
                    // An alarm carries no vehicle id of its own, so the id is taken from its
                    // location report.
                    Console.WriteLine($"报警 {Plate(alarm.LocationReport.VehicleId)} {alarm.AlarmType}");
                    break;
                case MonitorMessage monitorMessage:
                    Console.WriteLine($"监控消息 {Plate(monitorMessage.VehicleId)} {monitorMessage.HandleResult}");
                    break;
                case VehiclesChangedMessage changed:
                    Console.WriteLine($"车辆变更 {changed.ChangeType} {string.Join(",", changed.VehicleIdList)}");
                    break;
                case UpdateMessage<VehicleBase> update:
                    // Uses the plate from the update itself; Plate would look in _vehicles, which
                    // still holds the old data.
                    Console.WriteLine($"更新车辆资料 {update.Value.PlateNumber} {update.Value.VehicleTypeString}");
                    break;
                case UpdateMessage<VehicleOwner> update:
                    Console.WriteLine($"更新车主 {Plate(update.Value.VehicleId)} {update.Value.Name} {update.Value.Phone}");
                    break;
                case UpdateMessage<ServiceInfo> update:
                    Console.WriteLine($"更新服务信息 {Plate(update.Value.VehicleId)} {update.Value.ServiceEndDate:yyyy-MM-dd}");
                    break;
            }
            // All printing is synchronous, so a completed task is returned.
            return Task.CompletedTask;
        }
    }
}
