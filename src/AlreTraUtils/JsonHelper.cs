using System.Web.Script.Serialization;

namespace AlreTraUtils
{
    /// <summary>
    /// JSON over JavaScriptSerializer: untyped objects read as Dictionary&lt;string, object&gt;,
    /// arrays as ArrayList and whole numbers as int.
    /// </summary>
    public static class JsonHelper
    {
        public static string Serialize(object value)
        {
            return new JavaScriptSerializer().Serialize(value);
        }

        public static T Deserialize<T>(string json)
        {
            return new JavaScriptSerializer().Deserialize<T>(json);
        }
    }
}
