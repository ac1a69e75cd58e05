/*
 * Holds a vehicle's identifying details, with Display captions for labelled views, and defines
 * groups as lists of vehicle ids. Assigning VehicleTypeId also looks up the type in the vehicle
 * type catalogue and stores its text in VehicleTypeString, so both update together. Each property
 * except VehicleId raises a change notification.
 */
using System.Collections.Generic;

using System.ComponentModel.DataAnnotations;

namespace SymeBex.DomainModel
{
    public class VehicleBase : Caliburn.Micro.PropertyChangedBase
    {
        /// <summary>
        /// Plain auto-property with no notification.
        /// </summary>
        public int VehicleId { get; set; }

        private string _plateNumber;
        [Display(Name="车牌号")]
        public string PlateNumber
        {
            get { return _plateNumber; }
            set { _plateNumber = value; NotifyOfPropertyChange(() => PlateNumber); }
        }

        private string _vIN;
        [Display(Name="车架号")]
        public string VIN
        {
            get { return _vIN; }
            set { _vIN = value; NotifyOfPropertyChange(() => VIN); }
        }

        private string _engineNumber;
        [Display(Name="发动机号")]
        public string EngineNumber
        {
            get { return _engineNumber; }
            set { _engineNumber = value; NotifyOfPropertyChange(() => EngineNumber); }
        }

        private PlateColor _plateColor;
        [Display(Name="车牌颜色")]
        public PlateColor PlateColor
        {
            get { return _plateColor; }
            set { _plateColor = value; NotifyOfPropertyChange(() => PlateColor); }
        }

        private string _color;
        [Display(Name="车身颜色")]
        public string Color
        {
            get { return _color; }
            set { _color = value; NotifyOfPropertyChange(() => Color); }
        }

        private int _vehicleTypeId;
        [Display(Name="车型")]
        public int VehicleTypeId
        {
            get { return _vehicleTypeId; }
            set { _vehicleTypeId = value; NotifyOfPropertyChange(() => VehicleTypeId);
                // Runs after the id notification, so bound views can see the new id briefly with
                // the old type text; null while the catalogue has neither the id nor an 'other' entry.
                VehicleTypeString = VehicleTypeManager.Instance.GetVehicleType(this._vehicleTypeId)?.ToString(); }
        }
        private string _vehicleTypeString;
        /// <summary>
        /// Set only by the VehicleTypeId setter, so it stays null until a type id is assigned, even
        /// though the id itself defaults to zero.
        /// </summary>
        public string VehicleTypeString
        {
            get { return _vehicleTypeString; }
            private set { _vehicleTypeString = value; NotifyOfPropertyChange(() => VehicleTypeString); }
        }
    }

    public class Group
    {
        /// <summary>
        /// The list is created here and has a private setter, so callers add ids to this same list
        /// instead of replacing it.
        /// </summary>
        public Group()
        {
            VehicleIdList = new List<int>();
        }

        public int GroupId { get; set; }
        public string GroupName { get; set; }

        public List<int> VehicleIdList { get; private set; }
    }
}
