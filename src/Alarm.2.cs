/*
 * Holds an alarm's type and the location report it refers to, and raises a change notification on
 * each assignment; data-contract serialization maps only the type, under the name alarm_type.
 */
using System.Runtime.Serialization;

namespace SymeBex.DomainModel
{
    [DataContract()]
    public class Alarm : Caliburn.Micro.PropertyChangedBase
    {
        private AlarmType _alarmType;
        private LocationReport _locationReport;

        [DataMember(Name = "alarm_type")]
        public AlarmType AlarmType
        {
            get { return _alarmType; }
            set { _alarmType = value; NotifyOfPropertyChange(() => AlarmType); }
        }

        /// <summary>
        /// Not marked as a data member, so data-contract serialization skips it.
        /// </summary>
        public LocationReport LocationReport
        {
            get { return _locationReport; }
            set { _locationReport = value; NotifyOfPropertyChange(() => LocationReport); }
        }
    }
}
