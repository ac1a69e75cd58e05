using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Telerik.Windows.Controls.Map;

namespace AlreTraUtils
{
    /// <summary>
    /// Looks up the street address of a point through the web API at appSettings "ticketAddress".
    /// </summary>
    public class AddressHelper
    {
        public static readonly AddressHelper Instance = new AddressHelper();

        private AddressHelper()
        {
        }

        /// <summary>
        /// Empty where the service knows no address.
        /// </summary>
        public async Task<string> GetStreetAddrAsync(Location location)
        {
            var reply = await GetJsonAsync(string.Format(CultureInfo.InvariantCulture,
                "api/address/?lat={0}&lon={1}", location.Latitude, location.Longitude));
            return reply["address"] as string ?? string.Empty;
        }

        /// <summary>
        /// GETs a path under "ticketAddress" and reads the JSON object it answers.
        /// </summary>
        internal static async Task<Dictionary<string, object>> GetJsonAsync(string path)
        {
            using (var wc = new WebClient())
            {
                wc.Encoding = Encoding.UTF8;
                string result = await wc.DownloadStringTaskAsync(ConfigurationManager.AppSettings["ticketAddress"] + path);
                return JsonHelper.Deserialize<Dictionary<string, object>>(result);
            }
        }
    }
}
