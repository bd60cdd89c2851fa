// Stand-in of LitJson: JSON mapping of objects' public fields and properties, handed on to System.Text.Json.
using System.Text.Json;

namespace LitJson
{
    public static class JsonMapper
    {
        static readonly JsonSerializerOptions sOptions = new JsonSerializerOptions
        {
            IncludeFields = true,
            NumberHandling = System.Text.Json.Serialization.JsonNumberHandling.AllowNamedFloatingPointLiterals,
        };

        public static string ToJson(object _obj)
        {
            return JsonSerializer.Serialize(_obj, _obj == null ? typeof(object) : _obj.GetType(), sOptions);
        }

        public static T ToObject<T>(string _json)
        {
            return JsonSerializer.Deserialize<T>(_json, sOptions);
        }
    }
}
