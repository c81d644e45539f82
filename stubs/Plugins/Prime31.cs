// Stand-in for Prime31's shared helpers: OldPrime31.Json (MiniJSON decoding) and Prime31.Utils.logObject, done with Newtonsoft.Json.
using System.Collections;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace OldPrime31
{
    public static class Json
    {
        // Hashtable / ArrayList / double / string / bool / null; null for text that is not JSON.
        public static object jsonDecode(string json)
        {
            if (json == null)
            {
                return null;
            }
            try
            {
                JsonTextReader reader = new JsonTextReader(new System.IO.StringReader(json));
                reader.DateParseHandling = DateParseHandling.None;
                reader.FloatParseHandling = FloatParseHandling.Double;
                JToken token = JToken.ReadFrom(reader);
                if (reader.Read())
                {
                    throw new JsonReaderException("text after the value");
                }
                return Convert(token);
            }
            catch (JsonException e)
            {
                UnityEngine.Debug.Log("Json: the text is not JSON (" + e.Message + ")");
                return null;
            }
        }

        static object Convert(JToken token)
        {
            switch (token.Type)
            {
                case JTokenType.Object:
                    Hashtable table = new Hashtable();
                    foreach (JProperty p in ((JObject)token).Properties())
                    {
                        table[p.Name] = Convert(p.Value);
                    }
                    return table;
                case JTokenType.Array:
                    ArrayList list = new ArrayList();
                    foreach (JToken item in (JArray)token)
                    {
                        list.Add(Convert(item));
                    }
                    return list;
                case JTokenType.Integer:
                case JTokenType.Float:
                    return token.ToObject<double>();
                case JTokenType.Boolean:
                    return (bool)token;
                case JTokenType.Null:
                case JTokenType.Undefined:
                    return null;
                case JTokenType.String:
                    return (string)token;
                default:
                    return token.ToString();
            }
        }
    }
}

namespace Prime31
{
    public static class Utils
    {
        // Logs the object as JSON.
        public static void logObject(object obj)
        {
            UnityEngine.Debug.Log(JsonConvert.SerializeObject(obj));
        }
    }
}
