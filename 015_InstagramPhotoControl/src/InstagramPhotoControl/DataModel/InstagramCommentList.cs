/*
 * Plain data records for one photo comment and a list of them; the list type is what gets
 * serialized to each photo's XML file.
 */
using System;
using System.Collections.Generic;

namespace InstagramPhotoControl.DataModel
{
    public class InstagramPhotoComments
    {
        public string IDCommento { get; set; }
        public string From { get; set; }
        public string Commento { get; set; }
        public DateTime DataCommento { get; set; }
    }

    public class InstagramCommentsList : List<InstagramPhotoComments>
    {

    }
}
