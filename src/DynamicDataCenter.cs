/*
 * Keeps the client in step with the vehicle server. Once Start runs, each message from the
 * "VehicleServer" connection is matched by its runtime type, translated by DataTranslator.Parse
 * and published on the UI thread through the event aggregator. A timer also sends a heartbeat
 * request every three minutes. The constructor only builds the timer, so nothing is published and
 * no heartbeat goes out until Start is called.
 */
using System;
using System.ComponentModel.DataAnnotations;

using Caliburn.Micro;

using AlreTraCommon;

using AlreTraUtils;

namespace SymeBex.DomainModel
{
    public class DynamicDataCenter
    {
        #region Singleton

        public static readonly DynamicDataCenter Instance = new DynamicDataCenter();

        private DynamicDataCenter() {
            // 180000 ms is three minutes. The timer is created stopped and only Start runs it.
            _timer = new System.Timers.Timer(180000);
            _timer.Elapsed += (s, e) => {
                // While the server is disconnected, the tick does nothing and no heartbeat is
                // queued.
                if (IoC.Get<ClientServer.Server>("VehicleServer").Connected)
                    IoC.Get<ClientServer.Server>("VehicleServer").SendMessage(new RequestHeartbeat(), false);
            };
        }

        #endregion

        System.Timers.Timer _timer;

        /// <summary>
        /// Failed results are dropped without publishing. The type tests run in order and the first
        /// match wins, and a value of any other type is ignored. Report types publish the
        /// translated object directly, while the three update responses wrap it in
        /// UpdateMessage&lt;T&gt;.
        /// </summary>
        private void MessageArrived(Result<object> message) {
            if (!message.IsSuccessed)
                return;

            if (message.Value is AutoLocationReport) {
                IoC.Get<IEventAggregator>().PublishOnUIThreadAsync(DataTranslator.Parse((message.Value as AutoLocationReport).location_report));
            } else if (message.Value is AutoOnlineStatus) {
                IoC.Get<IEventAggregator>().PublishOnUIThreadAsync(DataTranslator.Parse((message.Value as AutoOnlineStatus).online_status));
            } else if (message.Value is AutoAlarmReport) {
                IoC.Get<IEventAggregator>().PublishOnUIThreadAsync(DataTranslator.Parse((message.Value as AutoAlarmReport).alarm_report));
            } else if (message.Value is ResponseUpdateServiceInfo) {
                var serviceInfo = DataTranslator.Parse((message.Value as ResponseUpdateServiceInfo).service_info);
                IoC.Get<IEventAggregator>().PublishOnUIThreadAsync(new Messages.UpdateMessage<ServiceInfo>(serviceInfo));
            } else if (message.Value is ResponseUpdateVehicleBase) {
                var vehicleInfo = DataTranslator.Parse((message.Value as ResponseUpdateVehicleBase).vehicle_base);
                IoC.Get<IEventAggregator>().PublishOnUIThreadAsync(new Messages.UpdateMessage<VehicleBase>(vehicleInfo));
            } else if (message.Value is ResponseUpdateVehicleOwner) {
                var vehicleInfo = DataTranslator.Parse((message.Value as ResponseUpdateVehicleOwner).vehicle_owner);
                IoC.Get<IEventAggregator>().PublishOnUIThreadAsync(new Messages.UpdateMessage<VehicleOwner>(vehicleInfo));
            } else if (message.Value is AutoMonitorMessage) {
                var monitorMess = DataTranslator.Parse((message.Value as AutoMonitorMessage).monitor_message);
                IoC.Get<IEventAggregator>().PublishOnUIThreadAsync(monitorMess);
            } else if (message.Value is AutoUserVehicle) {
                var autoUserVehicle = message.Value as AutoUserVehicle;
                // operate_type is parsed case-sensitively by ChangeType member name or numeric
                // string. Enum.Parse throws if it is null or matches nothing.
                IoC.Get<IEventAggregator>().PublishOnUIThreadAsync(new Messages.VehiclesChangedMessage(autoUserVehicle.vehicle_id,
                    (ChangeType)Enum.Parse(typeof(ChangeType), autoUserVehicle.operate_type)));
            }
        }

        public void Start() {
            // Removing the handler before adding it keeps exactly one handler attached. Without
            // this, calling Start twice would publish every message twice.
            IoC.Get<ClientServer.Server>("VehicleServer").MessageArrived -= MessageArrived;
            IoC.Get<ClientServer.Server>("VehicleServer").MessageArrived += MessageArrived;

            // Stopping before starting resets the countdown, so the next heartbeat comes a full
            // three minutes after the latest Start.
            _timer.Stop();
            _timer.Start();
        }
    }
}
