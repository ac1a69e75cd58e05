using System;

namespace SymeBex.DomainModel
{
    public class MonitorRule : Caliburn.Micro.PropertyChangedBase
    {
        private int _id;
        public int Id
        {
            get { return _id; }
            set { _id = value; NotifyOfPropertyChange(() => Id); }
        }

        private MonitorEvent _monitorEvent;

        public MonitorEvent MonitorEvent {
            get { return _monitorEvent; }
            // Every assignment sets Parameter to the event's default, even for the same event; an
            // offline parameter the rule already holds is kept.
            set { _monitorEvent = value; createDefaultParameter(); NotifyOfPropertyChange(() => MonitorEvent); }
        }
        private void createDefaultParameter()
        {
            // Only the offline event gets a parameter object, and keeps the one it holds; every
            // other event leaves Parameter null.
            object o = null;
            if (this.MonitorEvent == MonitorEvent.EVENT_OFFLINE)
            {
                o = this.Parameter as OfflineParameters ?? new OfflineParameters() { OfflineHours = 0 };
            }
            this.Parameter = o;
        }

        private string _creator;

        public string Creator
        {
            get { return _creator; }
            set { _creator = value; NotifyOfPropertyChange(() => Creator); }
        }

        private int _vehicleId;

        public int VehicleId
        {
            get { return _vehicleId; }
            set { _vehicleId = value; NotifyOfPropertyChange(() => VehicleId); }
        }

        private DateTime? _createTime;

        public DateTime? CreateTime
        {
            get { return _createTime; }
            set { _createTime = value; NotifyOfPropertyChange(() => CreateTime); }
        }

        private string _description;

        public string Description
        {
            get { return _description; }
            set { _description = value; NotifyOfPropertyChange(() => Description); }
        }
        
        private int _beginHour;

        public int BeginHour
        {
            get { return _beginHour; }
            set { _beginHour = value; NotifyOfPropertyChange(() => BeginHour); }
        }

        private int _endHour;

        public int EndHour
        {
            get { return _endHour; }
            set { _endHour = value; NotifyOfPropertyChange(() => EndHour); }
        }

        //monitor rule parameter in detail
        //It could be:offlineParameters
        private Object _parameter;

        /// <summary>
        /// Untyped; for the offline event it holds OfflineParameters, for other events null.
        /// </summary>
        public Object Parameter
        {
            get { return _parameter; }
            set { _parameter = value; NotifyOfPropertyChange(() => Parameter); }
        }
    }
}
