/*
 * Holds the hour count for the offline monitor event and raises a notification on change; ToString
 * puts the hours into a fixed display text.
 */
namespace SymeBex.DomainModel
{
    public class OfflineParameters : Caliburn.Micro.PropertyChangedBase
    {
        private int _offlineHours;
        public int OfflineHours
        {
            get { return _offlineHours; }
            set
            {
                _offlineHours = value;
                NotifyOfPropertyChange(() => OfflineHours);
            }
        }
        public override string ToString()
        {
            // For example, three hours puts "3" between the fixed prefix and suffix.
            return "离线: " + this.OfflineHours + "小时后通知";
        }
    }
}
