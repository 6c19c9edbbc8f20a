using System;
using System.Collections.Generic;

namespace FacebookPhotoControl.Facebook
{
    public class FileListEventArgs : EventArgs
    {
        public List<string> FileList { get; set; }

        /// <summary>
        /// The list is passed by reference, not copied.
        /// </summary>
        public FileListEventArgs(List<string> fileList)
        {
            FileList = fileList;
        }
    }
}
