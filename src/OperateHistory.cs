/*
 * Records one operation performed on a vehicle: who did it, its title, content, type and time.
 * Each property except VehicleId raises a change notification when assigned, so bound views
 * refresh.
 */
using System;

namespace SymeBex.DomainModel
{
    public class OperateHistory : Caliburn.Micro.PropertyChangedBase
    {
        /// <summary>
        /// Plain auto-property, so changing it updates no bound view.
        /// </summary>
        public int VehicleId { get; set; }

        private string _operator;

        public string Operator
        {
            get { return _operator; }
            set { _operator = value; NotifyOfPropertyChange(() => Operator); }
        }

        private string _title;

        public string Title
        {
            get { return _title; }
            set { _title = value; NotifyOfPropertyChange(() => Title); }
        }

        private string _content;

        public string Content
        {
            get { return _content; }
            set { _content = value; NotifyOfPropertyChange(() => Content); }
        }

        private OperateType _operateType;

        public OperateType OperateType
        {
            get { return _operateType; }
            set { _operateType = value; NotifyOfPropertyChange(() => OperateType); }
        }

        private DateTime? _operateTime;

        /// <summary>
        /// Nullable, so an operation with no recorded time keeps null instead of a default date.
        /// </summary>
        public DateTime? OperateTime
        {
            get { return _operateTime; }
            set { _operateTime = value; NotifyOfPropertyChange(()=>OperateTime); }
        }
    }
}
