namespace FacebookPhotoControl.DataModel
{
    /// <summary>
    /// One comment of a photo, saved with XmlSerializer beside the downloaded photo. DataCommento
    /// keeps the Graph API's created_time text as given.
    /// </summary>
    public class FacebookPhotoComments
    {
        public string IDCommento { get; set; }
        public string From { get; set; }
        public string Commento { get; set; }
        public string DataCommento { get; set; }
    }
}
