// Stand-in for the InstaSharp.Model types of the InstaSharp client (not served): the parts of the
// Instagram v1 answers the program reads (meta, media with their images, comments with their author).
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace InstaSharp.Model
{
    public class Meta
    {
        [JsonProperty("error_message")] public string ErrorMessage { get; set; }
    }

    public class User
    {
        [JsonProperty("full_name")] public string FullName { get; set; }
    }

    public class Image
    {
        [JsonProperty("url")] public string Url { get; set; }
    }

    public class Images
    {
        [JsonProperty("thumbnail")] public Image Thumbnail { get; set; }
        [JsonProperty("standard_resolution")] public Image StandardResolution { get; set; }
    }

    public class Media
    {
        [JsonProperty("id")] public string Id { get; set; }
        [JsonProperty("images")] public Images Images { get; set; }
    }

    public class Comment
    {
        [JsonProperty("text")] public string Text { get; set; }
        [JsonProperty("from")] public User From { get; set; }
        /// <summary>
        /// The API sends created_time as Unix seconds in a string.
        /// </summary>
        [JsonProperty("created_time")] public string CreatedTimeUnix { get; set; }
        [JsonIgnore]
        public DateTime CreatedTime
        {
            get { return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(double.Parse(CreatedTimeUnix, System.Globalization.CultureInfo.InvariantCulture)); }
        }
    }

    public class MediasResponse
    {
        public Meta Meta { get; set; }
        public List<Media> Data { get; set; }
    }

    public class CommentsResponse
    {
        public Meta Meta { get; set; }
        public List<Comment> Data { get; set; }
    }
}
