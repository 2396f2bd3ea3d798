// Stand-in for the MiniJSON plug-in (class MiniJSON): decodes JSON with Newtonsoft.Json into Hashtable / ArrayList / string / double / bool / null.
using System.Collections;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public static class MiniJSON
{
    /// <summary>
    /// Returns a Hashtable for an object, an ArrayList for an array, or the plain value; null when the text is not valid JSON.
    /// </summary>
    public static object jsonDecode(string json)
    {
        if (json == null)
        {
            return null;
        }
        try
        {
            using (JsonTextReader reader = new JsonTextReader(new StringReader(json)))
            {
                reader.DateParseHandling = DateParseHandling.None;
                reader.FloatParseHandling = FloatParseHandling.Double;
                JToken token = JToken.ReadFrom(reader);
                // Anything after the value other than white space makes the text invalid.
                if (reader.Read())
                {
                    return null;
                }
                return Convert(token);
            }
        }
        catch (JsonException)
        {
            return null;
        }
    }

    static object Convert(JToken token)
    {
        switch (token.Type)
        {
            case JTokenType.Object:
                Hashtable table = new Hashtable();
                foreach (JProperty property in ((JObject)token).Properties())
                {
                    table[property.Name] = Convert(property.Value);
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
                return (double)token;
            case JTokenType.Boolean:
                return (bool)token;
            case JTokenType.Null:
            case JTokenType.Undefined:
                return null;
            default:
                return (string)token;
        }
    }
}
