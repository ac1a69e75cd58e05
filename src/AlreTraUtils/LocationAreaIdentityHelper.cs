using System;
using System.Threading.Tasks;

namespace AlreTraUtils
{
    /// <summary>
    /// Looks up a cell tower (location area identity) through the web API at appSettings
    /// "ticketAddress".
    /// </summary>
    public class LocationAreaIdentityHelper
    {
        public static readonly LocationAreaIdentityHelper Instance = new LocationAreaIdentityHelper();

        private LocationAreaIdentityHelper()
        {
        }

        /// <summary>
        /// Gives (found, address, longitude, latitude, radius in metres).
        /// </summary>
        public async Task<Tuple<bool, string, double, double, int>> GetLAIInfoAsync(int mcc, int mnc, int lac, int ci)
        {
            var reply = await AddressHelper.GetJsonAsync($"api/cell/?mcc={mcc}&mnc={mnc}&lac={lac}&ci={ci}");
            return new Tuple<bool, string, double, double, int>((bool)reply["found"], reply["address"] as string,
                Convert.ToDouble(reply["longitude"]), Convert.ToDouble(reply["latitude"]), Convert.ToInt32(reply["radius"]));
        }
    }
}
