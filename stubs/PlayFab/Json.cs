// Stand-in for the PlayFab SDK's JSON helpers (PlayFab.Json), parsing with Newtonsoft.Json.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PlayFab.Json
{
    public class JsonObject : Dictionary<string, object> { }

    public static class JsonWrapper
    {
        public static object DeserializeObject(string json) => string.IsNullOrEmpty(json) ? null : Plain(JToken.Parse(json));

        public static string SerializeObject(object obj) => JsonConvert.SerializeObject(obj);

        private static object Plain(JToken token)
        {
            switch (token)
            {
                case JObject o:
                    JsonObject result = new JsonObject();
                    foreach (JProperty p in o.Properties())
                    {
                        result[p.Name] = Plain(p.Value);
                    }
                    return result;
                case JArray a:
                    return a.Select(Plain).ToList();
                default:
                    return ((JValue)token).Value;
            }
        }
    }
}
