// Stand-in for InstaSharp.Endpoints.Users.Authenticated and InstaSharp.Endpoints.Comments.Authenticated
// of the InstaSharp client (not served; the Instagram v1 API was retired): they answer from the local
// API folder (InstagramConfig.ApiFolder; no file, an empty list) and, like the API, refuse a call
// without an access token.
using System.Collections.Generic;
using InstaSharp.Model;
using Newtonsoft.Json.Linq;

namespace InstaSharp.Endpoints
{
    static class LocalApi
    {
        static readonly Meta NoToken = new Meta { ErrorMessage = "Missing client_id or access_token URL parameter." };

        internal static List<T> Get<T>(AuthInfo token, string path, out Meta meta)
        {
            if (token == null || string.IsNullOrEmpty(token.Access_Token))
            {
                meta = NoToken;
                return null;
            }
            // A path the folder holds no file for answers an empty list.
            JObject answer = InstagramConfig.Read(path) ?? new JObject();
            meta = answer["meta"] != null ? answer["meta"].ToObject<Meta>() : new Meta();
            return answer["data"] != null ? answer["data"].ToObject<List<T>>() : new List<T>();
        }
    }
}

namespace InstaSharp.Endpoints.Users
{
    public class Authenticated
    {
        readonly AuthInfo auth;

        public Authenticated(InstagramConfig config, AuthInfo auth)
        {
            this.auth = auth;
        }

        /// <summary>
        /// The signed-in user's recent media (users/self/media/recent).
        /// </summary>
        public MediasResponse Recent()
        {
            Meta meta;
            var data = LocalApi.Get<Media>(auth, "users/self/media/recent", out meta);
            return new MediasResponse { Meta = meta, Data = data };
        }
    }
}

namespace InstaSharp.Endpoints.Comments
{
    public class Authenticated
    {
        readonly AuthInfo auth;

        public Authenticated(InstagramConfig config, AuthInfo auth)
        {
            this.auth = auth;
        }

        /// <summary>
        /// The comments of one media (media/{id}/comments).
        /// </summary>
        public CommentsResponse Get(string mediaId)
        {
            Meta meta;
            var data = LocalApi.Get<Comment>(auth, "media/" + mediaId + "/comments", out meta);
            return new CommentsResponse { Meta = meta, Data = data };
        }
    }
}
