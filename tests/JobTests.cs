/*
 * Exercises the domain stores and the Server class against a test server shared through the
 * "VehicleServer" xUnit collection, whose login happens before any test runs. The tests change
 * that server's data, and some clean up after themselves: LivePushes takes vehicle 3 back out of
 * group 1, and Groups deletes the group it adds. Tests that wait for pushed or looked-up data poll
 * with ServerFixture.Until rather than expecting the value at once. Failure cases check the exact
 * error text that ends up in Result.ErrorMessage.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Caliburn.Micro;
using ClientServer;
using SymeBex.DomainModel.Messages;
using Xunit;

namespace SymeBex.DomainModel.Tests
{
    /// <summary>
    /// One test a job, through the stores against the stand-in server (seed data stubs/data.json,
    /// signed in as admin, who sees vehicles 1 to 3).
    /// </summary>
    [Collection("VehicleServer")]
    public class JobTests
    {
        /// <summary>
        /// Midnight UTC of a fixed day, as local time, so times the server keeps in Unix seconds
        /// compare equal whatever the machine's time zone.
        /// </summary>
        private static readonly DateTime Day = new DateTime(2026, 12, 1, 0, 0, 0, DateTimeKind.Utc).ToLocalTime();

        [Fact]
        public async Task LogIn()
        {
            // The user is already signed in by the fixture, not by this test.
            Assert.Equal("管理员", Authentication.CurrentUser.FullName);
            var wrong = await Authentication.Login("admin", "wrong");
            Assert.False(wrong.IsSuccessed);
            Assert.Equal("用户名或密码错误", wrong.ErrorMessage);
            // A failed login leaves the signed-in user unchanged.
            Assert.Equal("admin", Authentication.CurrentUser.UserName);
            Assert.Equal(1, Authentication.CurrentUser.Id);
        }

        [Fact]
        public async Task Groups()
        {
            var groups = (await GroupStore.Instance.GetGroupList()).Value.ToList();
            Assert.Equal(new[] { "杭州车队", "宁波车队" }, groups.Select(g => g.GroupName));
            // Seed membership; LivePushes restores group 1 to this after adding vehicle 3.
            Assert.Equal(new[] { 1, 2 }, groups[0].VehicleIdList);

            var added = await GroupStore.Instance.AddGroup("新分组");
            Assert.True(added.IsSuccessed);
            int id = added.Value.GroupId;
            Assert.True((await GroupStore.Instance.UpdateGroup(id, "改名分组")).IsSuccessed);
            Assert.True((await GroupStore.Instance.AddVehiclesToGroup(id, new[] { 1, 3 })).IsSuccessed);
            // Adding {1, 3} and then removing {1} leaves only vehicle 3 in the group.
            Assert.True((await GroupStore.Instance.RemoveVehiclesFromGroup(id, new[] { 1 })).IsSuccessed);
            var group = (await GroupStore.Instance.GetGroupList()).Value.Single(g => g.GroupId == id);
            Assert.Equal("改名分组", group.GroupName);
            Assert.Equal(new[] { 3 }, group.VehicleIdList);

            Assert.True((await GroupStore.Instance.DeleteGroup(id)).IsSuccessed);
            Assert.DoesNotContain((await GroupStore.Instance.GetGroupList()).Value, g => g.GroupId == id);
            // A second delete of the same id fails, as does a group with an empty name.
            Assert.False((await GroupStore.Instance.DeleteGroup(id)).IsSuccessed);
            Assert.False((await GroupStore.Instance.AddGroup("")).IsSuccessed);

            // Null vehicle lists are refused with a message naming the missing selection.
            var refused = await GroupStore.Instance.AddVehiclesToGroup(1, null);
            Assert.Equal("未选择任何要添加的车辆", refused.ErrorMessage);
            Assert.Equal("未选择任何要删除的车辆", (await GroupStore.Instance.RemoveVehiclesFromGroup(1, null)).ErrorMessage);
        }

        [Fact]
        public async Task VehicleBases()
        {
            var bases = (await VehicleBaseStore.Instance.GetVehicleBases()).Value.ToList();
            Assert.Equal(new[] { 1, 2, 3 }, bases.Select(b => b.VehicleId));
            var first = bases[0];
            Assert.Equal("浙A12345", first.PlateNumber);
            Assert.Equal(PlateColor.蓝色, first.PlateColor);
            // The type string joins brand, series and model with four spaces.
            Assert.Equal("大众    桑塔纳    1.5L 手动", first.VehicleTypeString);

            first.Color = "灰";
            first.VehicleTypeId = 6;
            Assert.True((await VehicleBaseStore.Instance.Update(first)).IsSuccessed);
            // Passing ids restricts the query to those vehicles.
            var again = (await VehicleBaseStore.Instance.GetVehicleBases(new[] { 1 })).Value.Single();
            Assert.Equal("灰", again.Color);
            Assert.Equal("丰田    卡罗拉    双擎", again.VehicleTypeString);
        }

        [Fact]
        public async Task OwnersAndServiceInfos()
        {
            var owners = (await VehicleOwnerStore.Instance.GetVehicleOwners(new[] { 3 })).Value.ToList();
            // Vehicle 3's owner is seeded as an organisation; the test changes it to female and
            // checks that this persists.
            Assert.Equal(Gender.组织, owners.Single().Gender);
            var owner = owners.Single();
            owner.Phone = "13811112222";
            owner.Gender = Gender.女;
            Assert.True((await VehicleOwnerStore.Instance.Update(owner)).IsSuccessed);
            var ownerAgain = (await VehicleOwnerStore.Instance.GetVehicleOwners(new[] { 3 })).Value.Single();
            Assert.Equal("13811112222", ownerAgain.Phone);
            Assert.Equal(Gender.女, ownerAgain.Gender);

            var service = (await ServiceInfoStore.Instance.GetServices(new[] { 3 })).Value.Single();
            // Vehicle 3 starts with no service end date; a local DateTime set here reads back
            // equal.
            Assert.Null(service.ServiceEndDate);
            var end = new DateTime(2030, 1, 1, 8, 0, 0);
            service.ServiceEndDate = end;
            service.Remark = "续约五年";
            Assert.True((await ServiceInfoStore.Instance.Update(service)).IsSuccessed);
            var serviceAgain = (await ServiceInfoStore.Instance.GetServices(new[] { 3 })).Value.Single();
            Assert.Equal(end, serviceAgain.ServiceEndDate);
            Assert.Equal("续约五年", serviceAgain.Remark);
        }

        [Fact]
        public void VehicleTypeCatalogue()
        {
            var types = VehicleTypeManager.Instance;
            // Brands come back in catalogue order, with the catch-all first.
            Assert.Equal(new[] { "其他", "大众", "丰田" }, types.GetBrandList());
            Assert.Equal(new[] { "卡罗拉", "凯美瑞" }, types.GetSerialList("丰田"));
            Assert.Equal(new[] { "1.5L 手动", "1.5L 自动" }, types.GetModelList("大众", "桑塔纳"));
            Assert.Equal(4, types.GetVehicleType("大众", "帕萨特", "330TSI").VehicleTypeId);
            // An unknown type id falls back to the all-"其他" type.
            Assert.Equal("其他    其他    其他", types.GetVehicleType(99).ToString());
            // An unknown model under a known series gives type 1, the fallback type.
            Assert.Equal(1, types.GetVehicleType("大众", "帕萨特", "未知").VehicleTypeId);
            Assert.Contains("vehicle_type_tree", File.ReadAllText(AppDomain.CurrentDomain.BaseDirectory + "vehicleTypes.json"));
            // An instance created through the private constructor never loads the catalogue, so
            // lookups that fall back on the loaded manager give null there.
            var empty = (VehicleTypeManager)Activator.CreateInstance(typeof(VehicleTypeManager), true);
            Assert.Null(empty.GetVehicleType(99));
        }

        [Fact]
        public async Task PositionsTracksAndAlarms()
        {
            var last = (await LocationReportStore.Instance.GetVehicleLastLocation(new[] { 1, 2 })).Value;
            var report = last.Item1.First();
            Assert.Equal(30.31, report.GPSLocation.Location.Latitude);
            Assert.Equal(120.08, report.GPSLocation.Location.Longitude);
            Assert.Equal(163.46, report.Mileage);
            // For this report the vehicle location is the GPS location object itself, not a copy.
            Assert.Same(report.GPSLocation, report.VehicleLocation);
            // Statuses come back in the order of the ids asked for: vehicle 1 online, vehicle 2
            // offline.
            Assert.Equal(new[] { true, false }, last.Item2.Select(s => s.IsOnline));

            // A three-hour window holds four points; the last carries cell id 13505.
            var track = (await LocationReportStore.Instance.GetHistoryTrack(1, Day, Day.AddHours(3))).Value;
            Assert.Equal(4, track.Item1.Count());
            Assert.Equal(13505, track.Item1.Last().CellLocation.CI);
            var parking = track.Item2.Single();
            Assert.Equal(Day.AddHours(2), parking.StartParkingTime);
            // The parking stop ends at 3.5 hours, after the window's end, so a stop overlapping
            // the window is reported whole.
            Assert.Equal(Day.AddHours(3.5), parking.EndParkTime);

            var speeding = (await AlarmStore.Instance.GetHistoryAlarm(1, Day, Day.AddDays(1), new List<AlarmType> { AlarmType.SPEEDING })).Value;
            Assert.Equal(2, speeding.Count());
            Assert.All(speeding, a => Assert.Equal(AlarmType.SPEEDING, a.AlarmType));
            // A null type list means all alarm types: three in total, two of them speeding.
            Assert.Equal(3, (await AlarmStore.Instance.GetHistoryAlarm(1, Day, Day.AddDays(1), null)).Value.Count());
        }

        /// <summary>
        /// Collects everything published. The queue is concurrent because handlers run on the
        /// publishing thread, not the test's.
        /// </summary>
        private class Recorder : IHandle<object>
        {
            public readonly ConcurrentQueue<object> Messages = new ConcurrentQueue<object>();

            public Task HandleAsync(object message, CancellationToken cancellationToken)
            {
                Messages.Enqueue(message);
                return Task.CompletedTask;
            }
        }

        [Fact]
        public async Task LivePushes()
        {
            var recorder = new Recorder();
            // Subscribes before starting live data so the first push is not missed.
            IoC.Get<IEventAggregator>().SubscribeOnPublishedThread(recorder);
            Assert.True((await LocationReportStore.Instance.SubscribeVehicles()).IsSuccessed);
            DynamicDataCenter.Instance.Start();

            // Sends a message as if from vehicle 2's terminal; report_time is in Unix seconds.
            ServerFixture.PostTerminal("{\"name\": \"vehicle/AutoLocationReport\", \"body\": {\"location_report\": " +
                "{\"vehicle_id\": 2, \"report_time\": 1796200000, \"latitude\": 30.25, \"longitude\": 120.2, \"speed\": 12.9, " +
                "\"direction\": 45, \"vehicle_status\": {\"is_positioned\": true}}}}");
            await ServerFixture.Until(() => recorder.Messages.OfType<LocationReport>().Any());
            var pushed = recorder.Messages.OfType<LocationReport>().Single();
            Assert.Equal(2, pushed.VehicleId);
            // The pushed speed 12.9 arrives as 12, so the fractional part is dropped on the way to
            // LocationReport.Speed.
            Assert.Equal(12, pushed.Speed);

            Assert.True((await GroupStore.Instance.AddVehiclesToGroup(1, new[] { 3 })).IsSuccessed);
            // Adding vehicle 3 to a group comes back as a pushed insert naming only that vehicle.
            await ServerFixture.Until(() => recorder.Messages.OfType<VehiclesChangedMessage>().Any());
            var changed = recorder.Messages.OfType<VehiclesChangedMessage>().Single();
            Assert.Equal(ChangeType.OPERATE_TYPE_INSERT, changed.ChangeType);
            Assert.Equal(new[] { 3 }, changed.VehicleIdList);
            // Takes vehicle 3 back out so group 1 again matches the seed data other tests expect.
            Assert.True((await GroupStore.Instance.RemoveVehiclesFromGroup(1, new[] { 3 })).IsSuccessed);

            // A second session, logged in as another user, whose update should reach this session
            // as a push.
            var other = ServerFixture.NewServer();
            Assert.True((await new QueryObject(new RequestLogin { user_name = "zhang", password = "zhang123" }).Query(other, true)).IsSuccessed);
            var update = new RequestUpdateVehicleBase { vehicle_base = new JsonModel.VehicleBase {
                vehicle_id = 3, vehicle_type_id = 4, plate_number = "浙B33333", plate_color = "黑色" } };
            // No connect flag is needed because the login query above already connected this
            // server.
            Assert.True((await new QueryObject(update).Query(other)).IsSuccessed);
            await ServerFixture.Until(() => recorder.Messages.OfType<UpdateMessage<VehicleBase>>().Any());
            Assert.Equal("浙B33333", recorder.Messages.OfType<UpdateMessage<VehicleBase>>().Single().Value.PlateNumber);
        }

        [Fact]
        public async Task ServerFailuresComeBackAsFailedResults()
        {
            var fresh = ServerFixture.NewServer();
            var login = new RequestLogin { user_name = "admin", password = "admin123" };
            // With connect false, an unconnected server fails at once without touching the
            // network.
            Assert.Equal("未连接服务器", (await new QueryObject(login).Query(fresh)).ErrorMessage);
            // This query connects, but the server refuses it because the new session is not logged
            // in.
            Assert.Equal("未登录", (await new QueryObject(new RequestVehicleGroups()).Query(fresh, true)).ErrorMessage);
            Assert.False((await new QueryObject(new LastLocationAndStatus()).Query(fresh)).IsSuccessed);
            // A refused query leaves the connection open.
            Assert.True(fresh.Connected);

            // Port 0 lets the OS pick a free port. The listener reads the one request line, then
            // closes the accepted client, so the reader thread fails the pending login with the
            // disconnect message.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var dropping = new Server("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port, new VehicleSerializationMap());
            var query = new QueryObject(login).Query(dropping, true);
            using (var accepted = await listener.AcceptTcpClientAsync())
                await new StreamReader(accepted.GetStream()).ReadLineAsync();
            listener.Stop();
            Assert.Equal("与服务器的连接已断开", (await query).ErrorMessage);
            Assert.False(dropping.Connected);
            // With the listener stopped, reconnecting fails and reports the connect-error prefix.
            Assert.StartsWith("连接服务器失败", (await new QueryObject(login).Query(dropping, true)).ErrorMessage);
        }

        [Fact]
        public async Task MonitorRules()
        {
            var rule = new MonitorRule { MonitorEvent = MonitorEvent.EVENT_OFFLINE, Creator = "管理员",
                Description = "离线提醒", BeginHour = 8, EndHour = 18, CreateTime = Day };
            ((OfflineParameters)rule.Parameter).OfflineHours = 24;
            Assert.True((await MonitorStore.Instance.AddMonitorRuleOfVehicles(rule, new[] { 2, 3 })).IsSuccessed);

            var ofThree = (await MonitorStore.Instance.GetMonitorRulesByVehicleId(3)).Value.Single();
            Assert.Equal(24, ((OfflineParameters)ofThree.Parameter).OfflineHours);
            Assert.Equal(Day, ofThree.CreateTime);
            var ofTwo = (await MonitorStore.Instance.GetMonitorRulesByVehicleId(2)).Value.ToList();
            // Vehicle 2 already has a defence rule from the seed data; the new offline rule is
            // listed after it.
            Assert.Equal(new[] { MonitorEvent.EVENT_DEFENCE, MonitorEvent.EVENT_OFFLINE }, ofTwo.Select(r => r.MonitorEvent).ToArray());

            var byId = (await MonitorStore.Instance.GetMonitorRuleById(ofThree.Id)).Value;
            Assert.Equal("离线提醒", byId.Description);
            Assert.Equal(18, byId.EndHour);

            Assert.True((await MonitorStore.Instance.DeleteMonitorRule(ofThree.Id)).IsSuccessed);
            Assert.Empty((await MonitorStore.Instance.GetMonitorRulesByVehicleId(3)).Value);
            // After deletion the rule is gone by id as well as by vehicle, and a second delete
            // fails.
            Assert.False((await MonitorStore.Instance.GetMonitorRuleById(ofThree.Id)).IsSuccessed);
            Assert.False((await MonitorStore.Instance.DeleteMonitorRule(ofThree.Id)).IsSuccessed);
        }

        [Fact]
        public async Task MonitorMessages()
        {
            var messages = (await MonitorStore.Instance.GetUnhandleMonitorMessage()).Value.ToList();
            Assert.Equal(new[] { 1, 2 }, messages.Select(m => m.Id));
            var message = messages[0];
            Assert.Null(message.HandleTime);
            // The message's rule is filled in asynchronously after the list arrives, so the test
            // waits for it.
            await ServerFixture.Until(() => message.MonitorRule != null);
            Assert.Equal(12, ((OfflineParameters)message.MonitorRule.Parameter).OfflineHours);

            Assert.True((await MonitorStore.Instance.DealMonitorMessage(message.Id, "管理员", "已通知车主")).IsSuccessed);
            // A message can be handled once; handling it again fails, and it leaves the unhandled
            // list.
            Assert.False((await MonitorStore.Instance.DealMonitorMessage(message.Id, "管理员", "再次处理")).IsSuccessed);
            Assert.Equal(new[] { 2 }, (await MonitorStore.Instance.GetUnhandleMonitorMessage()).Value.Select(m => m.Id));

            var history = (await MonitorStore.Instance.GetMonitorHistory(1, Day.AddDays(-2), DateTime.Now)).Value.ToList();
            // Ordered oldest first: the seed entry, then the one handled just now, whose
            // HandleTime is the current time.
            Assert.Equal(new[] { "已联系车主", "已通知车主" }, history.Select(h => h.Result));
            Assert.Equal(MonitorEvent.EVENT_OFFLINE, history[1].MonitorRule.MonitorEvent);
            Assert.True(history[1].HandleTime > DateTime.Now.AddMinutes(-1));
            // Starting twelve hours before Day excludes the older seed entry and leaves only one.
            Assert.Single((await MonitorStore.Instance.GetMonitorHistory(1, Day.AddHours(-12), DateTime.Now)).Value);
        }

        [Fact]
        public async Task OperateHistory()
        {
            var entry = new OperateHistory { VehicleId = 3, Title = "修改服务", Content = "延长服务期",
                Operator = "管理员", OperateType = OperateType.Manual, OperateTime = Day.AddHours(1) };
            Assert.True((await OperateHistoryStore.Instance.InsertOperatedHistory(entry)).IsSuccessed);

            // No end time is given; both the seed entry and the one inserted an hour after Day
            // come back.
            var ofVehicle = (await OperateHistoryStore.Instance.GetVehicleOperatedHistory(3, Day.AddDays(-1), null)).Value.ToList();
            Assert.Equal(new[] { "服务到期提醒", "修改服务" }, ofVehicle.Select(h => h.Title));
            Assert.Equal(Day.AddHours(1), ofVehicle[1].OperateTime);

            // No start time is given; the user's entries up to Day come back.
            var ofUser = (await OperateHistoryStore.Instance.GetUserOperatedHistory(null, Day)).Value.ToList();
            Assert.Equal(new[] { "修改车主", "添加监控规则" }, ofUser.Select(h => h.Title));
            Assert.Equal(OperateType.Manual, ofUser[0].OperateType);
        }

        [Fact]
        public async Task StreetAndCellLookups()
        {
            var gps = new GPSLocation(120.1102, 30.2901);
            Assert.NotNull(gps.StreetAddress);
            // The first read gives a queued placeholder text; the looked-up address replaces it
            // later.
            await ServerFixture.Until(() => gps.StreetAddress != "正在排队等待查询结果……");
            Assert.Equal("浙江省杭州市西湖区文三路", gps.StreetAddress);
            var nowhere = new GPSLocation(100.0, 40.0);
            Assert.NotNull(nowhere.StreetAddress);
            // A point the service knows no address for settles on a fixed not-found text instead
            // of staying empty.
            await ServerFixture.Until(() => nowhere.StreetAddress == "未查到街道地址信息");

            var cell = new CellLocation(460, 0, 22546, 13505);
            _ = cell.Location; // reading it starts the lookup
            await ServerFixture.Until(() => cell.StreetAddress != null);
            Assert.Equal("浙江省杭州市西湖区文三路附近", cell.StreetAddress);
            Assert.Equal(30.2891, cell.Location.Latitude);
            Assert.Equal(120.1123, cell.Location.Longitude);
            Assert.Equal(550, cell.Radius);
            var unknown = new CellLocation(460, 0, 1, 2);
            _ = unknown.Location;
            await ServerFixture.Until(() => unknown.StreetAddress != null);
            // A cell the service does not find gets a text built from its four codes as its street
            // address.
            Assert.Equal("MCC:460/ MNC:0/ LAC:1/ CI:2", unknown.StreetAddress);
        }
    }
}
