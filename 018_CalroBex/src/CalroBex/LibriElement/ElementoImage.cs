/*
 * Loads one image file into four forms: a System.Drawing original and thumbnail, and a WPF
 * BitmapImage original and thumbnail. All the loading happens inside the FileName setter, and the
 * four getters only return what that setter last produced. The setter reads and then changes
 * thumb, so ThumbDimensioni must be set before FileName to take effect. Errors are recorded in
 * UltimoErrore instead of being thrown. ElementoMedia is the base class and adds no public
 * members.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Media.Imaging;



namespace CalroBex.LibriElement
{
    public class ElementoImage : ElementoMedia
    {

      

        private string filename = "";
        private Image imageori;
        private Image imagethb;
        /// <summary>
        /// This is the default upper bound for the thumbnail. The FileName setter overwrites it
        /// with the size actually used, so the next load starts from that reduced size rather than
        /// from 800×800.
        /// </summary>
        private Size thumb = new Size(800, 800);
     
        private BitmapImage wpfimageori = new BitmapImage();
        private BitmapImage wpfimagethb = new BitmapImage();

        /// <summary>
        /// Only the catch block in the FileName setter changes this object, and nothing resets it,
        /// so a later successful load keeps the earlier error.
        /// </summary>
        public Errore UltimoErrore = new Errore { IdErrore = 0, Descrizione = "Tutto OK" };

        /// <summary>
        /// The abort callback that GetThumbnailImage requires; it always answers true.
        /// </summary>
        private Boolean ThumbnailCallback()
        {
            return true;
        }

        public Size ThumbDimensioni
        {
            get { return this.thumb; }
            set
            {
                this.thumb = value;
            }
        }


        public string FileName
        {
            get { return this.filename; }
            set
            {
                this.filename = value;
                // A path that does not exist leaves all four images unchanged and records no
                // error.
                if (System.IO.File.Exists(filename))
                {
                  
                    try
                    {
                        imageori = Image.FromFile(filename);
                       
                        // If either side of the image fits within the bound, the thumbnail takes
                        // the image's full size. For example, a 600×1200 image with an 800×800
                        // bound yields 600×1200, and the next step then reduces that to 600×600.
                        if (imageori.Width <= thumb.Width || imageori.Height <= thumb.Height)
                        {                             
                            thumb.Height = imageori.Height;
                            thumb.Width = imageori.Width;
                        }

                        if (thumb.Width != thumb.Height)
                        {
                            // Makes the thumbnail square by setting both sides to the smaller one.
                            // The thumbnail therefore never keeps the source's aspect ratio unless
                            // the source is already square.
                            thumb.Width = thumb.Height = (thumb.Width <= thumb.Height) ? (thumb.Height = thumb.Width) : (thumb.Width = thumb.Height);
                            
                        }
                        
                        
                        
                        // Passes the squared ThumbDimensioni, so the GDI+ thumbnail has the same
                        // square size as the WPF decode size set below.
                        imagethb = imageori.GetThumbnailImage(ThumbDimensioni.Width, ThumbDimensioni.Height, new Image.GetThumbnailImageAbort(ThumbnailCallback), IntPtr.Zero);
                        wpfimageori = new BitmapImage();
                        wpfimageori.BeginInit();
                        // RelativeOrAbsolute accepts both rooted and relative paths, the same
                        // string that File.Exists checked above.
                        wpfimageori.UriSource = new Uri(this.filename, UriKind.RelativeOrAbsolute);
                        wpfimageori.EndInit();
                        wpfimagethb = wpfimageori.Clone();
                        wpfimagethb.DecodePixelWidth = thumb.Width;
                        wpfimagethb.DecodePixelHeight = thumb.Height;
                        
                    }
                    catch (Exception ex)
                    {
                        // Error code 3 carries the exception message. Any image field assigned
                        // before the failure keeps its new value.
                        UltimoErrore.IdErrore = 3;
                        UltimoErrore.Descrizione = ex.Message;
                    }
                }
            }
        }

        public Image ImageOri
        {
            get { return this.imageori; }
        }

        public Image ImageThumb
        {
            get { return this.imagethb; }
        }

        public BitmapImage WPFImageOri
        {
            get { return this.wpfimageori; }
        }

        public BitmapImage WPFImageThumb
        {
            get { return this.wpfimagethb; }
        }




    }

    public class ElementoMedia
    {
        public ElementoMedia()
        {
           
        }
        private System.Drawing.RectangleF LayOutMediaPX { get; set; }
    }


    
}
