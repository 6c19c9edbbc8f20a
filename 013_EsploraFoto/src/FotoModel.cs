/*
 * Wraps one image file as a bindable item with a name, an extension, a dimension text and a
 * selection state. Pixel size and resolution are read lazily, the first time PathFile is read
 * after the file is set or refreshed, and only when the static FotoViewModel.CalcolaDimensioni is
 * on and IsError is false. Dimension reports whatever has been loaded, so it shows 0x0 until
 * PathFile has been read. Selection is refused for models marked as errors. Refresh swaps the file
 * and re-raises the text properties so that bindings read PathFile again.
 */
namespace EsploraFoto
{
    using System;
    using System.Windows;
    using System.IO;
    using System.Drawing;

    public class FotoModel : MainViewModel
    {
        private FileInfo file;

        /// <summary>
        /// width also serves as the "not loaded" marker: while it is 0, each read of PathFile tries
        /// to load the image again.
        /// </summary>
        private float width = 0.0f;
        private float height = 0.0f;
        private float hresolution = 0.0f;
        private float vresolution = 0.0f;
        private bool isSelected = false;
        private bool isError = false;

        public FileInfo File
        {
            get { return file; }
            set
            {
                file = value;
                NotifyPropertyChanged("File");
            }
        }

        public string PathFile
        {
            get
            {

                // The load runs inside a getter, so any read of PathFile can open the file; with
                // CalcolaDimensioni off, nothing is read and Dimension stays 0x0.
                if (file != null && width == 0.0f && FotoViewModel.CalcolaDimensioni && !isError)
                {
                    // Any failure is swallowed and IsError is not set, so width stays 0 and the
                    // next read of PathFile tries the file again.
                    try
                    {

                        using (FileStream fs = new FileStream(file.FullName, FileMode.Open, FileAccess.Read))
                        {
                            // The two false arguments turn off embedded colour management and
                            // image data validation.
                            using (Image foto = Image.FromStream(fs, false, false))
                            {
                                width = foto.PhysicalDimension.Width;
                                height = foto.PhysicalDimension.Height;
                                hresolution = foto.HorizontalResolution;
                                vresolution = foto.VerticalResolution;
                                foto.Dispose();
                            }

                            fs.Close();
                            fs.Dispose();
                        }

                    }
                    catch (Exception)
                    {

                    }
                }

                if (file != null)
                {
                    return file.FullName;
                }
                else
                {
                    return "";
                }

            } 
        }

        public string NomeFile
        {
            get
            {
                if (file != null)
                {
                    // Every occurrence of the extension text is removed from the name, so
                    // "foto.jpg" gives "foto".
                    return file.Name.Replace(file.Extension, "");
                }
                else
                {
                    return "";
                }
            }
        }

        public string Extension
        {
            get
            {
                if (file != null)
                {
                    // Drops the dot, so ".jpg" gives "jpg".
                    return file.Extension.Replace(".", "");
                }
                else
                {
                    return "";
                }
            }
        }

        public string Dimension
        {
            get
            {
                // N0 uses the current culture's group separator, so a 4000 by 3000 image shows as
                // "4,000x3,000" under an English culture.
                return width.ToString("N0") + "x" + height.ToString("N0");
            }
        }

        public bool IsSelected
        {
            get
            {
                return isSelected;
            }

            set
            {
                // An error model keeps its current state and raises no notification; the message
                // box appears unless FotoViewModel.NotShowMessaggioErrore is set.
                if (isError)
                {
                    if(!FotoViewModel.NotShowMessaggioErrore)
                    {
                        System.Windows.MessageBox.Show("Foto non valida e/o non selezionabile", "Errore", MessageBoxButton.OK, MessageBoxImage.Error);
                    } 
                }
                else
                {
                    isSelected = value;
                    NotifyPropertyChanged("IsSelected");
                    // Opacity is computed from isSelected, so it is notified together with it.
                    NotifyPropertyChanged("Opacity");
                }
            }
        }

        public double Opacity
        {
            get
            {
                // Selected items are dimmed to half opacity.
                if (isSelected) return 0.5;
                else return 1.0;
            }
        }

        public bool IsError
        {
            get
            {
                return isError;
            }

            set
            {
                isError = value;
                NotifyPropertyChanged("IsError");
            }
        }

        public void Refresh(FileInfo FileInfo)
        {
            // File is raised twice, first with null and then with the new info.
            File = null;
            File = FileInfo;
            // Only width is reset, which is enough to make the next PathFile read reload the
            // image; the other three fields are overwritten if that load succeeds. isError is kept
            // as it was.
            width = 0.0f;
            NotifyPropertyChanged("PathFile");
            NotifyPropertyChanged("NomeFile");
            NotifyPropertyChanged("Extension");
            NotifyPropertyChanged("Dimension");
        }

    }
}
