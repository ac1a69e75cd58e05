/*
 * Loads the vehicle type catalogue and answers brand, series and model lookups from memory.
 * InitAsync reads a cached JSON file beside the executable, or downloads it again when the file is
 * missing, seven or more days old, or unreadable. It then flattens the brand, series and model
 * tree into a dictionary keyed by type id. The list and lookup methods only read that dictionary,
 * so before InitAsync finishes they return empty lists or a null default.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Caliburn.Micro;
using ClientServer;
using AlreTraCommon;
using AlreTraUtils;
using System.Collections;
using System.IO;

namespace SymeBex.DomainModel
{
    public class VehicleTypeManager
    {
        public static readonly VehicleTypeManager Instance = new VehicleTypeManager();
        /// <summary>
        /// Filled only by InitAsync, where Add throws if a type id repeats.
        /// </summary>
        private Dictionary<int, VehicleType> _typeDic = new Dictionary<int, VehicleType>();

        private VehicleType _defaultVehicleType;

        private string _filePath = AppDomain.CurrentDomain.BaseDirectory + "vehicleTypes.json";

        private VehicleTypeManager()
        {
        }

        public async Task InitAsync()
        {
            // Example: a file last written 8 days ago has AddDays(7) already in the past, so it is
            // downloaded again; one written 3 days ago is reused.
            bool needDownload = !File.Exists(_filePath) || File.GetLastWriteTime(_filePath).AddDays(7) <= DateTime.Now;
            var dic1 = new Dictionary<string, object>();
            if (!needDownload)
            {
                try
                {
                    dic1 = JsonHelper.Deserialize<Dictionary<string, object>>(File.ReadAllText(_filePath));
                }
                catch (Exception exception)
                {
                    // An unreadable or corrupt cache falls through to the download branch below.
                    needDownload = true;
                }
            }
            if (needDownload)
            {
                using (var wc = new WebClient())
                {
                    // The URL is the ticketAddress app setting with api/vehicle_types/ appended
                    // directly, so the setting needs its trailing slash.
                    string url = $"{ConfigurationManager.AppSettings["ticketAddress"]}api/vehicle_types/";
                    wc.Encoding = Encoding.UTF8;
                    string result = await wc.DownloadStringTaskAsync(url);
                    // The raw reply is written to the cache before it is parsed.
                    File.WriteAllText(_filePath, result);
                    dic1 = JsonHelper.Deserialize<Dictionary<string, object>>(result);
                }
            }
            // The JSON must nest vehicle_type_tree as brand, then series, then model, then an
            // array; any other shape makes an as-cast return null and the loop throw.
            var dic2 = dic1["vehicle_type_tree"] as Dictionary<string, object>;
            foreach (var key1 in dic2.Keys)
            {
                var dic3 = dic2[key1] as Dictionary<string, object>;
                foreach (var key2 in dic3.Keys)
                {
                    var dic4 = dic3[key2] as Dictionary<string, object>;
                    foreach (var key3 in dic4.Keys)
                    {
                        // Only the first element of each model's array supplies the id, mileage
                        // and service cycle.
                        var dic = (dic4[key3] as ArrayList)[0] as Dictionary<string, object>;
                        var item = new VehicleType
                        {
                            VehicleTypeId = (int)dic["id"],
                            MaintainMileage = (int)dic["mileage"],
                            MaintainCycle = (int)dic["service_cycle"],
                            Brand = key1,
                            Serial = key2,
                            Model = key3
                        };

                        _typeDic.Add(item.VehicleTypeId, item);
                    }
                }
            }
        }

        public IEnumerable<string> GetBrandList()
        {
            // Each call scans every stored type and returns a new list with duplicates removed.
            return _typeDic.Values.Select(t => t.Brand).Distinct().ToList();
        }

        public IEnumerable<string> GetSerialList(string brand)
        {
            return _typeDic.Values.Where(t => t.Brand == brand).Select(t => t.Serial).Distinct().ToList();
        }

        public IEnumerable<string> GetModelList(string brand, string serial)
        {
            return _typeDic.Values.Where(t => t.Brand == brand && t.Serial == serial).Select(t => t.Model).Distinct().ToList();
        }

        public VehicleType GetVehicleType(string brand, string serial, string model)
        {
            // Unknown brand, series and model combinations fall back to the default type, or null
            // while the catalogue has no 'other' entry.
            return _typeDic.Values.FirstOrDefault(t => t.Brand == brand && t.Serial == serial && t.Model == model) ??
                   DefaultVehicleType;
        }

        public VehicleType GetVehicleType(int typeId)
        {
            // An unknown id returns the default type rather than throwing.
            if (!_typeDic.ContainsKey(typeId))
                return DefaultVehicleType;
            return _typeDic[typeId];
        }

        public VehicleType DefaultVehicleType
        {
            get
            {
                // The default is the entry whose brand, series and model are all "其他". A null
                // result is not cached, so the search repeats on every access until such an entry
                // exists.
                if (_defaultVehicleType == null)
                    _defaultVehicleType = _typeDic.Values.FirstOrDefault(t => t.Brand == "其他" && t.Serial == "其他" && t.Model == "其他");
                return _defaultVehicleType;
            }
        }
    }
}
