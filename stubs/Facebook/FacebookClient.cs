// Stand-in for Facebook.FacebookClient of the Facebook C# SDK (not served; the Graph API it calls
// needs an app of its own). Get and Post answer from a local copy of the Graph: one JSON file per
// path in the folder GraphFolder names ("me/albums" -> <GraphFolder>/me/albums.json), and a Post
// adds its parameters to the "data" list of that path's file.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Facebook
{
    public class FacebookClient
    {
        /// <summary>
        /// Folder of the local Graph; appSettings "FacebookGraphFolder", else "FacebookGraph" beside the program.
        /// </summary>
        public static string GraphFolder { get; set; } =
            ConfigurationManager.AppSettings["FacebookGraphFolder"]
            ?? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "FacebookGraph");

        readonly string accessToken;

        public FacebookClient(string accessToken)
        {
            this.accessToken = accessToken;
        }

        public object Get(string path)
        {
            return ToJson(Read(FileOf(path)));
        }

        public object Post(string path, object parameters)
        {
            string file = FileOf(path);
            JObject page = File.Exists(file) ? (JObject)Read(file) : new JObject();
            JArray data = page["data"] as JArray;
            if (data == null)
                page["data"] = data = new JArray();

            JObject entry = new JObject();
            foreach (var p in (IDictionary<string, object>)parameters)
                entry[p.Key] = p.Value == null ? JValue.CreateNull() : JToken.FromObject(p.Value);
            string id = (data.Count + 1).ToString(CultureInfo.InvariantCulture);
            entry["id"] = id;
            entry["created_time"] = DateTime.UtcNow.ToString("yyyy-MM-dd'T'HH:mm:ss+0000", CultureInfo.InvariantCulture);
            data.Insert(0, entry);

            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, page.ToString());
            return new JsonObject { { "id", id } };
        }

        static string FileOf(string path)
        {
            int query = path.IndexOf('?');
            if (query >= 0)
                path = path.Substring(0, query);
            return Path.Combine(GraphFolder, path.Trim('/').Replace('/', Path.DirectorySeparatorChar) + ".json");
        }

        static JToken Read(string file)
        {
            // Dates stay the text the Graph sends, as in the SDK.
            using (var reader = new JsonTextReader(new StringReader(File.ReadAllText(file))) { DateParseHandling = DateParseHandling.None })
                return JToken.ReadFrom(reader);
        }

        static object ToJson(JToken token)
        {
            switch (token.Type)
            {
                case JTokenType.Object:
                    var obj = new JsonObject();
                    foreach (var p in (JObject)token)
                        obj[p.Key] = ToJson(p.Value);
                    return obj;
                case JTokenType.Array:
                    var array = new JsonArray();
                    foreach (var item in (JArray)token)
                        array.Add(ToJson(item));
                    return array;
                case JTokenType.Null:
                    return null;
                default:
                    return ((JValue)token).Value;
            }
        }
    }
}
