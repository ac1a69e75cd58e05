/*
 * Holds a vehicle's service contract details: contacts, service codes, contract type, service
 * period, install time and remarks. Each property except Id and VehicleId raises a change
 * notification when assigned, so bound editors refresh. Display attributes supply a caption for
 * each field, which DataAnnotations-aware controls can show in place of the property name.
 */
using System;

using System.ComponentModel.DataAnnotations;

namespace SymeBex.DomainModel
{
    public class ServiceInfo : Caliburn.Micro.PropertyChangedBase
    {
        /// <summary>
        /// Plain auto-properties, so changing either raises no notification.
        /// </summary>
        public int Id { get; set; }
        public int VehicleId { get; set; }

        private string _programManager;
        /// <summary>
        /// The caption text affects only what labelled views show; notifications still use the
        /// property name.
        /// </summary>
        [Display(Name="项目经理")]
        public string ProgramManager
        {
            get { return _programManager; }
            set { _programManager = value; NotifyOfPropertyChange(() => ProgramManager); }
        }

        private string _installCompany;
            [Display(Name="安装公司")]
        public string InstallCompany
        {
            get { return _installCompany; }
            set { _installCompany = value; NotifyOfPropertyChange(() => InstallCompany); }
        }

        private string _userServiceCode;
        [Display(Name="用户服务码")]
        public string UserServiceCode
        {
            get { return _userServiceCode; }
            set { _userServiceCode = value; NotifyOfPropertyChange(() => UserServiceCode); }
        }

        private string _companyServiceCode;
        [Display(Name="单位服务码")]
        public string CompanyServiceCode
        {
            get { return _companyServiceCode; }
            set { _companyServiceCode = value; NotifyOfPropertyChange(() => CompanyServiceCode); }
        }

        private DateTime? _serviceBeginDate;
        /// <summary>
        /// Nullable, and not checked against ServiceEndDate, so any pair of dates is accepted,
        /// including an end before the begin.
        /// </summary>
        [Display(Name="服务开始时间")]
        public DateTime? ServiceBeginDate
        {
            get { return _serviceBeginDate; }
            set { _serviceBeginDate = value; NotifyOfPropertyChange(() => ServiceBeginDate); }
        }

        private DateTime? _serviceEndDate;
        [Display(Name = "服务结束时间")]
        public DateTime? ServiceEndDate
        {
            get { return _serviceEndDate; }
            set { _serviceEndDate = value; NotifyOfPropertyChange(() => ServiceEndDate); }
        }

        private string _remark;
        [Display(Name = "备注")]
        public string Remark
        {
            get { return _remark; }
            set { _remark = value; NotifyOfPropertyChange(() => Remark); }
        }

        private string _contractType;
        /// <summary>
        /// Free text rather than an enumeration, so any string is stored as given.
        /// </summary>
        [Display(Name = "合同类别")]
        public string ContractType
        {
            get { return _contractType; }
            set { _contractType = value; NotifyOfPropertyChange(() => ContractType); }
        }

        private DateTime? _installTime;
        /// <summary>
        /// Independent of the service dates; nothing here derives one from the other.
        /// </summary>
        [Display(Name = "安装时间")]
        public DateTime? InstallTime
        {
            get { return _installTime; }
            set { _installTime = value; NotifyOfPropertyChange(() => InstallTime); }
        }
    }
}
