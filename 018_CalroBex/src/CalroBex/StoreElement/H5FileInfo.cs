/*
 * A file transfer entry extended with a crop area, auto-crop and ignore flags, a display file, a
 * resize value and photo info.
 */
using System;
using System.Windows;
using CommonData;

namespace CalroBex.StoreElement
{
    public class H5FileInfo : FileTransferInfo
    {
        public H5FileInfo() : base()
        {

        }

        /// <summary>
        /// This overload runs the base parameterless constructor implicitly before it sets
        /// FileName.
        /// </summary>
        public H5FileInfo(string FileName)
        {
            this.FileName = FileName;
        }

        public DateTime DataUltimaModifica { get; set; }

        /// <summary>
        /// Starts as a 1 by 1 rectangle at the origin rather than the default all-zero Rect.
        /// </summary>
        private Rect _AreaCrop = new Rect(0, 0, 1, 1);
        public Rect AreaCrop
        {
            get { return _AreaCrop; }
            set { _AreaCrop = value; }
        }

        public bool TaglioAutomatico { get; set; }

        public bool Ignora { get; set; }

        public string FileShow { get; set; }

        public double PixResize { get; set; }

        public FotoInfo InfoFoto { get; set; }
    }
}
