/*
 * Describes a position by four cell identifiers and resolves its street address, coordinates and
 * radius lazily. Reading Location while StreetAddress is empty and no lookup is running starts an
 * asynchronous lookup, and the getter returns the current value at once, which is null before the
 * first lookup ends. When the lookup finishes, its setters raise change notifications so bound
 * views refresh.
 */
using System;


using Telerik.Windows.Controls.Map;

using AlreTraUtils;

namespace SymeBex.DomainModel
{
    public class CellLocation : Caliburn.Micro.PropertyChangedBase, ILocation
    {
        public CellLocation(int mcc, int mnc, int lac, int ci)
        {
            this.MCC = mcc;
            this.MNC = mnc;
            this.LAC = lac;
            this.CI = ci;
        }

        public int MCC { get; private set; }
        public int MNC { get; private set; }
        public int LAC { get; private set; }
        public int CI { get; private set; }

        public override string ToString() {
            if (this == null) { return string.Empty; }
            // Also used as the fallback address; for example, identifiers 1, 2, 3 and 4 give
            // "MCC:1/ MNC:2/ LAC:3/ CI:4".
            return "MCC:" + this.MCC + "/ MNC:" + this.MNC + "/ LAC:" + this.LAC + "/ CI:" + this.CI;
        }

        private string _streetAddress;
        public string StreetAddress
        {
            get { return _streetAddress; }
            set { _streetAddress = value; NotifyOfPropertyChange(() => StreetAddress); }
        }
        private int _radius;
        public int Radius
        {
            get { return _radius; }
            set { _radius = value; NotifyOfPropertyChange(() => Radius); }
        }

        private Location _location;
        public Location Location
        {
            get {
                if (string.IsNullOrEmpty(StreetAddress) && !_isquerying) {
                    queryLAIInfo();
                }
                return _location; 
            }
            set { _location = value; NotifyOfPropertyChange(() => Location); }
        }

        //query using lac and cid
        private bool _isquerying;
        /// <summary>
        /// The caller does not await this method, and it catches all exceptions itself. The flag
        /// stops repeated Location reads from starting lookups in parallel. Once a lookup sets a
        /// non-empty StreetAddress, later reads start no new lookup.
        /// </summary>
        private async void queryLAIInfo()
        {
            this._isquerying = true;
            try
            {
                var tuple = await LocationAreaIdentityHelper.Instance.GetLAIInfoAsync(MCC, MNC, LAC, CI);
                // Item1 tells whether an address was found; if not, the identifier text stands in.
                // Location takes latitude first, so Item4 is the latitude and Item3 the longitude.
                this.StreetAddress = tuple.Item1 ? tuple.Item2 : this.ToString();
                this.Location = new Location(tuple.Item4, tuple.Item3);
                this.Radius = tuple.Item5;
            }
            catch (Exception)
            {
                // On failure the address becomes a fixed message and the coordinates and radius
                // become zero; the non-empty address stops any retry.
                this.StreetAddress = "获取基站信息失败";
                this.Location = new Location(0, 0);
                this.Radius = 0;
            }
            finally {
                this._isquerying = false;
            }
        }
    }
}
