// Stand-in for JsonFx.Json: JsonWriter and JsonReader hand on to Newtonsoft.Json, public fields included.
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace JsonFx.Json
{
    static class Settings
    {
        public static readonly JsonSerializerSettings Replace = new JsonSerializerSettings { ObjectCreationHandling = ObjectCreationHandling.Replace };
    }

    public static class JsonWriter
    {
        public static string Serialize(object value)
        {
            return JsonConvert.SerializeObject(value);
        }
    }

    public static class JsonReader
    {
        /// <summary>
        /// Gives a Newtonsoft JToken, where JsonFx gives dictionaries and arrays of plain values.
        /// </summary>
        public static object Deserialize(string value)
        {
            return JToken.Parse(value);
        }

        public static T Deserialize<T>(string value)
        {
            return JsonConvert.DeserializeObject<T>(value, Settings.Replace);
        }

        public static T CoerceType<T>(object value)
        {
            return value is JToken token ? token.ToObject<T>(JsonSerializer.Create(Settings.Replace)) : (T)value;
        }
    }
}
