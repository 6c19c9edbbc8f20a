// Stand-in for InstaSharp.InstagramConfig of the InstaSharp client (not served; the Instagram v1 API
// it calls was retired): the app's addresses and keys, and ApiFolder, the local copy of the API the
// endpoints read ("users/self/media/recent" -> <ApiFolder>/users/self/media/recent.json).
using System;
using System.Configuration;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace InstaSharp
{
    public class InstagramConfig
    {
        /// <summary>
        /// Folder of the local API; appSettings "InstagramApiFolder", else "InstagramApi" beside the program.
        /// </summary>
        public static string ApiFolder { get; set; } =
            ConfigurationManager.AppSettings["InstagramApiFolder"]
            ?? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "InstagramApi");

        internal string ClientId { get; private set; }

        public InstagramConfig(string apiUri, string oauthUri, string clientId, string clientSecret, string redirectUri)
        {
            ClientId = clientId;
        }

        /// <summary>
        /// The answer stored for an API path, or null when the folder holds none.
        /// </summary>
        internal static JObject Read(string path)
        {
            string file = Path.Combine(ApiFolder, path.Replace('/', Path.DirectorySeparatorChar) + ".json");
            if (!File.Exists(file))
                return null;
            using (var reader = new JsonTextReader(new StringReader(File.ReadAllText(file))) { DateParseHandling = DateParseHandling.None })
                return JObject.Load(reader);
        }
    }
}
