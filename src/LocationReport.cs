/*
 * Holds one vehicle's reported state and carries both a cell-based and a satellite location.
 * VehicleLocation exposes one of the two, chosen by the PositionMode setter, which falls back to
 * satellite mode when no cell location is present. Assign CellLocation and GPSLocation before
 * PositionMode so the setter points at the intended object. Only PositionMode and VehicleLocation
 * raise change notifications; the other properties are plain auto-properties.
 */
using System;

namespace SymeBex.DomainModel
{
    public class LocationReport : Caliburn.Micro.PropertyChangedBase
    {
        public int VehicleId { get; set; }

        public DateTime? ReportTime { get; set; }
        
        public int Speed { get; set; }
        public int Direction { get; set; }
        public double Mileage { get; set; }
        public int Acceleration { get; set; }

        public DateTime? LastPositionedTime { get; set; }

        public DateTime? StartParkingTime { get; set; }

        public VehicleStatus VehicleStatus { get; set; }

        private ILocation _vehicleLocation;
        /// <summary>
        /// Changed only through the PositionMode setter.
        /// </summary>
        public ILocation VehicleLocation {
            get { return _vehicleLocation; }
            private set { _vehicleLocation = value; NotifyOfPropertyChange(() => VehicleLocation); }
        }

        private PositionMode _positionMode;
        public PositionMode PositionMode
        {
            get { return _positionMode; }
            set
            {
                //只有定义了基站信息、并且要定义的定位方式不和当前定位方式相同（或尚未指向任何位置）时才改变定位方式属性
                if (_positionMode != value || this.VehicleLocation == null)
                {
                    if (this.CellLocation == null)
                    {
                        //如果没有基站信息，该定位方式一定为卫星定位
                        this._positionMode = PositionMode.GPS;
                    }
                    else
                    {
                        this._positionMode = value;
                    }
                    if (this._positionMode == PositionMode.CellTrack)
                    {
                        // CellLocation or GPSLocation set later does not repoint VehicleLocation
                        // until the mode changes again or is set while VehicleLocation is null.
                        this.VehicleLocation = this.CellLocation;
                    }
                    else
                    {
                        // Every mode other than CellTrack points at GPSLocation, which may itself
                        // be null.
                        this.VehicleLocation = this.GPSLocation;
                    }
                    // Raised even when the requested mode was replaced by GPS, so listeners should
                    // read PositionMode back instead of trusting what they assigned.
                    NotifyOfPropertyChange(() => PositionMode);
                }
            }
        }

        public CellLocation CellLocation { get; set; }

        public GPSLocation GPSLocation { get; set; }
    }
}
