// Stand-in for the LitJson library's JsonMapper: JSON text to JsonData or to plain classes, through System.Text.Json.
using System.Text.Json;

namespace LitJson
{
    public static class JsonMapper
    {
        static readonly JsonDocumentOptions documentOptions = new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true };
        static readonly JsonSerializerOptions mapOptions = new JsonSerializerOptions { IncludeFields = true, ReadCommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true };

        public static JsonData ToObject(string json)
        {
            using (JsonDocument doc = JsonDocument.Parse(json, documentOptions))
            {
                return JsonData.From(doc.RootElement);
            }
        }

        // Public fields and properties, arrays and lists, matched by exact name as LitJson does.
        public static T ToObject<T>(string json)
        {
            return JsonSerializer.Deserialize<T>(json, mapOptions);
        }
    }
}
