/*
 * Wraps a satellite position and fills in its street address lazily. The first read of
 * StreetAddress while it is empty returns a waiting text and starts an asynchronous lookup. The
 * lookup's result, or a fixed fallback text, then replaces the waiting text with a change
 * notification.
 */
using System;

using Telerik.Windows.Controls.Map;
using AlreTraUtils;


namespace SymeBex.DomainModel
{
    public class GPSLocation : Caliburn.Micro.PropertyChangedBase, ILocation
    {
        public GPSLocation(double lon, double lat)
        {
            // Arguments come as longitude then latitude, but Location takes latitude first, so
            // they are swapped here.
            this.Location = new Location(lat, lon);
        }

        private string _streetAddress;
        private bool _isquerying;
        public string StreetAddress
        {
            get {
                if (string.IsNullOrEmpty(_streetAddress) && !_isquerying) {
                    // Set on the field, with no notification, so this read returns it at once;
                    // since it is non-empty, later reads start no second lookup.
                    _streetAddress = "正在排队等待查询结果……";
                    queryAddress();
                }
                return _streetAddress; 
            }
            set { 
                _streetAddress = value; NotifyOfPropertyChange(() => StreetAddress); }
        }

        //query using gps
        private async void queryAddress()
        {
            this._isquerying = true;
            try
            {
                string result = await AddressHelper.Instance.GetStreetAddrAsync(this.Location);
                // A null or empty result gets a "not found" text, which differs from the failure
                // text set when the lookup throws.
                this.StreetAddress = string.IsNullOrEmpty(result) ? "未查到街道地址信息" : result;
            }
            catch (Exception)
            {
                this.StreetAddress = "查询街道地址失败";
            }
            finally {
                this._isquerying = false;
            }
        }

        public Location Location { get; set; }
    }
}
