// Stand-in for LitJson's JsonMapper: parsing handed to System.Text.Json.
using System.Text.Json;

namespace LitJson
{
    public class JsonMapper
    {
        public static JsonData ToObject(string json)
        {
            return new JsonData(JsonDocument.Parse(json).RootElement);
        }
    }
}
