// Stand-in for LitJson's JsonData: a read-only view of a System.Text.Json element.
using System.Linq;
using System.Text.Json;

namespace LitJson
{
    public class JsonData
    {
        private readonly JsonElement element;

        public JsonData(JsonElement element)
        {
            this.element = element;
        }

        public JsonData this[int index] { get { return new JsonData(element[index]); } }
        public JsonData this[string key] { get { return new JsonData(element.GetProperty(key)); } }

        public int Count
        {
            get { return element.ValueKind == JsonValueKind.Array ? element.GetArrayLength() : element.EnumerateObject().Count(); }
        }

        public bool ContainsKey(string key)
        {
            return element.TryGetProperty(key, out _);
        }

        public static explicit operator int(JsonData data) { return data.element.GetInt32(); }
        /// <summary>
        /// This also reads a whole number such as 5, whereas LitJson, which stores it as an int,
        /// throws on the cast to double.
        /// </summary>
        public static explicit operator double(JsonData data) { return data.element.GetDouble(); }
        public static explicit operator bool(JsonData data) { return data.element.GetBoolean(); }

        public override string ToString()
        {
            return element.ValueKind == JsonValueKind.String ? element.GetString() : element.GetRawText();
        }
    }
}
