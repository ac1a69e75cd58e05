/*
 * Holds a vehicle owner's personal and contact details for data binding: each labelled property
 * writes its backing field and then raises a change notification through Caliburn.Micro's
 * PropertyChangedBase, so bound views refresh. Id and VehicleId are plain auto-properties and
 * raise no notification.
 */
using System.ComponentModel.DataAnnotations;

namespace SymeBex.DomainModel
{
    public class VehicleOwner : Caliburn.Micro.PropertyChangedBase
    {
        #region Storage

        private string _name;
        private string _phone;
        private string _contactName;
        private string _contactPhone;
        /// <summary>
        /// Defaults to Gender.男 because that member is 0.
        /// </summary>
        private Gender _gender;
        private string _idNumber;
        private string _address;

        #endregion

        /// <summary>
        /// Changing Id or VehicleId after binding will not update views, since these raise no
        /// notification.
        /// </summary>
        public int Id { get; set; }
        public int VehicleId { get; set; }

        [Display(Name = "车主姓名")]
        public string Name
        {
            get { return _name; }
            // The field is set before notifying so handlers read the new value; notification fires
            // even when the value is unchanged, and every other setter follows the same order.
            set { _name = value; NotifyOfPropertyChange(() => Name); }
        }

        [Display(Name = "车主电话")]
        public string Phone
        {
            get { return _phone; }
            set { _phone = value; NotifyOfPropertyChange(() => Phone); }
        }

        [Display(Name = "联系人姓名")]
        public string ContactName
        {
            get { return _contactName; }
            set { _contactName = value; NotifyOfPropertyChange(() => ContactName); }
        }

        [Display(Name = "联系人电话")]
        public string ContactPhone
        {
            get { return _contactPhone; }
            set { _contactPhone = value; NotifyOfPropertyChange(() => ContactPhone); }
        }

        [Display(Name = "性别")]
        public Gender Gender
        {
            get { return _gender; }
            set { _gender = value; NotifyOfPropertyChange(() => Gender); }
        }

        [Display(Name = "身份证")]
        public string IdNumber
        {
            get { return _idNumber; }
            set { _idNumber = value; NotifyOfPropertyChange(() => IdNumber); }
        }

        [Display(Name = "地址")]
        public string Address
        {
            get { return _address; }
            set { _address = value; NotifyOfPropertyChange(() => Address); }
        }

    }
}
