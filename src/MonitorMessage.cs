/*
 * Records one triggering of a monitor rule for a vehicle, with its first and last trigger times
 * and how it was handled. Reading MonitorRule while it is empty starts an asynchronous load by
 * RuleId from the monitor store, and the change notification delivers the rule once it arrives.
 */
using System;


namespace SymeBex.DomainModel
{
    public class MonitorMessage : Caliburn.Micro.PropertyChangedBase 
    {
        public int Id { get; set; }

        public int VehicleId { get; set; }

        /// <summary>
        /// Key for the lazy rule load; set it before MonitorRule is first read.
        /// </summary>
        internal int RuleId { get; set; }

        public DateTime? HandleTime { get; set; }

        public string HandleResult { get; set; }

        private DateTime? _firstTriggeredTime;

        public DateTime? FirstTriggeredTime {
            get { return _firstTriggeredTime; }
            set { _firstTriggeredTime = value; NotifyOfPropertyChange(() => FirstTriggeredTime); }
        }

        private DateTime? _lastTriggeredTime;

        public DateTime? LastTriggeredTime
        {
            get { return _lastTriggeredTime; }
            set { _lastTriggeredTime = value; NotifyOfPropertyChange(() => LastTriggeredTime); }
        }

        private MonitorRule _monitorRule;

        public MonitorRule MonitorRule {
            get {
                // Returns null until the load finishes; bound views receive the rule through the
                // setter's notification.
                if (_monitorRule == null && !_isquerying)
                {
                    fillMonitorRule();
                }
                return _monitorRule; }
            private set { _monitorRule = value; NotifyOfPropertyChange(() => MonitorRule); }
        }

        private bool _isquerying;
        private async void fillMonitorRule()
        {
            this._isquerying = true;

            var result = await MonitorStore.Instance.GetMonitorRuleById(this.RuleId);

            // On an unsuccessful result the rule stays null and the flag is cleared, so the next
            // read tries again.
            if (result.IsSuccessed)
            {
                this.MonitorRule = result.Value;
            }
            this._isquerying = false;
        }
        
    }
}
