/*
 * Describes one parking episode: its start and end times and the location report it relates to.
 * Each assignment raises a change notification.
 */
using System;

namespace SymeBex.DomainModel
{
    public class ParkingReport : Caliburn.Micro.PropertyChangedBase
    {
        private DateTime? _startParkingTime;
        public DateTime? StartParkingTime
        {
            get { return _startParkingTime; }
            set { _startParkingTime = value; NotifyOfPropertyChange(() => StartParkingTime); }
        }

        private DateTime? _endParkingTime;
        /// <summary>
        /// The property name differs from the field name; notifications use EndParkTime, so
        /// bindings must use that name.
        /// </summary>
        public DateTime? EndParkTime
        {
            get { return _endParkingTime; }
            set { _endParkingTime = value; NotifyOfPropertyChange(() => EndParkTime); }
        }

        private LocationReport _locationReport;
        /// <summary>
        /// Its notification fires only when the whole report is replaced, not when the report's own
        /// properties change.
        /// </summary>
        public LocationReport LocationReport
        {
            get { return _locationReport; }
            set { _locationReport = value; NotifyOfPropertyChange(() => LocationReport); }
        }
    }
}
