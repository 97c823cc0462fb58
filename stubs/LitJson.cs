// Stand-in for LitJson (LitJson.JsonMapper), the JSON library the game reads its data and save
// files with. The only LitJson served here, 0.19.0, can't be used: it throws on the data's
// Dictionary<int,int> fields (Dorm.unlock, Company.skill1, Job.skill1_level, ...) with
// `The value "2" is not of type "System.Int32"`. This hands the two calls the game makes
// (ProtoWorker) on to System.Text.Json, reading and writing public fields as LitJson does.
// Dictionary<int,int> keys are JSON object keys ("2": 5), enums are numbers, long and float are
// numbers.
using System.Text.Json;

namespace LitJson
{
    public class JsonMapper
    {
        private static readonly JsonSerializerOptions options = new JsonSerializerOptions
        {
            IncludeFields = true,
        };

        public static T ToObject<T>(string json)
        {
            return JsonSerializer.Deserialize<T>(json, options);
        }

        public static string ToJson(object obj)
        {
            return JsonSerializer.Serialize(obj, options);
        }
    }
}
